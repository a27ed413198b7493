/*
 * Checks the navigation page objects on navigation.html. It covers ColumnView selection, paging
 * and row editing; FolderExplorer paths and actions; TreeView paths; and ExplorerView drill-down.
 * It also covers List and SelectList items and states, ListView selection and search,
 * SelectExpanded, DragAndDropList and the step lists. ColumnView methods take a 0-based column and
 * then a 0-based row. Selecting a row opens the next column for it, so the column count grows
 * along a selection path and shrinks when an earlier column is reselected. Each test starts on a
 * freshly opened page.
 */
namespace Torvonix.PageObjects.Tests
{
    using System.Linq;
    using OpenQA.Selenium;
    using Torvonix.Core.Controls.PageObjects.Components;
    using Xunit;

    [Collection("browser")]
    public class NavigationTests
    {
        private readonly Browser browser;

        public NavigationTests(Browser browser)
        {
            this.browser = browser;
            browser.Open("navigation.html");
        }

        /// <summary>
        /// Built anew on each access from the page's ColumnView selector.
        /// </summary>
        private ColumnView ColumnView => new ColumnView(browser.Context(ColumnView.Selector));

        /// <summary>
        /// Labels of every row in the given column, in page order.
        /// </summary>
        private static string[] Labels(ColumnView view, int column) => view.GetColumn(column).GetColumnViewRows().Select(row => row.Label).ToArray();

        [Fact]
        public void ColumnViewOpensTheNextColumnForTheRowSelectedByIndexOrLabel()
        {
            ColumnView view = ColumnView;

            view.SelectRow(0, 0);
            Assert.True(view.SelectRowByLabel(1, "Line 1"));

            Assert.Equal(3, view.NumberOfColumns);
            Assert.Equal("Line 1", view.GetColumn(2).Title);
            Assert.True(view.GetColumn(1).IsSelected);
            Assert.True(view.GetRow(1, 0).IsSelected);
            Assert.False(view.GetRow(1, 1).IsSelected);
            Assert.Equal(new[] { "Cell 1", "Cell 2" }, Labels(view, 2));
            // Rows carry a value beside the label; Plant B's is 1.
            Assert.Equal("1", view.GetRowByLabel(0, "Plant B").Value);
            Assert.Equal("3 items", view.GetFooter());

            // A row's action button opens the next column as selection does.
            view.GetRow(2, 0).ClickActionButton();
            Assert.Equal("Cell 1", view.GetColumn(3).Title);
        }

        [Fact]
        public void ColumnViewPagesBackToAHiddenColumnBeforeSelectingInIt()
        {
            ColumnView view = ColumnView;
            view.SelectRow(0, 0);
            view.SelectRow(1, 0);
            view.SelectRow(2, 0);
            // After three selections four columns exist and the first has scrolled out of view.
            Assert.Equal(4, view.NumberOfColumns);
            Assert.False(view.GetColumn(0).IsVisible);

            // Reselecting in the hidden column 0 brings it back and drops every column past the
            // new selection. Plant B's column becomes column 1, with no earlier page left to go
            // to.
            view.SelectRow(0, 1);

            Assert.Equal(2, view.NumberOfColumns);
            Assert.True(view.GetColumn(0).IsVisible);
            Assert.Equal("Plant B", view.GetColumn(1).Title);
            Assert.False(view.GoToPrevious());
        }

        [Fact]
        public void ColumnViewAddsDeletesAndMovesTheSelectedRowOfAColumn()
        {
            ColumnView view = ColumnView;
            Assert.True(view.ActionsAvailable);

            // AddRow appends New row at the end of column 0.
            view.AddRow(0);
            Assert.Equal(new[] { "Plant A", "Plant B", "Plant C", "New row" }, Labels(view, 0));

            view.SelectRow(0, 3);
            // The selection moves with the row: New row goes from index 3 to 2 and stays selected.
            view.MoveRowUp(0);
            Assert.Equal(new[] { "Plant A", "Plant B", "New row", "Plant C" }, Labels(view, 0));
            Assert.True(view.GetRow(0, 2).IsSelected);

            view.SelectRow(0, 0);
            view.MoveRowDown(0);
            Assert.Equal(new[] { "Plant B", "Plant A", "New row", "Plant C" }, Labels(view, 0));

            // DeleteRow removes the selected row, Plant A, which had moved down to index 1;
            // afterwards only column 0 remains.
            view.DeleteRow(0);
            Assert.Equal(new[] { "Plant B", "New row", "Plant C" }, Labels(view, 0));
            Assert.Equal(1, view.NumberOfColumns);
        }

