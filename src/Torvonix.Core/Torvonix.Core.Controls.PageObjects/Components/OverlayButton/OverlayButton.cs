/*
 * Page object for an overlay button that reports whether the inner element with the
 * ".torvonix-overlay-button" class is enabled.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class OverlayButton : BasePageObject
    {
        private const string cssClass = ".torvonix-overlay-button";

        public static string Selector => "torvonix-core-controls-overlayButton";

        public OverlayButton(PageContext context) : base(context)
        {

        }

        /// <summary>
        /// Gets a value indicating if button is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                // Only the exact string "true" counts as disabled, so a missing attribute (null)
                // or any other value reads as enabled.
                return RootElement.FindElement(By.CssSelector(cssClass)).GetAttribute("disabled") != "true";
            }
        }
    }
}
