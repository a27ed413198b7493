using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Action Bar Button Page Object
    /// </summary>
    public class ActionButton : BasePageObject
    {
        #region Properties

        /// <summary>
        /// Gets the button id.
        /// </summary>
        public string ButtonId
        {
            // Falls back to data-tag when button-id is missing or empty. It can still return null
            // when neither attribute is set, and Load relies on that to skip the element.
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
        /// Gets a value indicating if button is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                // Enabled unless the disabled attribute is exactly "true". A missing attribute
                // counts as enabled.
                return RootElement.FindElement(By.CssSelector("div.torvonix-action-button")).GetAttribute("disabled") != "true";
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
        /// Gets the selector.
        /// </summary>
        public static string Selector => "torvonix-core-controls-actionbutton";
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Component params.</param>
        public ActionButton(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Get Action Buttom selector with a specific button id
        /// </summary>
        /// <param name="buttonId">The button id</param>
        public static string SelectorWithButtonId(string buttonId)
        {
            // Selector matches only the button-id attribute, not the data-tag fallback. The id
            // must not contain a double quote.
            return Selector + "[button-id=\"" + buttonId + "\"]";
        }

        /// <summary>
        /// Click on the action button
        /// </summary>
        new public void Click()
        {
            Click(null, true, CalculateButtonIdFullSelector());
        }

        /// <summary>
        /// Calculates the full button id found on the html
        /// </summary>
        private string CalculateButtonIdFullSelector()
        {
            // Picks the attribute the id was actually read from, so the click selector targets the
            // same element ButtonId described. For example, an element with only data-tag="x"
            // yields "[data-tag='x'] .torvonix-action-button".
            if (!string.IsNullOrEmpty(RootElement.GetAttribute("button-id")))
            {
                return string.Format("[button-id='{0}'] .torvonix-action-button", ButtonId);
            }
            return string.Format("[data-tag='{0}'] .torvonix-action-button", ButtonId);
        }
    }
}