        [Fact]
        public void ColumnViewRowsTellTheirErrorValueAndLeaf()
        {
            ColumnView view = ColumnView;
            Assert.False(view.IsLeafTitleVisible);

            // Plant C is the row with an error and an empty value, and selecting it shows it as
            // the leaf title.
            view.SelectRowByLabel(0, "Plant C");

            Assert.True(view.GetRow(0, 2).HasError);
            Assert.False(view.GetRow(0, 0).HasError);
            Assert.Equal("", view.GetRow(0, 2).Value);
            Assert.Equal("Plant C", view.LeafTitle);
            Assert.Equal("Sites", view.Title);
            // Looks a row up by label within column 0 and checks its actions by name.
            ColumnViewRow byName = view.GetColumn(0).GetColumnViewRow("Plant B");
            Assert.Equal("Plant B", byName.Label);
            Assert.False(byName.IsSelected);
            Assert.True(byName.HasAction("arrow-right"));
            Assert.False(byName.HasAction("edit"));
        }

        [Fact]
        public void ColumnViewRowsSelectByTheirCheckBoxAndRemoveThemselves()
        {
            ColumnView view = ColumnView;
            view.SelectRow(0, 0);
            view.SelectRow(1, 0);
            view.SelectRow(2, 0);
            // In the fourth column, reached by three selections, row 0 is editable and row 1 is
            // read-only.
            Assert.False(view.GetRow(3, 0).IsReadonly);
            Assert.True(view.GetRow(3, 1).IsReadonly);

            // Ticking the check box selects only that row; its remove button then deletes it,
            // leaving Robot 2.
            view.GetRow(3, 0).SelectCheckBox();
            Assert.True(view.GetRow(3, 0).IsSelected);
            Assert.False(view.GetRow(3, 1).IsSelected);

            view.GetRow(3, 0).ClickRemoveButton();
            Assert.Equal(new[] { "Robot 2" }, Labels(view, 3));
        }

        [Fact]
        public void FolderExplorerSelectsByPathGoesBackAndRunsActions()
        {
            var explorer = new FolderExplorer(browser.Context(FolderExplorer.Selector));

            // Each path step selects a folder in the next column, so 2023 appears in column 2
            // under Reports.
            explorer.SelectByPath(new[] { "Documents", "Reports" });
            Assert.True(explorer.IsFolderAvailable(2, "2023"));

            explorer.GoBack();
            // The explorer's columns are counted through a separate ColumnView on #fx; going back
            // leaves two.
            Assert.Equal(2, new ColumnView(browser.Context("#fx")).NumberOfColumns);

            explorer.ExpandActions();
            var actions = explorer.GetActions();
            // Actions are read after ExpandActions; Rename is disabled here.
            Assert.Equal(new[] { "New folder", "Rename" }, actions.Select(action => action.Name));
            Assert.Equal(new[] { true, false }, actions.Select(action => action.IsEnabled));
            Assert.Equal(2, explorer.NumberOfActions);
            // Action 0, New folder, adds a folder at the end of column 1.
            explorer.ClickAction(0);
            Assert.Equal(new[] { "Reports", "Drawings", "New folder" }, explorer.GetCurrentFolders(1).Select(folder => folder.Label));

            explorer.ClickAllElementsButton();
            Assert.Equal(1, new ColumnView(browser.Context("#fx")).NumberOfColumns);
        }

        [Fact]
        public void FolderExplorerOpensTheMenuToClickAnActionAndIgnoresADisabledOne()
        {
            var explorer = new FolderExplorer(browser.Context(FolderExplorer.Selector));
            explorer.SelectFolder(0, "Pictures");

            // An action can be passed as the object read from GetActions, with no ExpandActions
            // call first.
            explorer.ClickAction(explorer.GetActions()[0]);
            Assert.True(explorer.IsFolderAvailable(1, "New folder"));

            // Clicking the disabled action 1 changes nothing, so column 1 still holds exactly one
            // folder.
            explorer.ClickAction(1);
            Assert.Single(explorer.GetCurrentFolders(1));
        }

