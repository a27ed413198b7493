using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System;
using System.Linq;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class ColorPicker : BasePageObject, IInput<string>
    {
        /// <summary>
        /// Define a constant value for the style property that holds the selected color.
        /// </summary>
        private const string colorHolder = "background-color:";

        /// <summary>
        /// Define a constant value to in DOM update of the current selected color.
        /// </summary>
        private const string styleAttributeName = "style";

        /// <summary>
        /// Define a constant value to in DOM update of the current selected color.
        /// </summary>
        private const string domButtonElementName = "button";

        /// <summary>
        /// Gets the selector for the page object
        /// </summary>
        public static string Selector => "torvonix-core-controls-color-picker";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">PageContext - Context of this control.</param>
        public ColorPicker(PageContext context) : base(context)
        {
            //Nothing to setup yet.
        }

        /// <summary>
        /// Gets the selected color of the color picker.
        /// Setting the value is not supported.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public string Value
        {
            get
            {
                // Waits for a button to exist, then reads the first button under RootElement.
                WaitFor(By.CssSelector(domButtonElementName));

                // Example: style "width: 10px; background-color: rgb(1, 2, 3);" gives "rgb(1, 2,
                // 3)". Returns null when no entry starts with "background-color:".
                return RootElement
                    .FindElement(By.CssSelector(domButtonElementName))
                    .GetAttribute(styleAttributeName)
                    .Split(';')
                    .FirstOrDefault(e => e.Trim().StartsWith(colorHolder))
                    ?.Replace(colorHolder, string.Empty)
                    ?.Trim();
            }
            // Any assignment throws.
            set => throw new NotSupportedException("Currently not supported by Selenium");
        }
    }
}
