/*
 * Drives a list of li items. Each read wraps the current li elements in new SelectListItem
 * objects. Each select method clicks an item, then polls and re-fetches it until its State differs
 * from what it was before the click. Items are found by position or by their data-custom
 * attribute.
 */
using Torvonix.Core.Constants;
using OpenQA.Selenium;
using System;
using System.Collections.Generic;
using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class SelectList : BasePageObject
	{
        public static string Selector => "torvonix-core-controls-selectlist";

        /// <summary>
        /// Returns a new list on each read, and an empty list when there are no li elements.
        /// </summary>
        public List<SelectListItem> Items
        {
            get
            {
                List<SelectListItem> items = new List<SelectListItem>();
                foreach (IWebElement li in RootElement.FindElements(By.XPath(".//li")))
                {
                    items.Add(new SelectListItem(Driver, li));
                }
                return items;
            }
        }
        
        /// <summary>
        /// Scans every li and keeps the last one whose State is SELECTED, returning null if none
        /// is.
        /// </summary>
        public SelectListItem SelectedItem
        {
            get
            {
                SelectListItem item;
                SelectListItem selectedItem = null;
                foreach (IWebElement li in RootElement.FindElements(By.XPath(".//li"))){
                    item = new SelectListItem(Driver, li);
                    if (item.State == StateType.SELECTED)
                        selectedItem = item;
                }
                return selectedItem;
            }
        }

        public SelectList(PageContext context) : base(context)
        {
		}

        public bool SelectByIndex(int index)
        {
            // The item lookup sits outside the try, so a failure to locate it propagates instead
            // of returning false.
            SelectListItem item = GetItem(index);
			if (item.State != StateType.SELECTED)
            {
                // The state before the click is captured, so the wait ends on any change of state,
                // not only on reaching SELECTED.
                StateType state = item.State;
                try
                {
                    item.Click();

                    // Each poll re-fetches the item so it reads the current DOM and not the
                    // wrapper made before the click. Only a timeout returns false; other
                    // exceptions propagate.
                    WaitFor(_ =>
                    {
                        item = GetItem(index);
                        return item.State != state;
                    });
                } catch (WebDriverTimeoutException)
                {
                    return false;
                }
            }
            // Also reached at once when the item was already selected.
            return true;
        }

		public bool SelectByName(string name)
        {
            // Unlike SelectByIndex, this waits for loading to stop first and catches every
            // exception, so a missing name, a failed click and a timeout all return false.
            WaitForLoadingStop();

			try
			{
                SelectListItem item = GetItem(name);
				if (item.State != StateType.SELECTED)
				{
                    StateType state = item.State;

                    item.Click();

                    WaitFor(_ =>
                    {
                        item = GetItem(name);
                        return item.State != state;
                    });
                }
				return true;
			}
			catch(Exception)
			{
				return false;
			}
        }

        public SelectListItem GetItem(int index)
        {
            return CreatePageObject<SelectListItem>(default(WaitMode), index);
        }

        public SelectListItem GetItem(string name)
        {
            // Waits for an li whose data-custom equals name exactly. The name is placed into the
            // XPath text as given.
            IWebElement item = WaitFor(By.XPath($".//li[@data-custom='{name}']"), RootElement);
            return new SelectListItem(Driver, item);
        }

        /// <summary>
        /// Checks without waiting, so an option that has not yet rendered gives false.
        /// </summary>
        public bool isOptionAvailable(string option)
        {
            return RootElement.FindElements(By.XPath($".//li[@data-custom='{option}']")).Count > 0;
        }
    }
}
