using OpenQA.Selenium;
using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Page splitter pane
    /// </summary>
    public class PageSplitterPane : BasePageObject
    {
        /// <summary>
        /// Widget selector
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-pageSplitter-pane"; }
        }

        /// <summary>
        /// Side
        /// </summary>
        public string Side
        {
            get { return RootElement.GetAttribute("side"); }
        }

        /// <summary>
        /// Body of the panel when collapsed
        /// </summary>
        public IWebElement CollapsedBody
        {
            // FindElement does not wait and throws NoSuchElementException when the element is
            // absent.
            get { return RootElement.FindElement(By.CssSelector(".pane-collapsed")); }
        }

        /// <summary>
        /// Body of the panel
        /// </summary>
        public IWebElement ContentBody
        {
            get { return RootElement.FindElement(By.CssSelector(".pane-body")); }
        }

        /// <summary>
        /// Panel is collapsed
        /// </summary>
        public bool IsCollapsed
        {
            // bool.Parse accepts only "true" or "false", in any letter case; it throws if the
            // attribute is missing or holds another value.
            get { return bool.Parse(RootElement.GetAttribute("collapsed")); }
        }

        /// <summary>
        /// Width of the panel
        /// </summary>
        public int Width
        {
            // Rendered width in pixels, read live on each access.
            get { return RootElement.Size.Width; }
        }

        public PageSplitterPane(PageContext context) : base(context) { }

        /// <summary>
        /// Wraps an element that has already been found, instead of resolving it from a context.
        /// </summary>
        public PageSplitterPane(IWebDriver driver, IWebElement rootElement) : base(driver, rootElement) { }

        /// <summary>
        /// Click the arrow to expand the pane
        /// </summary>
        /// <returns>Clicked element</returns>
        public IWebElement ClickExpandButton()
        {
            // The button is looked up without waiting, so it must already be in the DOM.
            return base.Click(RootElement.FindElement(By.CssSelector(".icon-expand")));
        }

        /// <summary>
        /// Click the collapse button
        /// </summary>
        /// <returns>Clicked element</returns>
        public IWebElement ClickCollapseButton()
        {
            return base.Click(RootElement.FindElement(By.CssSelector(".icon-collapse")));
        }

        /// <summary>
        /// Gets the content that is in the pane
        /// </summary>
        /// <typeparam name="T">Type of page object to return</typeparam>
        /// <returns>Page object</returns>
        public T GetContent<T>() where T : BasePageObject
        {
            // The returned page object is rooted at the pane body, not at the pane itself.
            return CreatePageObject<T>(ContentBody);
        }
    }
}
