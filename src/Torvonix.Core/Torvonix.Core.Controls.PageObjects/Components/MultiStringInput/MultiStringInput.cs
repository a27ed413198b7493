using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System.Collections.ObjectModel;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// MultiLingual Input Page Object
    /// </summary>
    public class MultiStringInput : BasePageObject, IInput<string[]>
    {
        /// <summary>
        /// Return Page Object Selector
        /// </summary>
        public static string Selector
        {
            get
            {
                return "torvonix-core-controls-multiStringInput";
            }
        }
        /// <summary>
        /// Gets and sets the selected value
        /// </summary>
        public string[] Value
        {
            get
            {
                // Each value is an li.single chip in DOM order. An empty list gives an empty
                // array, never null.
                ReadOnlyCollection<IWebElement> selectedItems = RootElement.FindElements(By.CssSelector("ul.multi_inputs li.single"));
                if (selectedItems.Count == 0)
                {
                    return new string[0];
                }
                string[] selectedItemsValue = new string[selectedItems.Count];
                for (int i = 0; i < selectedItems.Count; i++)
                {
                    selectedItemsValue[i] = selectedItems[i].Text;
                }
                return selectedItemsValue;
            }
            set
            {
                // The chips are counted before editing, so exactly one Backspace is sent per
                // existing value.
                ReadOnlyCollection<IWebElement> existingItems = RootElement.FindElements(By.CssSelector("ul.multi_inputs li.single"));
                IWebElement input = RootElement.FindElement(By.CssSelector("div.input_box ul li.input-li div"));

                // Removes selected values
                if (existingItems.Count > 0)
                {
                    foreach (IWebElement item in existingItems)
                    {
                        input.SendKeys(Keys.Backspace);
                    }
                }

                // The input is clicked after the Backspaces and before the new values are typed.
                this.Click(input);

                // select new values
                foreach (string newVal in value)
                {
                    // Each string is typed and committed with Enter. An empty array only clears. A
                    // null array throws at the foreach.
                    input.SendKeys(newVal);
                    input.SendKeys(Keys.Enter);
                }
            }
        }

        /// <summary>
        /// Creates the MultiLingual Input Page Object
        /// </summary>
        /// <param name="context">Page Context</param>
        public MultiStringInput(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Removes selected value by index
        /// </summary>
        public void RemoveItemAtIndex(int index)
        {
            ReadOnlyCollection<IWebElement> existingItems = RootElement.FindElements(By.CssSelector("ul.multi_inputs li.single"));

            // Zero-based DOM index. An out-of-range value throws ArgumentOutOfRangeException.
            existingItems[index].FindElement(By.CssSelector("a.delete_single")).Click();
        }

        /// <summary>
        /// Checks input is valid or not
        /// </summary>
        /// <param name="index">item number to check if is valid</param>
        public bool isElementValid(int index = -1)
        {
            ReadOnlyCollection<IWebElement> existingItems = RootElement.FindElements(By.CssSelector("ul.multi_inputs li.single"));
            //if index not specified than check if any item in list has input in error state
            if (index == -1)
            {
                // An index of -1 checks all chips. With no chips the result is true.
                for (int i = 0; i < existingItems.Count; i++)
                {
                    // Substring match on the class attribute, so any class containing
                    // "input-error" is treated as invalid.
                    if (existingItems[i].GetAttribute("class").Contains("input-error"))
                        return false;
                }
                return true;
            }
            return !existingItems[index].GetAttribute("class").Contains("input-error");
        }

    }
}
