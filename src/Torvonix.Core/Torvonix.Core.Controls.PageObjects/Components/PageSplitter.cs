using System.Collections.Generic;
using System.Linq;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Support.UI;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Page splitter
    /// </summary>
    public class PageSplitter : BasePageObject
    {
        /// <summary>
        /// Widget selector
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-pageSplitter"; }
        }

        /// <summary>
        /// Available panes
        /// </summary>
        public IEnumerable<PageSplitterPane> Panes
        {
            // Lazy. Each enumeration re-queries the DOM and creates new PageSplitterPane objects.
            get { return panesElement.Select(element => new PageSplitterPane(Driver, element)); }
        }

        /// <summary>
        /// Element containing the pane panels
        /// </summary>
        private IEnumerable<IWebElement> panesElement
        {
            get { return RootElement.FindElements(By.CssSelector(PageSplitterPane.Selector)); }
        }

        public PageSplitter(PageContext context) : base(context)
        {
            // Construction blocks until .k-splitter exists under the root. WebDriverWait throws
            // WebDriverTimeoutException if that does not happen within DefaultTimeout.
            new WebDriverWait(Driver, DefaultTimeout).Until(_ => IsReady());
        }

        /// <summary>
        /// Check if the splitter widget is ready
        /// </summary>
        /// <returns>If ready</returns>
        public bool IsReady()
        {
            return ElementExistsInDom(RootElement, By.CssSelector(".k-splitter"));
        }

        /// <summary>
        /// Gets the requested pane
        /// </summary>
        /// <param name="side">left or right</param>
        /// <returns>Page splitter pane</returns>
        public PageSplitterPane GetPane(string side)
        {
            // The side string is compared exactly. Returns null when no pane matches.
            return Panes.FirstOrDefault(pane => pane.Side == side);
        }

        /// <summary>
        /// Gets a specific split bar
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Split bar element</returns>
        public IWebElement GetSplitBar(int index = 0)
        {
            // ElementAt throws ArgumentOutOfRangeException when index is negative or not less than
            // the number of split bars.
            return RootElement.FindElements(By.CssSelector(".k-splitbar")).ElementAt(index);
        }

        /// <summary>
        /// Move a specfic split bar an offset in the x and y axes
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="offsetX">Offset in the X axis</param>
        /// <param name="offsetY">Offset in the Y axis</param>
        public void MoveSplitBar(int index, int offsetX, int offsetY)
        {
            var actions = new Actions(Driver);
            actions.ClickAndHold(GetSplitBar(index))
                   .MoveByOffset(offsetX, offsetY).Release().Build().Perform();
            // Moves the pointer 30 px off the released bar, which lets the hover class cleared by
            // the waits below go away.
            new Actions(Driver).MoveByOffset(-30, 0).Build().Perform();
            // Each wait runs only when its element is present, so WaitForDisappear is never called
            // for something already gone.
            if (ElementExistsInDom(By.CssSelector(".k-ghost-splitbar")))
            {
                WaitForDisappear(By.CssSelector(".k-ghost-splitbar"));
            }
            if (ElementExistsInDom(By.CssSelector(".k-splitbar.k-splitbar-horizontal-hover")))
            {
                WaitForDisappear(By.CssSelector(".k-splitbar.k-splitbar-horizontal-hover"));
            }
            // Adds a fixed 250 ms to every MoveSplitBar call.
            System.Threading.Thread.Sleep(250);
        }
    }
}
