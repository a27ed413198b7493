/*
 * Page object for a vertical list of items that ends in a "load more" entry. It selects items by
 * position or by data-tag, and loads further items by waiting until the container's is-loading
 * attribute reads "false".
 */
using OpenQA.Selenium;
using System.Linq;
using System.Threading;
using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class VerticalStepList : BasePageObject
	{
        public static string Selector => "torvonix-core-controls-verticalStepList";

        public bool HasMoreItemsToLoad => ElementExistsInDom(By.CssSelector("div.list-item.load-more"));

        public VerticalStepList(PageContext context) : base(context) { }

        public void SelectItem(int index)
        {
            var items = RootElement.FindElements(By.CssSelector("div.list-item")).ToList();
            // An index out of range is ignored. This list includes the load-more entry, unlike
            // GetItemCount.
            if(index >= 0 && index < items.Count)
                WaitForClickable(items[index]).Click();
        }

        public void SelectItem(string text)
        {
			IWebElement item = WaitFor(By.CssSelector("div.list-item[data-tag='" + text + "']"));
            if (item != null)
            {
                WaitForClickable(item).Click();
            }
		}

        public void LoadMoreItems()
        {
            IWebElement item = WaitFor(By.CssSelector("div.list-item.load-more"));
            if (item != null)
            {
                IWebElement mainContainer = WaitFor(By.CssSelector("div.torvonix-core-controls-verticalStepList-main-container"));
                // The pointer is moved to the main container before the load-more entry is
                // clicked.
                MoveTo(mainContainer, 0, 0);
                Click(item);
				Thread.Sleep(100);
				// The wait ends only when is-loading is exactly "false", so an absent attribute
				// keeps it polling until timeout.
				WaitFor(_ =>
				{
					return mainContainer.GetAttribute("is-loading") == "false";
				});
            }
        }

        public int GetItemCount()
        {
            // Excludes the load-more entry, so the count can be one less than the range of indexes
            // SelectItem accepts.
            return RootElement.FindElements(By.CssSelector("div.list-item:not(.load-more)")).ToList().Count;
        }
    }
}
