namespace Torvonix.Core.PageObjects
{
    using System.Collections.Generic;
    using OpenQA.Selenium;

    /// <summary>
    /// Tells a page object where its root element is: the locator, searched under a parent
    /// element (or the whole page), taking the match at an index.
    /// </summary>
    public class PageContext
    {
        /// <summary>
        /// The driver of the browser.
        /// </summary>
        public IWebDriver Driver { get; }

        /// <summary>
        /// The locator of the root element.
        /// </summary>
        public By Locator { get; }

        /// <summary>
        /// The element or driver the locator is searched under; <c>null</c> for the driver.
        /// </summary>
        public ISearchContext Parent { get; }

        /// <summary>
        /// Which of the matching elements is the root element.
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// How the page object waits for its root element.
        /// </summary>
        public WaitMode WaitMode { get; }

        /// <summary>
        /// The page objects that the page object holds.
        /// </summary>
        public IEnumerable<BasePageObject> Content { get; }

        /// <summary>
        /// Creates the context of a page object.
        /// </summary>
        public PageContext(IWebDriver driver, By locator, ISearchContext parent = null, int index = 0, WaitMode waitMode = default, IEnumerable<BasePageObject> content = null)
        {
            Driver = driver;
            Locator = locator;
            Parent = parent;
            Index = index;
            WaitMode = waitMode;
            Content = content;
        }
    }

    /// <summary>
    /// The context of a page object that holds page objects of type <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">The type of the content.</typeparam>
    public class PageContext<T> : PageContext where T : BasePageObject
    {
        /// <summary>
        /// Creates the context of a page object.
        /// </summary>
        public PageContext(IWebDriver driver, By locator, ISearchContext parent = null, int index = 0, WaitMode waitMode = default, IEnumerable<T> content = null)
            : base(driver, locator, parent, index, waitMode, content)
        {
        }
    }
}
