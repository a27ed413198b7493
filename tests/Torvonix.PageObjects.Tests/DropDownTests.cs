/*
 * Exercises the dropdown family on the dropdowns page: plain and searchable single-select,
 * multi-select with OK and Cancel, the clone wizard spinner, the enum dropdown, the more-options
 * menus and the multi combo input. Each page object is built from a Browser context whose CSS
 * selector is the component selector narrowed by an element id. The page writes the last triggered
 * action into #last-action, which several tests read to see what a click really did. The
 * constructor reopens the page before every test, so selections never leak between tests.
 */
namespace Torvonix.PageObjects.Tests
{
    using OpenQA.Selenium;
    using Torvonix.Core.Controls.PageObjects.Components;
    using Xunit;

    [Collection("browser")]
    public class DropDownTests
    {
        private readonly Browser browser;

        public DropDownTests(Browser browser)
        {
            this.browser = browser;
            browser.Open("dropdowns.html");
        }

        /// <summary>
        /// Read fresh on each access, so it reflects the most recent action after every click.
        /// </summary>
        private string LastAction => browser.Driver.FindElement(By.Id("last-action")).Text;

        /// <summary>
        /// Returns a new DropDown on every read, so tests copy it to a local and run a whole
        /// sequence on one object.
        /// </summary>
        private DropDown Colour => new DropDown(browser.Context(DropDown.Selector + "#colour"));

        private DropDown Fruits => new DropDown(browser.Context(DropDown.Selector + "#fruits"));

        [Fact]
        public void PicksAnOptionOfTheDropDownByText()
        {
            DropDown colour = Colour;

            colour.Select("Blue");

            Assert.Equal("Blue", colour.Title);
            Assert.False(colour.IsOpen);
        }

        [Fact]
        public void OpensClosesAndSelectsByIndex()
        {
            DropDown colour = Colour;

            // Open and Close are each called twice to show that a second call on an already open
            // or closed dropdown leaves its state as it is.
            colour.Open();
            colour.Open();
            Assert.True(colour.IsOpen);
            colour.Close();
            Assert.False(colour.IsOpen);
            colour.Close();
            Assert.False(colour.IsOpen);

            colour.Select(1);

            Assert.Equal("Green", colour.Title);
        }

        [Fact]
        public void SearchLeavesTheMatchingOptionsToCount()
        {
            DropDown colour = Colour;
            Assert.Equal(4, colour.NumberOfOptions);
            Assert.True(colour.IsSearchable);
            Assert.False(colour.IsMultiSelectable);

            // After filtering, indexes count only the remaining options: "bl" leaves two of the
            // four, and index 1 among those two is Black.
            colour.Search("bl");

            Assert.Equal(2, colour.NumberOfOptions);
            colour.Select(1);
            Assert.Equal("Black", colour.Title);
        }

        [Fact]
        public void MultiSelectKeepsWhatOkConfirmsAndDropsWhatCancelOrClearUndo()
        {
            DropDown fruits = Fruits;
            Assert.True(fruits.IsMultiSelectable);
            Assert.False(fruits.IsSearchable);

            fruits.Select(0);
            fruits.Select("Cherry");
            Assert.Equal(2, fruits.NumberOfOptionsSelected);
            fruits.SelectOKButton();
            Assert.Equal("Apple, Cherry", fruits.Title);
            Assert.False(fruits.IsOpen);

            // Edits made after OK stay pending: deselecting one item and adding Banana keeps the
            // count at two, and Cancel restores the committed "Apple, Cherry".
            fruits.Deselect(1);
            fruits.Select("Banana");
            Assert.Equal(2, fruits.NumberOfOptionsSelected);
            fruits.SelectCancelButton();
            Assert.Equal("Apple, Cherry", fruits.Title);
            Assert.Equal(2, fruits.NumberOfOptionsSelected);

            fruits.Open();
            fruits.Deselect("Apple");
            fruits.SelectOKButton();
            Assert.Equal("Cherry", fruits.Title);

            fruits.Open();
            fruits.ClearSelection();
            fruits.SelectOKButton();
            // With nothing selected the title reads "None", while all four options are still
            // listed.
            Assert.Equal("None", fruits.Title);
            Assert.Equal(0, fruits.NumberOfOptionsSelected);
            Assert.Equal(4, fruits.NumberOfOptions);
        }

