using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Action Bar Button Page Object
    /// </summary>
    public class ActionButtonGroupButton : BasePageObject
    {
        #region Properties

        /// <summary>
        /// Gets the button id.
        /// </summary>
        public string ButtonId
        {
            // Same fallback as ActionButton: button-id first, then data-tag. The result is null
            // when both are absent.
            get
            {
                string id = RootElement.GetAttribute("button-id");

                if (string.IsNullOrEmpty(id))
                {
                    id = RootElement.GetAttribute("data-tag");
                }

                return id;
            }
        }

        /// <summary>
        /// Action Button label
        /// </summary>
        public string Label
        {
            get
            {
                return RootElement.FindElement(By.ClassName("torvonix-label")).Text;
            }
        }

        /// <summary>
        /// Gets a value indicating if button is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                // Reads disabled from the label div, not from a button container. Any value other
                // than exactly "true", including a missing attribute, counts as enabled.
                return RootElement.FindElement(By.CssSelector("div.torvonix-label")).GetAttribute("disabled") != "true";
            }
        }

        /// <summary>
        /// Gets the selector.
        /// </summary>
        public static string Selector => "torvonix-core-controls-actionbuttongroupbutton";
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Component params.</param>
        public ActionButtonGroupButton(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Constructor from a web element
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="rootElement">WebElement with the Action Button Group Button</param>
        public ActionButtonGroupButton(IWebDriver driver, IWebElement rootElement) : base(driver, rootElement)
        {
        }

        /// <summary>
        /// Click on the action button group button
        /// </summary>
        new public void Click()
        {
            // Passes the root element itself and an empty selector, unlike the other buttons,
            // which click through a selector string.
            Click(RootElement, false, "");
        }

        /// <summary>
        /// Get Action Button Group selector for a Group Button with a specific id
        /// </summary>
        /// <param name="buttonId">The button id</param>
        public static string SelectorWithButtonId(string buttonId)
        {
            // The id must not contain a double quote.
            return Selector + "[button-id=\"" + buttonId + "\"]";
        }
    }
}
