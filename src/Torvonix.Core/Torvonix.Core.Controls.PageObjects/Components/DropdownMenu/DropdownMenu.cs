using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Dropdown component
    /// </summary>
    public class DropdownMenu : BasePageObject
    {
        /// <summary>
        /// Gets the selector.
        /// </summary>
        public static string Selector => "torvonix-core-controls-dropdownMenu";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context"></param>
        public DropdownMenu(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Gets the number of DropDown items.
        /// </summary>
        public int NumberOfItems
        {
            get
            {
                return GetDropdownMenuItems().Count;
            }
        }

        /// <summary>
        /// Gets the number of active DropDown items.
        /// </summary>
        public int NumberOfActiveItems
        {
            get
            {
                // Active means the class attribute does not contain "disabled" as a substring.
                return GetDropdownMenuItems().Where(elem => !elem.GetAttribute("class").Contains("disabled")).Count();
            }
        }

        /// <summary>
        /// Gets the number of inactive DropDown items.
        /// </summary>
        public int NumberOfInactiveItems
        {
            get
            {
                return GetDropdownMenuItems().Where(elem => elem.GetAttribute("class").Contains("disabled")).Count();
            }
        }

        /// <summary>
        /// Gets all dropdown menu items.
        /// </summary>
        /// <returns>All the dropdown menu items (k-item).</returns>
        private IReadOnlyCollection<IWebElement> GetDropdownMenuItems()
        {
            // Excludes the anchor, separators, group names, the inactive-actions toggle and the
            // empty-list label, so the counts cover only real entries.
            return RootElement.FindElements(By.CssSelector(".k-item:not(.anchor-btn):not(.item-group-separator):not(.item-group-name):not(.toggle-inactive-actions):not(.no-active-items-label)"));
        }

        /// <summary>
        /// Gets all dropdown menus.
        /// </summary>
        /// <returns>All the dropdown menus.</returns>
        private IReadOnlyCollection<IWebElement> GetDropdownMenus()
        {
            return RootElement.FindElements(By.CssSelector(".k-menu-group"));
        }

        /// <summary>
        /// Indicates if the context menu is open.
        /// </summary>
        public bool IsOpen
        {
            // FindElement throws when no .k-menu-group exists, so this throws rather than
            // returning false.
            get
            {
                //there is a provider that is defaulted to non-visible if the menu is closed
                return RootElement.FindElement(By.CssSelector(".k-menu-group")).Displayed;
            }
        }

        /// <summary>
        /// Open the context menu (just for HubModuleActionBarItems)
        /// </summary>
        public void OpenMenu()
        {
            // The anchor toggles the menu, so it is clicked only when the menu is closed. A
            // missing anchor throws NoSuchElementException.
            if (!IsOpen)
            {
                //Open the context menu if closed, otherwise do nothing
                var selector = By.CssSelector("div.anchor-container");
                if (ElementExistsInDom(selector))
                {
                    Click(selector);
                    //Need some time for the context menu to show up
                    Thread.Sleep(200);
                }
                else
                {
                    throw new NoSuchElementException();
                }
            }
        }

        /// <summary>
        /// Close the context menu.
        /// </summary>
        public void CloseMenu()
        {
            // Clicks only while open, for the same toggle reason. Unlike OpenMenu, no pause
            // follows the click.
            if (IsOpen)
            {
                var selector = By.CssSelector("div.anchor-container");
                if (ElementExistsInDom(selector))
                {
                    Click(selector);
                }
                else
                {
                    throw new NoSuchElementException();
                }
            }
        }

        /// <summary>
        /// Clicks an item of the menu using the item text.
        /// </summary>
        /// <param name="name">The non-truncated name of the menu item.</param>
        public void ClickByItemName(string name)
        {
            // Exact text match. First throws InvalidOperationException when no item matches, for
            // example when the visible text is truncated.
            GetDropdownMenuItems().First(elem => elem.Text.Equals(name)).Click();
            //Need some time for the context menu to refresh
            Thread.Sleep(200);
        }

        /// <summary>
        /// Clicks an item of the menu using the item class.
        /// </summary>
        /// <param name="className">The class name of the item to click.</param>
        public void ClickByClassName(string className)
        {
            // Substring match on the class attribute. The first matching item is clicked, and no
            // match throws InvalidOperationException.
            GetDropdownMenuItems().First(elem => elem.GetAttribute("class").Contains(className)).Click();
            //Need some time for the context menu to refresh
            Thread.Sleep(200);
        }
    }
}
