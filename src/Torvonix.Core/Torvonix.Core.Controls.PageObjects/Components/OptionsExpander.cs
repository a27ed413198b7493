using System;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Options expander page object
    /// </summary>
    public class OptionsExpander : BasePageObject
    {
        /// <summary>
        /// Options expander selector
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-optionsExpander"; }
        }

        /// <summary>
        /// Element of the widget body
        /// </summary>
        private IWebElement Content
        {
            get { return WaitFor(By.CssSelector("div.content")); }
        }

        public OptionsExpander(PageContext context) : base(context) { }

        /// <summary>
        /// Click the expander
        /// </summary>
        public void Click()
        {
            // Read before the click so the wait can detect the change in either direction, opening
            // or closing.
            var previousVisibility = Content.Displayed;
            var button = WaitFor(By.CssSelector("button.opts-button"));
            base.Click(button);
            // Content is looked up again on each poll, for up to five seconds.
            WaitFor(_ =>
            {
                return Content.Displayed != previousVisibility;
            }, TimeSpan.FromSeconds(5));
        }
    }
}