        [Fact]
        public void TreeViewSelectsLeavesByIndexAndTitlePaths()
        {
            var tree = new TreeView(browser.Context(TreeView.Selector));

            Assert.Equal("Line 3", tree.SelectInTree("1>0", isIndex: true));
            Assert.Equal("Line 2", tree.SelectInTree("Plant A>Line 2"));

            Assert.Equal("Line 2", tree.SelectedLeaf);
            // After two selections exactly one leaf carries the selected class.
            Assert.Single(browser.Driver.FindElements(By.CssSelector(".leaf.selected")));
        }

        [Fact]
        public void TreeViewKeepsAnExpandedNodeOpenAlongADeeperPath()
        {
            var tree = new TreeView(browser.Context(TreeView.Selector));
            tree.SelectInTree("Plant A>Line 1");

            // Plant A is already open from the first call, and the deeper path through Utilities
            // must still reach Boiler; this overload takes the steps as separate array items.
            Assert.Equal("Boiler", tree.SelectInTree(new[] { "Plant A", "Utilities", "Boiler" }));
        }

        [Fact]
        public void ExplorerViewShowsChildrenGoesIntoThemAndBack()
        {
            var explorer = new ExplorerView(browser.Context(ExplorerView.Selector));
            Assert.Equal("Enterprise", explorer.GetParentTitle());
            Assert.Equal(new[] { "Plant A", "Plant B" }, explorer.GetChildrenTitles());

            explorer.SelectChild(0);
            Assert.Equal("Plant A", explorer.Title);
            Assert.Equal("Line 2", explorer.GetChildTitle(1));
            explorer.SelectChild(1);
            Assert.True(explorer.IsNodeContentVisible);

            // GoBack returns to Plant A as the parent and hides the node content.
            explorer.GoBack();
            Assert.Equal("Plant A", explorer.GetParentTitle());
            Assert.False(explorer.IsNodeContentVisible);
        }

        [Fact]
        public void ListSelectsItemsByIndexAndNameAndFiltersBySearch()
        {
            var list = new List(browser.Context(List.Selector));
            SelectList items = list.Items;

            // Items are picked by index or by a lower-case name: general is step number 1, and
            // billing is not an available option.
            Assert.True(items.SelectByIndex(2));
            Assert.Equal("Users", items.SelectedItem.Text);
            Assert.True(items.SelectByName("general"));
            Assert.Equal(1, items.SelectedItem.GetStepNumber());
            Assert.False(items.isOptionAvailable("billing"));

            // Typing us into the search box leaves only Users without the HIDDEN state.
            list.SearchBox.Value = "us";
            Assert.Equal(new[] { "Users" }, items.Items.Where(item => item.State != StateType.HIDDEN).Select(item => item.Text));
        }

        [Fact]
        public void SelectListItemReadsItsStateFromItsClasses()
        {
            var list = new List(browser.Context(List.Selector));
            SelectList items = list.Items;
            // Initial states in page order are DONE, SELECTED, NOTDONE and DISABLED.
            Assert.Equal(new[] { StateType.DONE, StateType.SELECTED, StateType.NOTDONE, StateType.DISABLED }, items.Items.Select(item => item.State));

            // A filter of e turns audit's state to HIDDEN, while item 0 keeps DONE.
            list.SearchBox.Value = "e";
            Assert.Equal(StateType.HIDDEN, items.GetItem("audit").State);
            Assert.Equal(StateType.DONE, items.GetItem(0).State);
        }

        [Fact]
        public void ListViewSelectsUnselectsAndSelectsAllItems()
        {
            var view = new ListView(browser.Context(ListView.Selector));

            view.SelectItem(1);
            // Index 0 here counts among the selected items, not the whole list.
            Assert.Equal("Pump 2", view.GetTitleByIndexFromSelectedItems(0));
            Assert.Equal("Hall 2", view.GetSubtitleByIndexFromSelectedItems(0));

            view.SelectAll(true);
            Assert.Equal(3, view.SelectedItems.Count);
            Assert.True(view.GetSelectAllValue());

            // Unselecting one item after SelectAll also clears the select-all value.
            view.UnselectItem(0);
            Assert.Equal("Pump 1", view.NotSelectedItems.Single().FindElement(By.CssSelector(".entity-title")).Text);
            Assert.False(view.GetSelectAllValue());
        }

