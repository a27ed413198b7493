using System;
using Torvonix.Core.Controls.PageObjects.Components;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Pageobject for Tile Widget
    /// For a working example please refer to the following test :
    /// <seealso cref="Page_PageComponents.Page_Controls.Controls.ToolsWidget"/>
    /// </summary>
    public class ToolsWidget : BasePageObject
    {
        /// <summary>
        /// CSS selector used to detect if current page contains a ToolsWidget control.
        /// </summary>
        public static string Selector
        {
            get { return $"torvonix-core-controls-toolswidget"; }
        }

        #region Constructor
        /// <summary>
        /// Constructor for the ToolsWidget control.
        /// </summary>
        /// <param name="context">Instance of the current page.</param>
        public ToolsWidget(PageContext context) : base(context) { }
        #endregion Constructor

        /// <summary>
        /// Handling tile selection using index
        /// </summary>
        /// <param name="index"> Index of the tile need to be selected </param>
        public bool SelectByIndex(int index)
        {
            try
            {
                // Any exception from locating or clicking the item is swallowed and reported only
                // as false.
                GetItem(index).Click();
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// Handling tile selection using action
        /// </summary>
        /// <param name="action"> Action need to be selected </param>
        public bool SelectByAction(string action)
        {
            try
            {
                // action is matched against the tile's data-id, for example a ToolsWidgetAction
                // constant.
                GetItem(action).Click();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Getting the ranking tile item by using index
        /// </summary>
        /// <param name="index"> Index of the tile need to be returned </param>
        public ToolsWidgetItem GetItem(int index)
        {
            // This overload requests immediate wait mode, while the id overload passes only a
            // locator.
            return CreatePageObject<ToolsWidgetItem>(WaitMode.Immediate, index);
        }

        /// <summary>
        /// Getting the ranking tile item by using id
        /// </summary>
        /// <param name="id"> id of the tile need to be returned </param>
        public ToolsWidgetItem GetItem(string id = ToolsWidgetAction.Add)
        {
            // Matches any descendant div whose data-id equals id exactly. With no argument the Add
            // tile is returned.
            return CreatePageObject<ToolsWidgetItem>(By.XPath($".//div[@data-id='{id}']"));
        }
    }

    /// <summary>
    /// PageObject for Tile Widget Item
    /// </summary>
    public class ToolsWidgetItem : BasePageObject
    {
        /// <summary>
        /// CSS selector used to detect if current page contains a tile control.
        /// </summary>
        public static string Selector
        {
            get { return $"div.button"; }
        }

        /// <summary>
        /// Get property of Id
        /// </summary>
        public string Id
        {
            get
            {
                // This is the data-id that GetItem(string) matches on, for example "Add" for
                // ToolsWidgetAction.Add.
                return RootElement.GetAttribute("data-id");
            }
        }

        #region Constructor
        /// <summary>
        /// Constructor for the ToolsWidgetItem control.
        /// </summary>
        /// <param name="context">Instance of the current page.</param>
        public ToolsWidgetItem(PageContext context) : base(context) { }
        #endregion Constructor

    }

    /// <summary>
    /// PageObject for Tile Widget Action
    /// </summary>
    public class ToolsWidgetAction
    {
        /// <summary>
        /// To create a record of toolsWidget action
        /// </summary>
        public const string Add = "Add";

        /// <summary>
        /// To clear the record from toolsWidget action
        /// </summary>
        public const string Clear = "Clear";

        /// <summary>
        /// To group the records of toolsWidget action
        /// </summary>
        public const string Group = "Group";
    }
}
