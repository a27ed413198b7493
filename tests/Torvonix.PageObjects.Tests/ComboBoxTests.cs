/*
 * Drives a single-select combo box on the dropdowns page through its page object and checks each
 * result both through that object and through the raw list and input attributes. xUnit builds a
 * new instance for every test, so the constructor reopens the page and rebuilds the ComboBox, and
 * no selection carries over between tests.
 */
namespace Torvonix.PageObjects.Tests
{
    using OpenQA.Selenium;
    using Torvonix.Core.Controls.PageObjects.Components;
    using Xunit;

    /// <summary>
    /// The "browser" collection runs these tests one at a time against the one Browser that xUnit
    /// injects.
    /// </summary>
    [Collection("browser")]
    public class ComboBoxTests
    {
        private readonly Browser browser;
        private readonly ComboBox combo;

        public ComboBoxTests(Browser browser)
        {
            this.browser = browser;
            browser.Open("dropdowns.html");
            combo = new ComboBox(browser.Context(ComboBox.Selector));
        }

        /// <summary>
        /// Looked up on every read, so each assertion sees the list as it is at that moment rather
        /// than through a stale handle.
        /// </summary>
        private IWebElement List => browser.Driver.FindElement(By.CssSelector("ul[data-id='cb-colour']"));

        [Fact]
        public void PicksAnItemOfTheComboBoxByText()
        {
            combo.Select("Rose");

            Assert.Equal("Rose", combo.Value);
            Assert.False(List.Displayed);
        }

        [Fact]
        public void OpensAndClosesTheList()
        {
            Assert.Equal("false", combo.Open().GetAttribute("aria-hidden"));
            Assert.Equal("true", combo.Input.GetAttribute("aria-expanded"));

            combo.Close();

            Assert.Equal("false", combo.Input.GetAttribute("aria-expanded"));
            Assert.False(List.Displayed);
        }

        [Fact]
        public void SelectsByIndexAndLeavesAnItemAlreadySelectedClosed()
        {
            combo.Select(1);
            Assert.Equal("Dark green", combo.Value);

            // Picking the value that is already selected must leave the list closed and the value
            // unchanged.
            combo.Select("Dark green");

            Assert.Equal("Dark green", combo.Value);
            Assert.Equal("false", combo.Input.GetAttribute("aria-expanded"));
            Assert.False(List.Displayed);
        }

        [Fact]
        public void TypesAheadToTheExactItemAndClears()
        {
            combo.Value = "Green";

            Assert.Equal("Green", combo.Value);
            Assert.Equal("false", combo.Input.GetAttribute("aria-expanded"));

            combo.ClearSelection();

            Assert.Equal("", combo.Value);
        }

        [Fact]
        public void ListsTheItemsAndRefusesADisabledOne()
        {
            combo.Select("Amber");

            Assert.Equal(new[] { "Amber", "Dark green", "Green", "Grey", "Rose" }, combo.Items);
            Assert.Equal(new[] { "Grey" }, combo.ItemsDisabled);
            // Grey is the disabled item, so selecting it times out instead of picking it, and the
            // earlier Amber selection survives.
            Assert.Throws<WebDriverTimeoutException>(() => combo.Select("Grey"));
            Assert.Equal("Amber", combo.Value);
        }
    }
}
