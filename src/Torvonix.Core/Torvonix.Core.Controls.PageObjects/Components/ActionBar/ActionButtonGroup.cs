using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System.Collections.Generic;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Action Bar Button Group Page Object
    /// </summary>
    public class ActionButtonGroup : BasePageObject
    {
        #region Properties

        /// <summary>
        /// Gets the button group id.
        /// </summary>
        public string Id
        {
            get
            {
                // This is the dropdown-id of the inner .dropdown element, not ButtonId. WaitFor
                // blocks until that element exists.
                return WaitFor(By.CssSelector(".dropdown")).GetAttribute("dropdown-id");
            }
        }

        /// <summary>
        /// Gets the button id.
        /// </summary>
        public string ButtonId
        {
            get
            {
                return RootElement.GetAttribute("button-id");
            }
        }

        /// <summary>
        /// Gets the button group label.
        /// </summary>
        public string Label
        {
            get
            {
                return RootElement.FindElement(By.CssSelector("div.torvonix-action-button-group div.torvonix-label")).Text;
            }
        }

        /// <summary>
        /// Gets a value indicating if button is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return RootElement.FindElement(By.CssSelector("div.torvonix-action-button-group")).GetAttribute("disabled") != "true";
            }
        }

        /// <summary>
        /// Gets the selector
        /// </summary>
        public static string Selector => "torvonix-core-controls-actionbuttongroup";

        /// <summary>
        /// DropDown Container Element
        /// </summary>
        protected IWebElement DropdownContainer => WaitFor(By.CssSelector(string.Format("div.dropdown-menu-container[dropdown-id={0}]", this.Id)), Driver);

        /// <summary>
        /// Action Buttons
        /// </summary>
        public readonly IDictionary<string, ActionButtonGroupButton> Buttons = new Dictionary<string, ActionButtonGroupButton>();
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Component params.</param>
        public ActionButtonGroup(PageContext context) : base(context)
        {
            // Loading in the constructor means each construction waits for the .dropdown element
            // and then its matching container. The dropdown-id goes into that selector unquoted,
            // so it must be a valid CSS identifier.
            Load();
        }

        /// <summary>
        /// Load the Action Buttons
        /// </summary>
        public virtual void Load()
        {
            // Buttons is readonly, so it is cleared and refilled in place, and references held by
            // callers see the new contents. A duplicate id makes Add throw.
            Buttons.Clear();

            foreach (ActionButtonGroupButton button in CreatePageObjects<ActionButtonGroupButton>(DropdownContainer))
            {
                if (button.ButtonId != null)
                {
                    Buttons.Add(button.ButtonId, button);
                }
            }
        }

        /// <summary>
        /// Get Action Button Group selector with a specific button id
        /// </summary>
        /// <param name="buttonId">The button id</param>
        public static string SelectorWithButtonId(string buttonId)
        {
            return Selector + "[button-id=\"" + buttonId + "\"]";
        }

        /// <summary>
        /// Click on the action button group
        /// </summary>
        new public void Click()
        {
            // Always selects by button-id with no data-tag fallback, matching how ButtonId is read
            // here.
            Click(null, true, string.Format("[button-id='{0}'] .torvonix-action-button-group", ButtonId));
        }
    }
}
