using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System.Collections.Generic;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Action Bar's Action Group Page Object
    /// </summary>
    public class ActionGroup : BasePageObject
    {
        #region Properties

        /// <summary>
        /// Gets the selector.
        /// </summary>
        public static string Selector => "torvonix-core-controls-actiongroup";

        /// <summary>
        /// Gets the group id.
        /// </summary>
        public string GroupId
        {
            get
            {
                string id = RootElement.GetAttribute("group-id");

                if (string.IsNullOrEmpty(id))
                {
                    id = RootElement.GetAttribute("data-tag");
                }

                return id;
            }
        }

        /// <summary>
        /// Gets the label.
        /// </summary>
        public string Label
        {
            get
            {
                return RootElement.FindElement(By.ClassName("actionGroup-label")).Text;
            }
        }

        /// <summary>
        /// Gets the total number of buttons.
        /// </summary>
        public int NumberOfButtons
        {
            get
            {
                int numButtons = 0;

                // Adds ActionButton and ActionButtonGroup elements anywhere under the group. For
                // example, 2 buttons and 1 button group give 3.
                numButtons += RootElement.FindElements(By.CssSelector(ActionButton.Selector)).Count;
                numButtons += RootElement.FindElements(By.CssSelector(ActionButtonGroup.Selector)).Count;

                return numButtons;
            }
        }

        /// <summary>
        /// Gets the total number of visible buttons.
        /// </summary>
        public int NumberOfVisibleButtons
        {
            get
            {
                int numButtons = 0;

                // Visible means the inline style has no "display: none" substring. A spelling such
                // as "display:none", or hiding through classes, still counts as visible.
                numButtons += RootElement.FindElements(By.CssSelector(ActionButton.Selector + ":not([style*='display: none'])")).Count;
                numButtons += RootElement.FindElements(By.CssSelector(ActionButtonGroup.Selector + ":not([style*='display: none'])")).Count;

                return numButtons;
            }
        }

        /// <summary>
        /// Action Buttons in the Action Group
        /// </summary>
        private IDictionary<string, ActionButton> Buttons { get; set; }

        /// <summary>
        /// Action Button Groups in the Action Group
        /// </summary>
        private IDictionary<string, ActionButtonGroup> ButtonGroups { get; set; }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Component params.</param>
        public ActionGroup(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Get Action Group selector with a specific button id
        /// </summary>
        /// <param name="groupId">The group id</param>
        public static string SelectorWithButtonId(string groupId)
        {
            // The group id must not contain a double quote.
            return Selector + "[group-id=\"" + groupId + "\"]";
        }

        /// <summary>
        /// Get or Load the Actions' Buttons Collection.
        /// </summary>
        /// <param name="forceLoad">Flag to force load, default is false.</param>
        /// <param name="onlyVisibleButtons">Flag to load only visible buttons, default is true.</param>
        public IDictionary<string, ActionButton> GetOrLoadActionButtons(bool forceLoad = false, bool onlyVisibleButtons = true)
        {
            // The result is cached after the first call. Later calls return the same dictionary,
            // whatever onlyVisibleButtons says, unless forceLoad is true. For example, a first
            // call with true and a second with false returns the filtered set again.
            if (Buttons == null || forceLoad)
            {
                Buttons = new Dictionary<string, ActionButton>();
                foreach (var button in CreatePageObjects<ActionButton>())
                {
                    // The onlyVisibleButtons filter tests IsEnabled, not the display style used by
                    // NumberOfVisibleButtons. A duplicate ButtonId makes Add throw.
                    if (button.ButtonId != null && (!onlyVisibleButtons || button.IsEnabled))
                    {
                        Buttons.Add(button.ButtonId, button);
                    }
                }
            }
            return Buttons;
        }

        /// <summary>
        /// Get or Load the Actions' Button Groups Collection.
        /// </summary>
        /// <param name="forceLoad">Flag to force load, default is false.</param>
        /// <param name="onlyVisibleButtons">Flag to load only visible buttons, default is true.</param>
        /// <returns></returns>
        public IDictionary<string, ActionButtonGroup> GetOrLoadActionButtonGroups(bool forceLoad = false, bool onlyVisibleButtons = true)
        {
            // Same caching rule as GetOrLoadActionButtons, with a separate cache, so the two can
            // be loaded with different flags.
            if (ButtonGroups == null || forceLoad)
            {
                ButtonGroups = new Dictionary<string, ActionButtonGroup>();
                foreach (var button in CreatePageObjects<ActionButtonGroup>())
                {
                    if (button.ButtonId != null && (!onlyVisibleButtons || button.IsEnabled))
                    {
                        ButtonGroups.Add(button.ButtonId, button);
                    }
                }
            }
            return ButtonGroups;
        }
    }
}
