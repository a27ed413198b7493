/*
 * Exercises the grid page objects on grid.html: DataGrid selection, lookup, cell clicks, paging,
 * dragging rows between grids and reading columns. It also covers a grid with a locked column,
 * SlidingGrid drill-down, grid and page context menus, and the column options wizard. Rows and
 * columns passed to GetRow, GetCell and GetColumnHeaderTitle count from 1. The arrays given to
 * SelectRows, SelectRowsXPath and DragRows hold 0-based indexes. Every test starts from a freshly
 * opened page.
 */
namespace Torvonix.PageObjects.Tests
{
    using System.Linq;
    using OpenQA.Selenium;
    using OpenQA.Selenium.Interactions;
    using Torvonix.Core.Controls.PageObjects.Components;
    using Torvonix.Core.Controls.PageObjects.Components.LayoutPersonalization;
    using Xunit;

    [Collection("browser")]
    public class GridTests
    {
        /// <summary>
        /// Inner element holding a cell's text, passed to the row searches so they compare that
        /// text.
        /// </summary>
        private static readonly By CellText = By.CssSelector(".cell-text");

        private readonly Browser browser;

        public GridTests(Browser browser)
        {
            this.browser = browser;
            browser.Open("grid.html");
        }

        /// <summary>
        /// Each access builds a new DataGrid, so a grid read after a change is looked up again.
        /// </summary>
        private DataGrid Orders => new DataGrid(browser.Context(DataGrid.Selector));

        /// <summary>
        /// Same selector with an extra 1; the tests use it for the archive grid that DragRows
        /// targets.
        /// </summary>
        private DataGrid Archive => new DataGrid(browser.Context(DataGrid.Selector, 1));

        private string Text(string id) => browser.Driver.FindElement(By.Id(id)).Text;

        /// <summary>
        /// Names on the current page of table 1: visible rows 1..count are read under the Name
        /// column, which is looked up again for each row.
        /// </summary>
        private string[] Names(DataGrid grid) =>
            Enumerable.Range(1, grid.TotalVisibleRecordsByTable(1)).Select(row => grid.GetCell(row, grid.FinColumnByHeaderTitle("Name")).Text).ToArray();

        [Fact]
        public void DataGridSelectsTheRowFoundByCellText()
        {
            var grid = Orders;
            int name = grid.FinColumnByHeaderTitle("Name");

            grid.SelectRowByCellText(name, "Pump 3", CellText);

            // TotalRecords counts all 12 records across pages, not the 5 on screen.
            Assert.Equal(12, grid.TotalRecords);
            Assert.Equal(1, grid.TotalSelectedRows);
            Assert.True(grid.GetRow(3).IsSelected);
            Assert.Equal("Running", grid.GetRow(3).GetColumn(grid.FinColumnByHeaderTitle("Status")).Text);
        }

        [Fact]
        public void DataGridSelectsSeveralRowsByCtrlClickByTheirCheckboxesAndAll()
        {
            var grid = Orders;

            // Indexes 0 and 2 select rows 1 and 3, as the expected array shows.
            grid.SelectRows(new[] { 0, 2 });
            Assert.Equal(new[] { true, false, true, false, false }, Enumerable.Range(1, 5).Select(i => grid.GetRow((uint)i).IsSelected));

            // The XPath variant adds rows 2 and 4 to the existing selection instead of replacing
            // it, giving 4.
            grid.SelectRowsXPath(new[] { 1, 3 });
            Assert.Equal(4, grid.TotalSelectedRows);
            Assert.False(grid.GetRow(5).IsSelected);

            // SelectAll toggles: the first call selects the 5 rows on the page, the second clears
            // them.
            grid.SelectAll();
            Assert.Equal(5, grid.TotalSelectedRows);
            grid.SelectAll();
            Assert.Equal(0, grid.TotalSelectedRows);
        }

        [Fact]
        public void DataGridSelectRowReplacesTheSelectionAndArrowKeysMoveIt()
        {
            var grid = Orders;
            grid.SelectRows(new[] { 1, 2 });

            // Selecting a single row replaces the earlier two-row selection.
            grid.SelectFirstRow();
            Assert.Equal(1, grid.TotalSelectedRows);
            Assert.True(grid.GetRow(1).IsSelected);

            // Down three from row 1 and then up one ends on row 3, with the selection moving
            // rather than growing.
            grid.MoveCursorDown(3);
            grid.MoveCursorUp();
            Assert.Equal(1, grid.TotalSelectedRows);
            Assert.True(grid.GetRow(3).IsSelected);
        }

        [Fact]
        public void DataGridFindsNoRowOrColumnForTextsItDoesNotHold()
        {
            var grid = Orders;

            Assert.Equal(4, grid.FindRowByCellText(2, "Pump 4", CellText));
            // A text that is not found gives -1, and selecting by it leaves nothing selected; an
            // unknown header title also gives -1.
            Assert.Equal(-1, grid.FindRowByCellText(2, "Pump 9", CellText));
            grid.SelectRowByCellText(2, "Pump 9", CellText);
            Assert.Equal(0, grid.TotalSelectedRows);
            Assert.Equal(-1, grid.FinColumnByHeaderTitle("Price"));
        }

