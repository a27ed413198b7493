using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using System.Collections.Generic;
using System.Threading;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Action Bar Page Object
    /// </summary>
    public class ActionBar : BasePageObject
    {
        #region Properties

        /// <summary>
        /// Gets the selector.
        /// </summary>
        public static string Selector => "torvonix-core-controls-actionbar";

        /// <summary>
        /// Action Bar Buttons
        /// </summary>
        public IDictionary<string, ActionButton> Buttons
        {
            get;
            protected set;
        }

        /// <summary>
        /// Action Bar Button Groups
        /// </summary>
        public IDictionary<string, ActionButtonGroup> ButtonGroups
        {
            get;
            protected set;
        }

        /// <summary>
        /// Action Bar Action Groups
        /// </summary>
        public IDictionary<string, ActionGroup> ActionGroups
        {
            get;
            protected set;
        }

        /// <summary>
        /// Action Bar with the More Actions Dropdown Menu
        /// </summary>
        public DropdownMenu MoreActionsDropdownMenu
        {
            get
            {
                // A new DropdownMenu page object is created on every access.
                return CreatePageObject<DropdownMenu>();
            }
        }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Parameters of the component.</param>
        public ActionBar(PageContext context) : base(context)
        {
            // The maps are created before Load, because Load only clears and refills them.
            this.Buttons = new Dictionary<string, ActionButton>();
            this.ButtonGroups = new Dictionary<string, ActionButtonGroup>();
            this.ActionGroups = new Dictionary<string, ActionGroup>();
            Load();
        }

        #region Methods

        /// <summary>
        /// Rebuilds all three maps from the current DOM. Elements with a null id are skipped.
        /// Dictionary.Add throws ArgumentException if two elements resolve to the same id.
        /// </summary>
        public void Load()
        {
            Buttons.Clear();
            ButtonGroups.Clear();
            ActionGroups.Clear();

            //Let the ActionBar load its content
            Thread.Sleep(500);

            foreach (ActionButton button in CreatePageObjects<ActionButton>())
            {
                if (button.ButtonId != null)
                {
                    Buttons.Add(button.ButtonId, button);
                }
            }
            foreach (ActionButtonGroup buttonGroup in CreatePageObjects<ActionButtonGroup>())
            {
                if (buttonGroup.ButtonId != null)
                {
                    ButtonGroups.Add(buttonGroup.ButtonId, buttonGroup);
                }
            }
            // Only action groups carrying group-hidden='false' are collected. Groups that are
            // hidden or lack the attribute are left out.
            foreach (ActionGroup actionGroup in CreatePageObjects<ActionGroup>(By.CssSelector("[group-hidden = 'false']")))
            {
                if (actionGroup.GroupId != null)
                {
                    ActionGroups.Add(actionGroup.GroupId, actionGroup);
                }
            }
        }

        /// <summary>
        /// Verify if button exists
        /// </summary>
        /// <param name="buttonId">The button id</param>
        /// <returns>Returns true if button exists</returns>
        public bool CheckIfButtonExists(string buttonId)
        {
            // Matches either button-id or the data-tag fallback, the same two attributes
            // ActionButton.ButtonId reads. The id is inserted as is, so it must not contain a
            // double quote.
            return ElementExistsInDom(By.CssSelector(ActionButton.SelectorWithButtonId(buttonId) + ", " + ActionButton.Selector + "[data-tag=\"" + buttonId + "\"]"));
        }

        /// <summary>
        /// Verify if action group exists
        /// </summary>
        /// <param name="groupId">The group id</param>
        /// <returns>Returns true if group exists</returns>
        public bool CheckIfActionGroupExists(string groupId)
        {
            // Same two-attribute match as for buttons, using group-id and data-tag. The id must
            // not contain a double quote.
            return ElementExistsInDom(By.CssSelector(ActionGroup.SelectorWithButtonId(groupId) + ", " + ActionGroup.Selector + "[data-tag=\"" + groupId + "\"]"));
        }

        /// <summary>
        /// Opens the Context menu.
        /// </summary>
        /// <returns></returns>
        public ActionBarContextMenu OpenContextMenu()
        {
            var selector = By.CssSelector("torvonix-core-controls-context-menu>div.anchor-element");

            if (ElementExistsInDom(selector))
            {
                Actions clickAction = new Actions(Driver);

                clickAction.ContextClick(RootElement.FindElement(selector));
                clickAction.Perform();

                // The menu is searched from the body element rather than from RootElement. Returns
                // null when the anchor is absent, so callers must check the result.
                return CreatePageObject<ActionBarContextMenu>(ActionBarContextMenu.Selector(), Driver.FindElement(By.CssSelector("body")));
            }
            return null;
        }
        #endregion
    }
}
