/*
 * Page object for the columns tab of the manage-column-options wizard, located by its tab-id
 * attribute, with access to the list view and column view inside that tab.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components.LayoutPersonalization.Tabs
{
    public class WizardManageColumnOptionsColumnsTab : BasePageObject
    {
        #region Attributes

        private ListView listView;
        private ColumnView columnView;

        #endregion

        #region Properties

        public static string Selector { get => "torvonix-core-controls-execution-view-tab[tab-id='columns']"; }
        /// <summary>
        /// Created lazily on first read and cached in the field, so later reads return the same
        /// page object.
        /// </summary>
        public ListView ListView { get => listView ?? (listView = CreatePageObject<ListView>()); }
        public ColumnView ColumnView { get => columnView ?? (columnView = CreatePageObject<ColumnView>()); }

        #endregion

        #region Constructors

        public WizardManageColumnOptionsColumnsTab(PageContext context) : base(context)
        {
        }

        #endregion
    }
}