        [Fact]
        public void ClonesTheNumberSetInTheCloneWizardMenu()
        {
            var clone = new DropDownCloneWizard(browser.Context(DropDown.Selector + "#clone"));

            clone.Open();
            // Two increases show "3"; after typing 7, one decrease gives 6, which OK reports as
            // clone:6.
            clone.SpinnerIncreaseDecrease(2, SpinnerOptions.Increase);
            Assert.Equal("3", clone.Value);
            clone.Value = "7";
            clone.SpinnerIncreaseDecrease(1, SpinnerOptions.Decrease);
            clone.SelectOKButton();

            Assert.Equal("clone:6", LastAction);
            Assert.False(clone.IsOpen);
        }

        [Fact]
        public void PicksEnumValuesByNameAndIndexThenClears()
        {
            var weekdays = new EnumDropDown(browser.Context(EnumDropDown.Selector));
            // Found once before the selections and read again after each OK, when the committed
            // selection is shown.
            IWebElement title = browser.Driver.FindElement(By.CssSelector("#weekdays torvonix-core-controls-title-dropdown"));

            weekdays.OpenDropDown();
            weekdays.SelectByName("Tuesday");
            // Position 2 here is Wednesday, so the name selection and the index selection both
            // appear in the title after OK.
            weekdays.SelectByIndex(2);
            weekdays.Ok();
            Assert.Equal("Tuesday, Wednesday", title.Text);

            weekdays.OpenDropDown();
            weekdays.ClearSelection();
            weekdays.Ok();
            Assert.Equal("None", title.Text);
        }

        [Fact]
        public void MoreOptionsRunsItsSingleButtonOrAnOptionOfItsMenu()
        {
            var single = new MoreOptions(browser.Context(MoreOptions.Selector + "#more-single"));
            var menu = new MoreOptions(browser.Context(MoreOptions.Selector + "#more-menu"));
            Assert.Equal(1, single.NumberOfOptions);
            Assert.Equal(3, menu.NumberOfOptions);

            // The single-option MoreOptions reports its action as the bare option name, while the
            // menu variant prefixes it with dd-more:. Choosing by index or by name reaches the
            // same action.
            single.Select(0);
            Assert.Equal("Refresh", LastAction);
            menu.Select("Print");
            Assert.Equal("dd-more:Print", LastAction);
            single.Select("Refresh");
            Assert.Equal("Refresh", LastAction);
            menu.Select(2);
            Assert.Equal("dd-more:Delete", LastAction);

            var dropdown = new MoreOptionsDropdown(browser.Context(MoreOptionsDropdown.Selector));
            Assert.Equal(3, dropdown.NumberOfOptions);
            dropdown.Select(0);
            Assert.Equal("dd-more:Export", LastAction);
        }

        [Fact]
        public void PicksNamesInTheMultiCombo()
        {
            var names = new MultiComboBoxInput(browser.Context(MultiComboBoxInput.Selector));

            names.Value = new[] { "Alice", "Bob" };
            names.Select("Carol");

            Assert.Equal(new[] { "Alice", "Bob", "Carol" }, names.Value);
        }

        [Fact]
        public void MultiComboReplacesRemovesAndFlagsUnknownNames()
        {
            var names = new MultiComboBoxInput(browser.Context(MultiComboBoxInput.Selector));
            names.Value = new[] { "Alice", "Bob" };

            // Assigning Value replaces the whole list rather than appending to it. Zed is not a
            // known name, so the item at index 1 is invalid, and the check without an index fails
            // while any item is invalid.
            names.Value = new[] { "Carol", "Zed" };
            Assert.Equal(new[] { "Carol", "Zed" }, names.Value);
            Assert.True(names.isElementValid(0));
            Assert.False(names.isElementValid(1));
            Assert.False(names.isElementValid());

            // Removing the unknown Zed makes the whole input valid again.
            names.RemoveItemAtIndex(1);
            Assert.True(names.isElementValid());
            names.Select("Alice");
            names.Deselect("Carol");
            Assert.Equal(new[] { "Alice" }, names.Value);

            names.ClearSelection();
            Assert.Empty(names.Value);
        }
    }
}