        [Fact]
        public void ListViewResetsItsSearchToShowEveryItem()
        {
            var view = new ListView(browser.Context(ListView.Selector));
            IWebElement search = browser.Driver.FindElement(By.CssSelector("torvonix-core-controls-list-view input"));
            // Typing straight into the search input filters the view to the 2 pump items;
            // ResetSearch then clears the input and shows all 3.
            search.SendKeys("pump");
            Assert.Equal(2, view.GetItems().Count(item => item.Displayed));

            view.ResetSearch();
            Assert.Equal(3, view.GetItems().Count(item => item.Displayed));
            Assert.Equal("", search.GetAttribute("value"));
        }

        [Fact]
        public void SelectExpandedSelectsOnlyWhatIsNotSelectedYet()
        {
            var select = new SelectExpanded(browser.Context(SelectExpanded.Selector));

            select.SelectByName("Temperature");
            select.SelectByName("Pressure");
            // Temperature is already selected when the flag is passed, and one DeselectByName per
            // item still leaves both unselected.
            select.SelectByName("Temperature", ignoreDataAlreadySelected: true);
            select.DeselectByName("Pressure");
            select.DeselectByName("Temperature");

            var items = select.getItemsInfo();
            // Temperature keeps its unit and colour after being deselected, while Pressure reads
            // empty for both.
            Assert.Equal(("Temperature", "°C", "rgba(255, 0, 0, 1)", false), (items[0].name, items[0].secondName, items[0].color, items[0].selected));
            Assert.Equal(("Pressure", "", "", false), (items[1].name, items[1].secondName, items[1].color, items[1].selected));
        }

        [Fact]
        public void DragAndDropListMakesItemsOfTheTypeAsked()
        {
            var list = new DragAndDropList(browser.Context(DragAndDropList.Selector));

            // getItems builds items of the type argument from the li elements, so their custom
            // attribute and state are read as SelectListItem.
            var items = list.getItems<SelectListItem>("li");

            Assert.Equal(new[] { "first", "second" }, items.Select(item => item.CustomAttribute));
            Assert.Equal(new[] { StateType.DONE, StateType.NOTDONE }, items.Select(item => item.State));
            Assert.Equal("Second", items[1].Text);
        }

        [Fact]
        public void StepListsSelectSteps()
        {
            var horizontal = new HorizontalStepList(browser.Context(HorizontalStepList.Selector));
            // Selecting index 2, options, marks it SELECTED and item 1 DONE; GetItem takes a
            // lower-case name or an index.
            Assert.True(horizontal.SelectByIndex(2));
            Assert.Equal(StateType.SELECTED, horizontal.GetItem("options").State);
            Assert.Equal(StateType.DONE, horizontal.GetItem(1).State);
            Assert.Equal("Options", horizontal.Items[2].Text);

            var vertical = new VerticalStepList(browser.Context(VerticalStepList.Selector));
            // Selecting by text and then by index 0 leaves Created as the first selected item.
            vertical.SelectItem("Approved");
            vertical.SelectItem(0);
            Assert.Equal("Created", browser.Driver.FindElement(By.CssSelector(".list-item.selected")).Text);
        }

        [Fact]
        public void VerticalStepListLoadsMoreUntilNoneIsLeft()
        {
            var vertical = new VerticalStepList(browser.Context(VerticalStepList.Selector));
            Assert.Equal(2, vertical.GetItemCount());

            // The first load adds two items, from 2 to 4, and the second adds the last one, to 5,
            // after which HasMoreItemsToLoad is false.
            vertical.LoadMoreItems();
            Assert.Equal(4, vertical.GetItemCount());
            Assert.True(vertical.HasMoreItemsToLoad);

            vertical.LoadMoreItems();
            Assert.Equal(5, vertical.GetItemCount());
            Assert.False(vertical.HasMoreItemsToLoad);
        }
    }
}