        [Fact]
        public void DataGridCellFollowsItsNavigationLinkElseSelectsTheRow()
        {
            var grid = Orders;
            int owner = grid.FinColumnByHeaderTitle("Owner");

            // Cell (2, 2) has no link, so clicking it selects the row and the URL gains no
            // fragment.
            grid.GetCell(2, 2).Click();
            Assert.True(grid.GetRow(2).IsSelected);
            Assert.DoesNotContain("#", browser.Driver.Url);

            grid.GetCell(4, owner).Click();
            // The Owner cell of row 4 holds a link that sets the hash route.
            Assert.EndsWith("#/users/ben", browser.Driver.Url);
        }

        [Fact]
        public void DataGridPagesForwardAndBackAndStaysOnTheLastPage()
        {
            var grid = Orders;

            // Pages hold five rows: page 2 starts with Pump 6 and page 3 holds Pump 11 and 12. On
            // the last page GoToNextPage still returns true while the rows stay.
            Assert.True(grid.GoToNextPage());
            Assert.Equal("Pump 6", grid.GetCell(1, 2).Text);
            grid.GoToNextPage();
            Assert.Equal(new[] { "Pump 11", "Pump 12" }, Names(grid));

            Assert.True(grid.GoToNextPage());
            Assert.Equal(new[] { "Pump 11", "Pump 12" }, Names(grid));

            Assert.True(grid.GoToPreviousPage());
            Assert.Equal("Pump 6", grid.GetCell(1, 2).Text);

            // The archive grid has a single page, so both directions return false.
            Assert.False(Archive.GoToNextPage());
            Assert.False(Archive.GoToPreviousPage());
        }

        [Fact]
        public void DataGridDragsTheSelectedRowsOntoAnotherGrid()
        {
            var grid = Orders;

            // Indexes 1 and 3 are Pump 2 and Pump 4. They leave Orders, which drops to 10 records
            // and pulls Pump 6 and 7 onto page 1, and they are appended after Valve 20 in the
            // archive.
            grid.DragRows(new[] { 1, 3 }, "#orders", "#archive .k-grid-content");

            Assert.Equal(10, grid.TotalRecords);
            Assert.Equal(new[] { "Pump 1", "Pump 3", "Pump 5", "Pump 6", "Pump 7" }, Names(grid));
            Assert.Equal(new[] { "Valve 20", "Pump 2", "Pump 4" }, Names(Archive));
        }

        [Fact]
        public void DataGridReadsTheHeadersAndColumnsOfItsOwnTable()
        {
            var grid = Orders;
            var archive = Archive;

            // Owner is column 4 of 5, and one of the 5 columns is not visible.
            Assert.Equal("Owner", grid.GetColumnHeaderTitle(4));
            Assert.Equal(5, grid.TotalColumns);
            Assert.Equal(4, grid.TotalVisibleColumns());

            // The archive grid's headers are read from its own table, not from the Orders grid.
            Assert.Equal("Name", archive.GetColumnHeaderTitle(1));
            Assert.Equal(2, archive.FinColumnByHeaderTitle("Status"));
            Assert.Equal(2, archive.TotalColumnsByTable(1));
        }

        [Fact]
        public void DataGridWithALockedColumnReadsTheRowsOfEachOfItsTables()
        {
            // A locked column splits the grid into two tables of 3 rows each; the second argument
            // of GetRow picks table 2.
            var shifts = new DataGrid(browser.Context("#shifts"));

            Assert.Equal(3, shifts.TotalVisibleRecordsByTable(1));
            Assert.Equal(3, shifts.TotalVisibleRecordsByTable(2));
            Assert.Equal("L-3", shifts.GetRow(3).GetColumn(1).Text);
            Assert.Equal("carla", shifts.GetRow(3, 2).GetColumn(2).Text);
            // The trailing 2, passed as in GetRow(3, 2), searches table 2, where Evening is in row
            // 2.
            Assert.Equal(2, shifts.FindRowByCellText(1, "Evening", CellText, 2));
        }

        [Fact]
        public void SlidingGridDrillsIntoChildrenAndBack()
        {
            var grid = new SlidingGrid(browser.Context(SlidingGrid.Selector));

            // NumberChildren returns the count as text, and null for a row without children.
            Assert.Equal("2", grid.NumberChildren(1));
            grid.GoToChildren(1);
            Assert.Equal("Area A", grid.GetHeaderName());
            grid.GoToChildren(1);
            Assert.Equal("Line 1", grid.GetHeaderName());
            Assert.Equal("Capper", grid.DataGrid.GetCell(2, 1).Text);

            grid.GoToParent();
            Assert.Equal("Area A", grid.GetHeaderName());
            // The header back button is followed by an explicit WaitForLoadData before the header
            // is read.
            grid.ClickHeaderBack();
            grid.WaitForLoadData();
            Assert.Equal("Plants", grid.GetHeaderName());
            Assert.Equal("Area B", grid.DataGrid.GetCell(2, 1).Text);
        }

