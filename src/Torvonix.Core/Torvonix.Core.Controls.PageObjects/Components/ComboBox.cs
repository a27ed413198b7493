/*
 * Drives a combo box widget through aria attributes on its input, which report open, busy and
 * collapsed states. Its item list is looked up across the whole page by the widget's data-id.
 * Opening, selecting and typing loop through WaitFor callbacks that act and then report whether
 * the wanted state has been reached. The Select methods pick an item from the opened list by
 * locator, while Set and the Value setter type text and confirm a suggestion with the keyboard.
 */
namespace Torvonix.Core.Controls.PageObjects.Components
{
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ComboBox : BasePageObject, IInput<string>
    {
        protected string id = null;
        public virtual string Id
        {
            get
            {
                // The data-id is read once and cached in the protected field, and later calls
                // reuse it.
                if (id == null)
                    id = RootElement.GetAttribute("data-id");
                return id;
            }
        }

        public static string Selector => "torvonix-core-controls-combobox";

        public IWebElement Input
        {
            get
            {
                return WaitFor(By.CssSelector("input"));
            }
        }

        public string SelectedValue
        {
            get
            {
                return Input.GetAttribute("value");
            }
        }

        public IWebElement DropDownArrow
        {
            get
            {
                return WaitFor(By.CssSelector(".k-select"));
            }
        }

        public IEnumerable<string> Items
        {
            get
            {
                // Searched through Driver rather than below RootElement, matching the list by the
                // cached Id.
                return (from element in Driver.FindElements(By.XPath($"//div/div/ul[@data-id='{Id}']/li"))
                        select element.GetAttribute("textContent")).ToList();
            }
        }

        public IEnumerable<string> ItemsDisabled
        {
            get
            {
                return (from element in Driver.FindElements(By.XPath($"//div/div/ul[@data-id='{Id}']/li/span[contains(@class, 'combo-box-list-item k-state-disable')]"))
                        select element.GetAttribute("textContent")).ToList();
            }
        }

        public string Value
        {
            get
            {
                return SelectedValue;
            }

            set
            {
                Set(value);
            }
        }

        public ComboBox(PageContext context) : base(context)
        {
            // Construction waits until the input exists and reports aria-busy as "false".
            this.WaitFor<bool>(__ => this.Input != null && Input.GetAttribute("aria-busy") == "false");
        }

        public IWebElement Open()
        {
            // Each pass returns true once the input is expanded. Otherwise it clicks the arrow,
            // pauses, waits for loading to end and returns false, so expansion is checked again.
            this.WaitFor<bool>(__ =>
            {
                if (Input.GetAttribute("aria-expanded") == "true")
                    return true;
                Click(DropDownArrow);
                System.Threading.Thread.Sleep(250);
                this.WaitFor<bool>(___ => Input.GetAttribute("aria-busy") != "true");
                return false;
            });

            By dropdownLocator = By.XPath($"//div/div/ul[@data-id='{Id}']");
            var dropdown = WaitFor(dropdownLocator);
            // The list element is found first, then waited on until it is no longer aria-hidden,
            // so callers get a visible list.
            this.WaitFor<bool>(_ => dropdown.GetAttribute("aria-hidden") != "true");
            return dropdown;
        }

        public void Close()
        {
            if (Input.GetAttribute("aria-expanded") == "true")
            {
                this.WaitFor<bool>(driver =>
                    {
                        Click(DropDownArrow);
                        return Input.GetAttribute("aria-expanded") == "false";
                    });
            }
        }

        public virtual void Select(int index = 0)
        {
            // The index matches the item's data-offset-index, and the selected text is not checked
            // afterwards.
            Select(By.XPath($"li[@data-offset-index='{index}']"), waitForChange: false);
        }

        public virtual void Select(string name)
        {
            Select(By.XPath($"li[.//text()={EscapeXPathText(name)}]"));
        }

        public void Select(By by, bool waitForChange = true)
        {
            var dropdown = Open();
            var itemToSelect = WaitForClickable(by, dropdown);
            string itemText = itemToSelect.Text;
            // If the item's text already equals the input value, the click is skipped and the list
            // is just closed.
            if (SelectedValue == itemText)
            {
                Close();
                return;
            }
            Click(WaitForClickable(itemToSelect));
            // Either way, the wait ends once the clicked item is hidden. With waitForChange it
            // also needs the input to show the item's text.
            if (waitForChange)
                WaitFor<bool>(_ => !itemToSelect.Displayed && SelectedValue == itemText);
            else
                WaitFor<bool>(_ => !itemToSelect.Displayed);
        }

        public void SelectByHiddenValue(int value, bool waitForChange = true)
        {
            Select(By.CssSelector($"[data-index='{value}']"), waitForChange: waitForChange);
        }

        public void Set(string value)
        {
            WaitForClickable(Input);
            // Counts failed attempts. Each retry presses ArrowDown that many times before Enter,
            // so attempts confirm with 0, then 1, then 2 down-arrow presses, walking further down
            // the suggestions.
            int searchCount = 0;
            WaitFor<bool>(__ =>
            {
                if (SelectedValue == value)
                    return true;
                ClearSelection();
                Input.SendKeys(value);
                try
                {
                    // If the list does not open within five seconds, the attempt fails without
                    // raising searchCount.
                    WaitFor<bool>((driver) => Input.GetAttribute("aria-expanded") == "true", new TimeSpan(0, 0, 5));
                }
                catch { return false; }

                for (int i = 0; i < searchCount; i++)
                    Input.SendKeys(Keys.ArrowDown);
                Input.SendKeys(Keys.Enter);
                try
                {
                    WaitFor<bool>((driver) => Input.GetAttribute("aria-expanded") == "false", new TimeSpan(0, 0, 5));
                }
                catch { return false; }
                // A mismatch after Enter raises searchCount and returns false, which triggers
                // another attempt.
                if (value == SelectedValue)
                    return true;
                searchCount++;
                return false;
            });
            System.Threading.Thread.Sleep(250);
        }

        public void ClearSelection()
        {
            this.WaitFor<bool>(__ => { Input.Clear(); return true; });
        }
    }
}
