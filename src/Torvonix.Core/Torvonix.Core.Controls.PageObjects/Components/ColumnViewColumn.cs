namespace Torvonix.Core.Controls.PageObjects.Components
{
    using System.Collections.Generic;
    using System.Linq;
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;

    /// <summary>
    /// This class represents the vertical lists of options in the columnview (this lists have the class "columnview-column")
    /// </summary>
    /// <typeparam name="T">The type of the rows.</typeparam>
    public class ColumnViewColumn<T> : BasePageObject, IColumnViewColumn<T> where T : BasePageObject, IColumnViewRow
    {
        /// <summary>
        /// Columnview column selector
        /// </summary>
        public new static string Selector => "torvonix-core-controls-columnviewcolumn";

        /// <summary>
        /// Gets a bool that says if the column is the selected one
        /// </summary>
        public bool IsSelected => this.RootElement.GetAttribute("class").Split(' ').Contains("selected");

        /// <summary>
        /// Gets a bool that says if the column is visible or not
        /// </summary>
        public bool IsVisible => this.RootElement.Displayed;

        /// <summary>
        /// Gets the number of rows present in the column
        /// </summary>
        public int NumberOfRows => this.RootElement.FindElements(By.CssSelector("torvonix-core-controls-columnviewrow")).Count;

        /// <summary>
        /// Gets the title of the column
        /// </summary>
        public string Title => this.WaitFor(By.CssSelector("div[class='header'] span:nth-child(2)")).GetAttribute("title");

        /// <summary>
        /// Constructor to the columnview column page object
        /// </summary>
        /// <param name="context">The <see cref="PageContext"/> instance.</param>
        public ColumnViewColumn(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Gets the columnview row
        /// </summary>
        /// <param name="index">The index of the row</param>
        /// <returns>ColumnViewRow pageobject</returns>
        public T GetColumnViewRow(int index)
        {
            // The row is picked by its position among the rows that CreatePageObject resolves for
            // T.
            return this.CreatePageObject<T>(typeof(T), index: index);
        }

        /// <summary>
        /// Selects a row based on name
        /// </summary>
        /// <param name="name">The name of the row</param>
        /// <returns>ColumnViewRow pageobject</returns>
        public T GetColumnViewRow(string name)
        {
            // contains(., name) matches on the text of the row and all its descendants as a
            // substring. The first row whose text contains the name is used, so "Item 1" also
            // matches "Item 10". WaitFor keeps polling until such a row exists.
            IWebElement rowElement = this.WaitFor(By.XPath($".//torvonix-core-controls-columnviewrow[contains(.,'{name}')]"));
            // The page object is built on the parent of the matched row element, not on the row
            // element itself.
            return this.CreatePageObject<T>(typeof(T), rowElement.FindElement(By.XPath("..")));
        }

        /// <summary>
        /// Gets the page objects from the columnview rows
        /// </summary>
        /// <returns>List of Columnview pageobjects.</returns>
        public IEnumerable<T> GetColumnViewRows()
        {
            // Returns a page object for every row CreatePageObject finds, in document order.
            return this.CreatePageObjects<T>();
        }
    }

    /// <summary>
    /// This class represents a non generic columnviewcolumn page object
    /// </summary>
    public class ColumnViewColumn : ColumnViewColumn<ColumnViewRow>
    {
        /// <summary>
        /// Columnview column selector
        /// </summary>
        public new static string Selector => ColumnViewColumn<ColumnViewRow>.Selector;
        /// <summary>
        /// Constructor for the non generic columnviewcolumn page object
        /// </summary>
        /// <param name="context">The <see cref="PageContext"/> instance.</param>
        public ColumnViewColumn(PageContext context) : base(context) { }
    }
}
