using System;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// This class represents a DataGridRow, it contains the utils methods to interact with it
    /// </summary>
    public class DataGridRow
    {
        public IWebElement element;

        /// <summary>
        /// Gets if the row is selected or not
        /// </summary>
        public bool IsSelected
        {
            // Substring match on the class attribute, so any class name that contains this text
            // also counts as selected.
            get { return element.GetAttribute("class").Contains("k-state-selected"); }
        }

        public DataGridRow(IWebElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Gets the column with a specific index
        /// </summary>
        /// <param name="index">Column index</param>
        /// <returns>IWebElement that represents the column</returns>
        public IWebElement GetColumn(int index)
        {
            // XPath positions start at 1, so index 1 is the first cell; only direct td children of
            // the row match.
            return element.FindElement(By.XPath(string.Format("td[{0}]", index)));
        }
    }

}