        [Fact]
        public void SlidingGridStaysWhenTheRowHasNoChildren()
        {
            var grid = new SlidingGrid(browser.Context(SlidingGrid.Selector));

            Assert.True(grid.HasNumberChildren(2));
            Assert.False(grid.HasChildren(3));
            Assert.False(grid.HasNumberChildren(3));
            Assert.Null(grid.NumberChildren(3));

            // Drilling into a row without children leaves the grid at Plants with its 3 records.
            grid.GoToChildren(3);
            Assert.Equal("Plants", grid.GetHeaderName());
            Assert.Equal(3, grid.DataGrid.TotalRecords);
        }

        [Fact]
        public void ClicksAnItemOfTheGridAndOfThePageContextMenus()
        {
            // Each menu object is built after the right-click that opens it. Clicking an item
            // records the action with the row's name and closes the menu.
            Orders.GetCell(2, 2).ContextClick();
            var gridMenu = new OpenInNewPageDataGridContextMenu(browser.Context(OpenInNewPageDataGridContextMenu.Selector("datagrid-menu")));
            gridMenu.ClickItem("copy-link");
            Assert.Equal("copy-link: Pump 2", Text("menu-action"));
            Assert.False(gridMenu.RootElement.Displayed);

            new Actions(browser.Driver).ContextClick(browser.Driver.FindElement(By.TagName("h1"))).Perform();
            var pageMenu = new OpenInNewPageContextMenu(browser.Context(OpenInNewPageContextMenu.Selector("page-menu")));
            pageMenu.ClickItem("open-in-new-page");
            Assert.Equal("open-in-new-page: Orders", Text("menu-action"));
        }

        [Fact]
        public void DataGridContextMenuClicksTheFirstItemForTheRowRightClicked()
        {
            var plants = new SlidingGrid(browser.Context(SlidingGrid.Selector)).DataGrid;

            plants.GetCell(3, 2).ContextClick();
            // ClickItemLi clicks the first menu item, open-in-new-page, for row 3, Store.
            new OpenInNewPageDataGridContextMenu(browser.Context(OpenInNewPageDataGridContextMenu.Selector("datagrid-menu"))).ClickItemLi();

            Assert.Equal("open-in-new-page: Store", Text("menu-action"));
        }

        [Fact]
        public void ColumnOptionsWizardShowsTheColumnsChosenInItsLists()
        {
            var grid = Orders;
            grid.OpenColumnOptions();
            var wizard = new WizardManageColumnOptions(browser.Context(WizardManageColumnOptions.Selector));

            wizard.SelectTab(WizardManageColumnOptions.WizardManageColumnOptionsTab.Columns);
            var tab = wizard.WizardManageColumnOptionsColumnsTab;
            // Selecting item 3 and unselecting item 1 leaves Name, Owner and Id chosen, in that
            // order, in the wizard's column view.
            tab.ListView.SelectItem(3);
            tab.ListView.UnselectItem(1);

            Assert.Equal(new[] { "Name", "Owner", "Id" }, Enumerable.Range(0, tab.ColumnView.NumberOfRows).Select(i => tab.ColumnView.GetRow(0, i).Label));
            Assert.Equal("Id", tab.ListView.GetTitleByIndexFromSelectedItems(2));
            // Applying the choice hides Status through an inline display: none.
            Assert.True(wizard.ClickButton());
            Assert.Equal(4, grid.TotalVisibleColumns());
            Assert.Contains("display: none", grid.RootElement.FindElement(By.CssSelector("th[data-title='Status']")).GetAttribute("style"));
        }

        [Fact]
        public void ColumnOptionsSelectAllAndCancelLeaveTheGridAsItWas()
        {
            var grid = Orders;
            grid.OpenColumnOptions();
            var wizard = new WizardManageColumnOptions(browser.Context(WizardManageColumnOptions.Selector));
            wizard.SelectTab(WizardManageColumnOptions.WizardManageColumnOptionsTab.Columns);
            var list = wizard.WizardManageColumnOptionsColumnsTab.ListView;

            Assert.False(list.GetSelectAllValue());
            // SelectAll(true) selects all 4 items and sets the select-all value; SelectAll(false)
            // clears them again.
            list.SelectAll(true);
            Assert.Equal(4, list.SelectedItems.Count);
            Assert.True(list.GetSelectAllValue());
            list.SelectAll(false);
            Assert.Equal(4, list.NotSelectedItems.Count);

            // Cancel without waiting still returns true, and the grid keeps 4 visible columns out
            // of 5.
            Assert.True(wizard.ClickButton(ButtonType.Cancel, waitForResult: false));
            Assert.Equal(4, grid.TotalVisibleColumns());
            Assert.Equal(5, grid.TotalColumns);
        }
    }
}
