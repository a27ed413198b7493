using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// ActionBar Context Menu Component's Page Object
    /// </summary>
    public class ActionBarContextMenu : ContextMenu
    {
        /// <summary>
        /// Show/Hide Context Menu ID
        /// </summary>
        public const string SHOW_HIDE_CONTEXT_MENU_ID = "torvonix-core-controls-action-bar-context-menu";
        /// <summary>
        /// Show/Hide Actions Labels Context Menu ID
        /// </summary>
        public const string SHOW_HIDE_ACTIONS_LABELS_CONTEXT_MENU_ID = "torvonix-core-controls-context-menu-show-hide-actions";
        /// <summary>
        /// Show/Hide Actions Group Labels Context Menu ID
        /// </summary>
        public const string SHOW_HIDE_GROUPS_LABELS_CONTEXT_MENU_ID = "torvonix-core-controls-context-menu-show-hide-groups";


        /// <summary>
        /// ActionBar Context Menu Page Object Definition
        /// </summary>
        /// <param name="context">Page Context</param>
        public ActionBarContextMenu(PageContext context) : base(context) { }

        /// <summary>
        /// _Returns_ the _Action_Bar_ _Context_Menu_'s selector
        /// </summary>
        /// <returns>The Selector</returns>
        public new static string Selector()
        {
            // The container id is the fixed prefix followed by SHOW_HIDE_CONTEXT_MENU_ID, giving
            // "torvonix-core-controls-contextMenu-dropdown-items-container-torvonix-core-controls-action-bar-context-menu".
            // Declared new static, so it hides rather than overrides the base Selector.
            return ContextMenu.Selector(string.Format("torvonix-core-controls-contextMenu-dropdown-items-container-{0}", SHOW_HIDE_CONTEXT_MENU_ID));
        }

        /// <summary>
        /// Click Item By ID
        /// </summary>
        /// <param name="itemId">Item Id</param>
        public override void ClickItem(string itemId)
        {
            // Items are matched on their data-id attribute. The id sits inside single quotes, so
            // it must not contain a single quote.
            Click(getElement(string.Format("div[data-id='{0}']", itemId)));
        }

        /// <summary>
        /// Click Show/Hide Actions Lables' Item
        /// </summary>
        public void ClickShowHideActionLabels()
        {
            // Toggles the visibility of action labels.
            ClickItem(SHOW_HIDE_ACTIONS_LABELS_CONTEXT_MENU_ID);
        }

        /// <summary>
        /// Click Show/Hide Actions Lables' Item
        /// </summary>
        public void ClickShowHideActionGroupLabels()
        {
            // Toggles the visibility of group labels.
            ClickItem(SHOW_HIDE_GROUPS_LABELS_CONTEXT_MENU_ID);
        }
    }
}
