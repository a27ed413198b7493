/*
 * Wraps a data grid whose rows can lead to child levels. A begin icon in a row's last column marks
 * that the row has children, and its text holds a child count. Clicking that icon, or the previous
 * icon, moves down or up a level, and each move then waits for the loading marker to disappear.
 * The DataGrid property builds a new page object on each access.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Page Object that represents the torvonix-core-controls-slidinggrid Component
    /// </summary>
    public class SlidingGrid : BasePageObject
    {
        public static string Selector
        {
            get { return "torvonix-core-controls-slidinggrid"; }
        }

        public DataGrid DataGrid
        {
            get
            {
                return CreatePageObject<DataGrid>();
            }
        }

        public string GetHeaderName()
        {
            return RootElement.FindElement(By.CssSelector(".header-name")).Text;
        }

        public void ClickHeaderBack()
        {
            var backIcon = RootElement.FindElement(By.CssSelector("header a span.icon-core-st-sm-previous"));
            if (backIcon != null)
            {
                Click(backIcon);
            }
        }

        public SlidingGrid(PageContext context) : base(context) { }

        public bool HasChildren(uint rowNumber)
        {
            // The column number passed is the grid's total column count, so the icon is looked for
            // in the last column only.
            IWebElement lastColumn = DataGrid.GetRow(rowNumber).GetColumn(DataGrid.TotalColumns);
                return lastColumn.FindElements(By.CssSelector(".icon-core-st-sm-begin")).Count > 0;
        }

        public bool HasNumberChildren(uint rowNumber)
        {
            IWebElement lastColumn = DataGrid.GetRow(rowNumber).GetColumn(DataGrid.TotalColumns);
            try
            {
                // A row without the icon makes FindElement throw, which the catch turns into
                // false; an icon with empty text also gives false.
                return lastColumn.FindElement(By.CssSelector(".icon-core-st-sm-begin")).Text != "";
            }
            catch
            {
                return false;
            }

        }

        public string NumberChildren(uint rowNumber)
        {
            IWebElement lastColumn = DataGrid.GetRow(rowNumber).GetColumn(DataGrid.TotalColumns);
            try
            {
                // Returns the icon text as shown, or null when the row has no icon.
                return lastColumn.FindElement(By.CssSelector(".icon-core-st-sm-begin")).Text;
            }
            catch
            {
                return null;
            }


}

        public void GoToChildren(uint rowNumber)
        {
            // Rows without the begin icon are left alone, with no click and no wait.
            if (this.HasChildren(rowNumber))
            {
                IWebElement lastColumn = DataGrid.GetRow(rowNumber).GetColumn(DataGrid.TotalColumns);
                Click(lastColumn.FindElement(By.CssSelector(".icon-core-st-sm-begin")));
                this.WaitForLoadData();
            }
        }

        public void GoToParent()
        {
                Click(RootElement.FindElement(By.CssSelector(".icon-core-st-sm-previous")));
                this.WaitForLoadData();
        }

        public void WaitForLoadData()
        {
            WaitForDisappear(By.CssSelector(".isLoading"));
        }
    }
}
