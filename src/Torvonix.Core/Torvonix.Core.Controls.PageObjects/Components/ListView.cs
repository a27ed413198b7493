namespace Torvonix.Core.Controls.PageObjects.Components
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;

    /// <summary>
    /// This class represents the implementation of Zeus List View control.
    /// </summary>
    public class ListView : BasePageObject
    {
        /// <summary>
        /// Gets the selector for usage with `CreatePageObject`.
        /// </summary>
        public static string Selector => "torvonix-core-controls-list-view";

        /// <summary>
        /// Gets the number of items in the list.
        /// </summary>
        public int NumberOfItems => this.RootElement.FindElements(By.CssSelector("li[class*='torvonix-core-controls-list-view-list-item']")).Count;

        /// <summary>
        /// Gets a list of the items that are selected.
        /// </summary>
        public List<IWebElement> SelectedItems => this.getItemsContent("selected", true);

        /// <summary>
        /// Gets a list of the items that are not selected.
        /// </summary>
        public List<IWebElement> NotSelectedItems => this.getItemsContent("selected", false);

        /// <summary>
        /// This method retrieves the items on the list that contain a certain class.
        /// </summary>
        /// <param name="className">The class name.</param>
        /// <param name="includeClass">If `true` the method returns the items that contain the <paramref name="className"/>, otherwise returns the items that don't contain it.</param>
        /// <returns>The list of items</returns>
        private List<IWebElement> getItemsContent(string className, bool includeClass)
        {
            List<IWebElement> items = this.getItemsWithWithoutClass(className, includeClass);
            List<IWebElement> itemsContent = new List<IWebElement>();
            if (items != null)
            {
                foreach (IWebElement item in items)
                {
                    // Returns the inner content element of each item, not the li itself. An item
                    // without one throws NoSuchElementException.
                    itemsContent.Add(item.FindElement(By.ClassName("torvonix-core-controls-list-view-list-item-content")));
                }
            }

            return itemsContent;
        }

        /// <summary>
        /// Gets all items in the list.
        /// </summary>
        /// <returns>A list of items.</returns>
        public List<IWebElement> GetItems()
        {
            return this.RootElement.FindElements(By.CssSelector("li.torvonix-core-controls-list-view-list-item")).ToList<IWebElement>();
        }

        /// <summary>
        /// Gets items from a list that contain a certain class.
        /// </summary>
        /// <param name="className">The class name.</param>
        /// <param name="includeClass">If `true` the method returns the items that contain the <paramref name="className"/>, otherwise returns the items that don't contain it.</param>
        /// <returns>A list of items.</returns>
        private List<IWebElement> getItemsWithWithoutClass(string className, bool includeClass)
        {
            // This is a substring test on the whole class attribute. Searching for "selected"
            // therefore also matches a class such as "unselected".
            return this.GetItems().Where(item => includeClass ? item.GetAttribute("class").Contains(className) : !item.GetAttribute("class").Contains(className)).ToList<IWebElement>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListView"/> class.
        /// </summary>
        /// <param name="context">The <see cref="PageContext"/> instance.</param>
        public ListView(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Selects an item on the list.
        /// </summary>
        /// <param name="index">The index of the item that will be selected.</param>
        public void SelectItem(int index)
        {
            // The index counts every item in the list. An index outside the list makes ElementAt
            // throw ArgumentOutOfRangeException.
            IWebElement item = this.RootElement.FindElements(By.CssSelector("li.torvonix-core-controls-list-view-list-item")).ToList().ElementAt(index);
            if (item != null)
            {
                this.Click(item);
            }
        }

        /// <summary>
        /// Unselects an item on the list.
        /// </summary>
        /// <param name="index">The index of the item that will be unselected.</param>
        public void UnselectItem(int index)
        {
            // The index counts only selected items. With items 2 and 5 selected, UnselectItem(1)
            // clicks item 5.
            IWebElement item = this.RootElement.FindElements(By.CssSelector("li.torvonix-core-controls-list-view-list-item.selected")).ToList().ElementAt(index);
            if (item != null)
            {
                this.Click(item);
            }
        }

        /// <summary>
        /// Activates or deactivates the select all option.
        /// </summary>
        /// <param name="value">Boolean value used to activate or deactivate the select all option.</param>
        public void SelectAll(bool value)
        {
            // The select-all checkbox is told apart from item checkboxes by data-role='selectAll'.
            this.CreatePageObject<CheckBox>($"{CheckBox.Selector}[data-role='selectAll']", null, null).Value = value;
        }

        /// <summary>
        /// Returns true if the select all option is checked.
        /// </summary>
        /// <returns>Returns true if the select all option is checked, otherwise false.</returns>
        public bool GetSelectAllValue()
        {
            return this.CreatePageObject<CheckBox>($"{CheckBox.Selector}[data-role='selectAll']", null, null).Value;
        }

        /// <summary>
        /// Gets the title of the item that is at the index given.
        /// </summary>
        /// <param name="index">The index of the item that will be used to search its title.</param>
        /// <returns>The title of the item.</returns>
        public string GetTitleByIndexFromSelectedItems(int index)
        {
            // SelectedItems is rebuilt on every call, so the index refers to the selection as it
            // is at that moment.
            return this.SelectedItems[index].FindElement(By.CssSelector(".entity-title")).Text;
        }

        /// <summary>
        /// Gets the subtitle of the item that is at the index given.
        /// </summary>
        /// <param name="index">The index of the item that will be used to search its subtitle.</param>
        /// <returns>The title of the item.</returns>
        public string GetSubtitleByIndexFromSelectedItems(int index)
        {
            // An index at or beyond the selected count throws ArgumentOutOfRangeException.
            return this.SelectedItems[index].FindElement(By.CssSelector(".entity-subtitle")).Text;
        }

        /// <summary>
        /// Resets the list search.
        /// </summary>
        public void ResetSearch()
        {
            // Exact class-attribute match. Any change in the class list or its order stops the
            // button being found.
            IWebElement resetButton = this.RootElement.FindElement(By.CssSelector("div[class='search-icon icon-core-st-sm-close clickable']"));
            if (resetButton != null)
            {
                resetButton.Click();
            }
        }
    }
}
