using System;
using System.Linq;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Remote;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// This class contains all the page objects that represent the datagrid.
    /// </summary>
    public class DataGrid : BasePageObject
    {
        public static string Selector
        {
            get { return "torvonix-core-controls-datagrid"; }
        }

        public DataGrid(PageContext context) : base(context)
        {
        }

        public void SelectFirstRow()
        {
            SelectRow(0);
        }

        public void MoveCursorDown(uint numberOfMovements = 1)
        {
            var action = new Actions(Driver);
            for (var i = 0; i < numberOfMovements; i++) action.SendKeys(Keys.ArrowDown);
            action.Build().Perform();
        }

        public void MoveCursorUp(uint numberOfMovements = 1)
        {
            var action = new Actions(Driver);
            for (var i = 0; i < numberOfMovements; i++) action.SendKeys(Keys.ArrowUp);
            action.Build().Perform();
        }

        public void SelectAll()
        {
            var actions = new Actions(Driver);
            actions.MoveToElement(RootElement).Perform();

            var checkBox = WaitFor(driver => RootElement.FindElement(By.CssSelector(".checkbox-inline .icheckbox_minimal")));
            var target = WaitForClickable(checkBox);

            var action = new Actions(Driver);
            action.MoveToElement(target, 1, 1).Click().Build().Perform();
        }

        public void SelectRow(int index)
        {
            var actions = new Actions(Driver);
            actions.MoveToElement(RootElement).Perform();

            var targetRow = WaitFor(driver => {
                var rows = RootElement.FindElements(By.CssSelector(".k-grid-content tr"));
                // Returning null keeps WaitFor polling until at least index + 1 rows have
                // rendered. The index here is 0-based.
                if (rows.Count() <= index) return null;
                return rows[index];
            });
            var target = WaitForClickable(targetRow);

            var action = new Actions(Driver);
            action.MoveToElement(target, 1, 1).Click().Build().Perform();
        }

        /// <summary>
        /// This method is used to find the row with the specified value in the selected cell.
        /// </summary>
        /// <param name="columnIndex">Column index of the cell that is going to be selected.</param>
        /// <param name="text">The value which we are looking for in the selected cell</param>
        /// <param name="cellTextContainerCssSelector">The container of text of the cell</param>
        /// <param name="tableIndex">Index of the table in grid</param>
        public int FindRowByCellText(int columnIndex, string text, By cellTextContainerCssSelector, int tableIndex = 1)
        {
            // XPath positions start at 1, so any tableIndex below 1 is treated as the first table.
            if (tableIndex < 1)
            {
                tableIndex = 1;
            }
            var totalRecords = TotalVisibleRecordsByTable(tableIndex);
            var selectedRowIndex = -1;
            // Rows are scanned by 1-based XPath position and the first exact text match wins. If
            // nothing matches, the result is -1.
            for (var rowIndex = 1; rowIndex <= totalRecords; rowIndex++)
            {
                var cell = GetCell(rowIndex, columnIndex, tableIndex);
                var cellText = cell.WaitFor(cellTextContainerCssSelector).Text;
                if (cellText == text)
                {
                    selectedRowIndex = rowIndex;
                    break;
                }
            }
            return selectedRowIndex;
        }

        /// <summary>
        /// This method is used to SELECT a row by searching the specified value in the selected cell. 
        /// If in the specified cell that method does not found a row with the specified value, it will be not selected anyone.
        /// </summary>
        /// <param name="columnIndex">Column index of the cell that is going to be selected.</param>
        /// <param name="text">The value which we are looking for in the selected cell</param>
        /// <param name="cellTextContainerCssSelector">The container of text of the cell</param>
        /// <param name="tableIndex">Index of the table in grid</param>
        public void SelectRowByCellText(int columnIndex, string text, By cellTextContainerCssSelector, int tableIndex = 1)
        {
            if (tableIndex < 1)
            {
                tableIndex = 1;
            }
            //Search for the index of the row that contains the specified text in the cell with specified column index
            var selectedRowIndex = FindRowByCellText(columnIndex, text, cellTextContainerCssSelector, tableIndex);
            // If row index is > -1, then select the found row index
            if (selectedRowIndex > -1)
            {
                // FindRowByCellText returns a 1-based XPath position, while SelectRow takes a
                // 0-based index into the rows. A match at row 3 selects SelectRow(2).
                SelectRow(selectedRowIndex - 1);
            }
        }
        
        public void DragRows(int[] rows, string thisSelector, string targetElementCssSelector)
        {
            SelectRows(rows);
            // Fixed pauses surround the scripted drag and are not tied to any page state.
            System.Threading.Thread.Sleep(500);
            // nth-child is 1-based, hence rows[0] + 1. Only the first listed row is used as the
            // drag handle. thisSelector is appended directly to the tag name with no space, so it
            // must be a compound fragment such as "#grid1" or ".left".
            var itemToDrag = $"torvonix-core-controls-datagrid{thisSelector} .k-grid-content tr:nth-child({rows[0] + 1})";
            var js = (IJavaScriptExecutor)Driver;
            // This relies on a helper function that the page exposes on document. Both selectors
            // are embedded inside double quotes in the script text.
            js.ExecuteScript($"return document.__torvonix_utils_E2E_SimulateDragAndDrop(\"{itemToDrag}\",\"{targetElementCssSelector}\")");
            System.Threading.Thread.Sleep(500);
        }
        /// <summary>
        /// This method is used to SELECT rows by ctrl+click on it in the datagrid
        /// </summary>
        /// <param name="rows">Array of integers with the indexes of the rows that are going to be selected</param>
        public void SelectRows(int[] rows)
        {
            for(var index = 0; index < rows.Length; index++)
            {
                // Indices are 0-based into the .k-grid-content rows. Control is held around each
                // click so that earlier rows stay selected.
                var rowElement = WaitFor(driver => RootElement.FindElements(By.CssSelector(".k-grid-content tr"))[rows[index]]);
                var action = new Actions(Driver);
                action.MoveToElement(rowElement)
                      .KeyDown(Keys.Control)
                      .Click()
                      .KeyUp(Keys.Control)
                      .Perform();
            }
        }

        /// <summary>
        /// This method is used to get the datagrid row
        /// </summary>
        /// <param name="index">Row index</param>
        /// <param name="tableIndex">Index of the table in grid</param>
        /// <returns>Returns a DataGridRow</returns>
        public DataGridRow GetRow(uint index, int tableIndex = 1)
        {
            return WaitFor(_ => {
                if (tableIndex < 1)
                {
                    tableIndex = 1;
                }
                // Unlike SelectRow, index here is a 1-based XPath position, so tr[0] matches no
                // element.
                return new DataGridRow(RootElement.FindElement(By.XPath($"(.//tbody)[{tableIndex}]/tr[{index}]")));
            });
        }

        /// <summary>
        /// This method is used to SELECT rows by clicking the checkbox of that row using the XPath to find it.
        /// </summary>
        /// <param name="rows">Array of integers with the indexes of the rows that are going to be selected</param>
        public void SelectRowsXPath(int[] rows)
        {
            for (var index = 0; index < rows.Length; index++)
            {
                IWebElement checkbox = null;
                // A 0-based row index becomes a 1-based position, and the first cell of that row
                // is clicked. Any exception returns false so that WaitFor retries the lookup and
                // click.
                var i = rows[index] + 1;
                WaitFor(_ => {
                    try
                    {
                        checkbox = WaitForClickable(By.XPath($".//table/tbody/tr[{i}]/td[1]"));
                        if (checkbox != null)
                        {
                            checkbox.Click();
                        }
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                });
            }
        }

        /// <summary>
        /// This method is used to get the cell page object of the datagrid
        /// </summary>
        /// <param name="rowIndex">index of the row</param>
        /// <param name="columnIndex">index of the column</param>
        /// <returns>Returns the Cell BasePageObject</returns>
        public DataGridCell GetCell(int rowIndex, int columnIndex, int tableIndex = 1)
        {
            if (tableIndex < 1)
            {
                tableIndex = 1;
            }
            // Both rowIndex and columnIndex are 1-based XPath positions within the chosen tbody.
            return CreatePageObject<DataGridCell>(By.XPath($"(.//tbody)[{tableIndex}]/tr[{rowIndex}]/td[{columnIndex}]"));
        }

        /// <summary>
        /// This method is used to get the column header title
        /// </summary>
        /// <param name="index">Column index</param>
        /// <param name="tableIndex">Index of the table in grid</param>
        /// <returns>Returns the value of the attribute data-title of the selected column</returns>
        public string GetColumnHeaderTitle(int index, int tableIndex = 1)
        {
            if (tableIndex < 1)
            {
                tableIndex = 1;
            }
            // index is the 1-based position among all th elements under the chosen thead.
            return RootElement.FindElement(By.XPath($"(((.//thead)[{tableIndex}])//th)[{index}]")).GetAttribute("data-title");
        }

        /// <summary>
        /// This method is used to get the index of the column
        /// </summary>
        /// <param name="headerTitleToFind">Column header title</param>
        /// <param name="tableIndex">Index of the table in grid</param>
        /// <returns>Returns the column index</returns>
        public int FinColumnByHeaderTitle(string headerTitleToFind, int tableIndex = 1)
        {
            if (tableIndex < 1)
            {
                tableIndex = 1;
            }
            var columnIndex = -1;
            // The result is the 1-based position of the first header whose data-title equals the
            // given title exactly, or -1 if none does.
            var totalRecords = TotalColumnsByTable(tableIndex);
            for (var i = 1; i <= totalRecords; i++)
            {
                var headerTitle = RootElement.FindElement(By.XPath($"(((.//thead)[{tableIndex}])//th)[{i}]")).GetAttribute("data-title");
                if (headerTitle == headerTitleToFind)
                {
                    columnIndex = i;
                    break;
                }
            }
            return columnIndex;
        }

        /// <summary>
        /// This method waits for the datagrid data to load 
        /// (making sure that the content is displayed)
        /// </summary>
        public void WaitForGridDataToLoad()
        {
            WaitFor(By.CssSelector(".k-grid-header"));
        }

        /// <summary>
        /// Returns the TotalRecords of a datagrid
        /// </summary>
        public int TotalRecords
        {
            get
            {
                var totalRecords = 0;
                WaitFor(_ =>
                {
                    WaitForGridDataToLoad();
                    // A false result from TryParse keeps WaitFor polling, so a missing or
                    // non-numeric data-total waits until a number appears.
                    return int.TryParse(WaitFor(By.CssSelector(".dataGridContainer")).GetAttribute("data-total"), out totalRecords);
                });
                return totalRecords;
            }
        }

        /// <summary>
        /// Returns the total of selected rows in the datagrid
        /// </summary>
        public int TotalSelectedRows
        {
            get
            {
                var totalRecords = 0;
                WaitFor(_ =>
                {
                    WaitForGridDataToLoad();
                    var rows = RootElement.FindElements(By.ClassName("k-state-selected")).ToList();
                    totalRecords = rows.Count();
                    // A count is never negative, so this returns true on the first pass. The wait
                    // only covers WaitForGridDataToLoad.
                    return totalRecords >= 0;
                });
                return totalRecords;
            }
        }

        /// <summary>
        /// This method is used to get the number of rows of a table
        /// </summary>
        /// <param name="tableIndex">Index of the table in grid</param>
        /// <returns>Returns the visible records of the datagrid</returns>
        public int TotalVisibleRecordsByTable(int tableIndex)
        {
            if (tableIndex < 1)
            {
                tableIndex = 1;
            }
            WaitForGridDataToLoad();
            // This counts every descendant tr of the chosen tbody, not only its direct children.
            return RootElement.FindElements(By.XPath($"((.//tbody)[{tableIndex}])//tr")).ToList().Count;
        }

        /// <summary>
        /// This method is used to get the number of columns of a table
        /// </summary>
        /// <param name="tableIndex">Index of the table in grid</param>
        /// <returns>Returns the visible columns of the datagrid</returns>
        public int TotalColumnsByTable(int tableIndex)
        {
            if (tableIndex < 1)
            {
                tableIndex = 1;
            }
            WaitForGridDataToLoad();
            return RootElement.FindElements(By.XPath($"((.//thead)[{tableIndex}])//th")).ToList().Count;
        }

        /// <summary>
        /// This method is used to get the number of visible columns
        /// </summary>
        /// <returns>Visible columns of the datagrid</returns>
        public int TotalVisibleColumns()
        {
            WaitForGridDataToLoad();
            // A header counts as visible when its style is empty or does not contain the exact
            // text "display: none".
            return RootElement.FindElements(By.CssSelector("th")).ToList().Count(t => string.IsNullOrWhiteSpace(t.GetAttribute("style")) || !t.GetAttribute("style").Contains("display: none"));
        }

        /// <summary>
        /// This method is used to get the total columns of the datagrid
        /// (both visible and invisible)
        /// </summary>
        public int TotalColumns
        {
            get
            {
                WaitForGridDataToLoad();
                // This counts every th in the grid, including hidden ones and those of every
                // table.
                return RootElement.FindElements(By.CssSelector("th")).Count;
            }
        }

        /// <summary>
        /// This method is used to click on column options button of the datagrid
        /// </summary>
        public void OpenColumnOptions()
        {
            RootElement.FindElement(By.CssSelector(".action-column-options")).Click();
        }

        /// <summary>
        /// This method is used to go to previous page
        /// </summary>
        /// <returns>If the datagrid does not have more than one page, this method will return False, true otherwise</returns>
        public bool GoToPreviousPage()
        {
            // This relies on the order of the pager links: position 1 is taken as the
            // previous-page link. A true result means a click was sent, not that the page changed.
            var previousPageButton = RootElement.FindElements(By.CssSelector("div.k-pager-wrap > a.k-link")).ToList();
            if (previousPageButton.Count >= 2)
            {
                previousPageButton[1].Click();
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method is used to go to the next page.
        /// </summary>
        /// <returns>If the datagrid does not have more than one page, this method will return False, true otherwise</returns>
        public bool GoToNextPage()
        {
            var nextPageButton = RootElement
                .FindElements(By.CssSelector("div.k-pager-wrap > a.k-link")).ToList();
            // Position 2 among the pager links is taken as the next-page link.
            if (nextPageButton.Count >= 3)
            {
                nextPageButton[2].Click();
                return true;
            }
            return false;
        }
    }

}
