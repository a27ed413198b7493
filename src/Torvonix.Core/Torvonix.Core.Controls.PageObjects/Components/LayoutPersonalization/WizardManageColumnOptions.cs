/*
 * Page object for the data grid's manage-column-options wizard, built on ExecutionView. A caller
 * switches tabs with SelectTab, which drives a tab SelectList by its displayed name, and then
 * reaches the columns tab through a lazily created property.
 */
using Torvonix.Core.Controls.PageObjects.Components.LayoutPersonalization.Tabs;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components.LayoutPersonalization
{
    public class WizardManageColumnOptions : ExecutionView
    {
        #region Enum

        public enum WizardManageColumnOptionsTab
        {
            Columns
        };

        #endregion

        #region Attributes

        /// <summary>
        /// Name handed to SelectList.SelectByName when the Columns tab is requested.
        /// </summary>
        private const string COLUMNS_TAB_NAME = "COLUMNS";
        private WizardManageColumnOptionsColumnsTab wizardManageColumnOptionsColumnsTab;
        private SelectList selectList;

        #endregion

        #region Properties

        public static string Selector { get => "torvonix-core-controls-dataGrid-wizardManageColumnOptions"; }
        public WizardManageColumnOptionsColumnsTab WizardManageColumnOptionsColumnsTab { get => wizardManageColumnOptionsColumnsTab ?? (wizardManageColumnOptionsColumnsTab = CreatePageObject<WizardManageColumnOptionsColumnsTab>()); }

        #endregion

        #region Constructors

        public WizardManageColumnOptions(PageContext context) : base(context)
        {
        }

        #endregion

        #region Methods

        public void SelectTab(WizardManageColumnOptionsTab tab)
        {
            // The select list is created on the first call and reused on every later call.
            selectList = selectList ?? CreatePageObject<SelectList>();

            // Columns is the only tab mapped to a name here; each new enum member needs its own
            // branch and name constant.
            if (tab == WizardManageColumnOptionsTab.Columns)
            {
                selectList.SelectByName(COLUMNS_TAB_NAME);
            }
        }

        #endregion
    }
}
