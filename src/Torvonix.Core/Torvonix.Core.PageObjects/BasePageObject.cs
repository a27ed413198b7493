namespace Torvonix.Core.PageObjects
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using OpenQA.Selenium;
    using OpenQA.Selenium.Interactions;
    using OpenQA.Selenium.Support.UI;

    /// <summary>
    /// The base of every page object: finds its root element and offers the waits, clicks and
    /// factories that the page objects share.
    /// </summary>
    public abstract class BasePageObject
    {
        private IWebElement rootElement;

        /// <summary>
        /// The driver of the browser.
        /// </summary>
        public IWebDriver Driver { get; }

        /// <summary>
        /// The root element of the page object. With <see cref="WaitMode.NoWait"/> it is looked for when first used.
        /// </summary>
        public IWebElement RootElement => rootElement ?? (rootElement = FindRootElement());

        /// <summary>
        /// The context the page object was created with.
        /// </summary>
        protected PageContext PageContext { get; }

        /// <summary>
        /// How long the waits last when no timeout is given.
        /// </summary>
        protected TimeSpan DefaultTimeout { get; } = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Creates a page object whose root element is found from the context.
        /// </summary>
        /// <param name="context">Where the root element is.</param>
        protected BasePageObject(PageContext context)
        {
            PageContext = context;
            Driver = context.Driver;

            switch (context.WaitMode)
            {
                case WaitMode.TimingOut:
                    rootElement = WaitFor(_ => FindRootElement());
                    break;
                case WaitMode.Immediate:
                    rootElement = FindRootElement();
                    break;
            }
        }

        /// <summary>
        /// Creates a page object on a root element found already.
        /// </summary>
        /// <param name="driver">The driver of the browser.</param>
        /// <param name="rootElement">The root element.</param>
        protected BasePageObject(IWebDriver driver, IWebElement rootElement)
        {
            Driver = driver;
            this.rootElement = rootElement;
        }

        private IWebElement FindRootElement()
        {
            ReadOnlyCollection<IWebElement> elements = (PageContext.Parent ?? Driver).FindElements(PageContext.Locator);
            if (elements.Count <= PageContext.Index)
            {
                throw new NoSuchElementException($"No element {PageContext.Index} found for {PageContext.Locator}");
            }

            return elements[PageContext.Index];
        }

        #region Clicks

        /// <summary>
        /// Clicks the root element.
        /// </summary>
        public void Click()
        {
            Click(RootElement);
        }

        /// <summary>
        /// Clicks an element: the one given, else the one the css selector finds in the page, else the root element.
        /// </summary>
        /// <param name="element">The element to click.</param>
        /// <param name="waitForClickable">Whether to wait for the element to be clickable first.</param>
        /// <param name="cssSelector">Selector of the element in the page, used when no element is given.</param>
        /// <returns>The element clicked.</returns>
        protected IWebElement Click(IWebElement element, bool waitForClickable = true, string cssSelector = null)
        {
            if (element == null)
            {
                element = string.IsNullOrEmpty(cssSelector) ? RootElement : WaitFor(By.CssSelector(cssSelector), Driver);
            }

            if (waitForClickable)
            {
                element = WaitForClickable(element);
            }

            element.Click();
            return element;
        }

        /// <summary>
        /// Waits for an element under the root element to be clickable, then clicks it.
        /// </summary>
        protected IWebElement Click(By locator)
        {
            return Click(locator, RootElement);
        }

        /// <summary>
        /// Waits for an element under the parent to be clickable, then clicks it.
        /// </summary>
        protected IWebElement Click(By locator, ISearchContext parent)
        {
            return Click(WaitForClickable(locator, parent), false);
        }

        /// <summary>
        /// Moves the mouse to an offset from the top left corner of the element.
        /// </summary>
        protected void MoveTo(IWebElement element, int offsetX, int offsetY)
        {
            new Actions(Driver).MoveToElement(element, offsetX, offsetY).Perform();
        }

        #endregion

        #region Waits

        /// <summary>
        /// Waits for an element under the root element.
        /// </summary>
        public IWebElement WaitFor(By locator)
        {
            return WaitFor(locator, RootElement);
        }

        /// <summary>
        /// Waits for an element under the parent.
        /// </summary>
        public IWebElement WaitFor(By locator, ISearchContext parent)
        {
            return WaitFor(_ => parent.FindElement(locator));
        }

        /// <summary>
        /// Waits for an element under the root element, up to the timeout.
        /// </summary>
        protected IWebElement WaitFor(By locator, TimeSpan timeout)
        {
            return WaitFor(_ => RootElement.FindElement(locator), timeout);
        }

        /// <summary>
        /// Waits until the condition gives a value that is neither null nor false.
        /// </summary>
        protected TResult WaitFor<TResult>(Func<IWebDriver, TResult> condition)
        {
            return WaitFor(condition, DefaultTimeout);
        }

        /// <summary>
        /// Waits up to the timeout until the condition gives a value that is neither null nor false.
        /// </summary>
        protected TResult WaitFor<TResult>(Func<IWebDriver, TResult> condition, TimeSpan timeout)
        {
            var wait = new WebDriverWait(Driver, timeout);
            wait.IgnoreExceptionTypes(typeof(NoSuchElementException), typeof(StaleElementReferenceException));
            return wait.Until(condition);
        }

        /// <summary>
        /// Waits for an element under the root element to be displayed and enabled.
        /// </summary>
        protected IWebElement WaitForClickable(By locator)
        {
            return WaitForClickable(locator, RootElement);
        }

        /// <summary>
        /// Waits for an element under the parent to be displayed and enabled.
        /// </summary>
        protected IWebElement WaitForClickable(By locator, ISearchContext parent)
        {
            return WaitFor(_ => Clickable(parent.FindElement(locator)));
        }

        /// <summary>
        /// Waits for the element to be displayed and enabled.
        /// </summary>
        protected IWebElement WaitForClickable(IWebElement element)
        {
            return WaitFor(_ => Clickable(element));
        }

        private static IWebElement Clickable(IWebElement element)
        {
            return element.Displayed && element.Enabled ? element : null;
        }

        /// <summary>
        /// Waits for at least one element under the root element, and gives all of them.
        /// </summary>
        protected ReadOnlyCollection<IWebElement> WaitForElements(By locator)
        {
            return WaitFor(_ =>
            {
                ReadOnlyCollection<IWebElement> elements = RootElement.FindElements(locator);
                return elements.Count > 0 ? elements : null;
            });
        }

        /// <summary>
        /// Waits until no element of the page matching the locator is displayed.
        /// </summary>
        protected void WaitForDisappear(By locator)
        {
            WaitFor(_ => !Driver.FindElements(locator).Any(element => element.Displayed));
        }

        /// <summary>
        /// Waits until the page has loaded and shows no loading indicator.
        /// </summary>
        protected void WaitForLoadingStop()
        {
            WaitFor(_ => Equals(((IJavaScriptExecutor)Driver).ExecuteScript("return document.readyState"), "complete"));
            WaitForDisappear(By.CssSelector(".isLoading"));
        }

        /// <summary>
        /// Waits until the browser's address contains the url.
        /// </summary>
        protected void WaitForPageChange(string url)
        {
            WaitFor(_ => Driver.Url.Contains(url));
        }

        #endregion

        #region Queries

        /// <summary>
        /// Whether an element under the root element is in the page now, without waiting.
        /// </summary>
        protected bool ElementExistsInDom(By locator)
        {
            return ElementExistsInDom(RootElement, locator);
        }

        /// <summary>
        /// Whether an element under the parent is in the page now, without waiting.
        /// </summary>
        protected bool ElementExistsInDom(By locator, ISearchContext parent)
        {
            return ElementExistsInDom(parent, locator);
        }

        /// <summary>
        /// Whether an element under the parent is in the page now, without waiting.
        /// </summary>
        protected bool ElementExistsInDom(ISearchContext parent, By locator)
        {
            return parent.FindElements(locator).Count > 0;
        }

        /// <summary>
        /// Gives the text as an XPath string literal, whatever quotes it holds.
        /// </summary>
        protected string EscapeXPathText(string text)
        {
            if (!text.Contains("'"))
            {
                return $"'{text}'";
            }

            if (!text.Contains("\""))
            {
                return $"\"{text}\"";
            }

            return "concat('" + text.Replace("'", "', \"'\", '") + "')";
        }

        #endregion

        #region Page object factories

        /// <summary>
        /// Creates the first page object of type T under the root element, found by T's selector.
        /// </summary>
        protected T CreatePageObject<T>() where T : BasePageObject
        {
            return CreatePageObject<T>(SelectorOf(typeof(T)));
        }

        /// <summary>
        /// Creates the page object of type T at the index under the root element, found by T's selector.
        /// </summary>
        protected T CreatePageObject<T>(int index) where T : BasePageObject
        {
            return CreatePageObject<T>(SelectorOf(typeof(T)), index: index);
        }

        /// <summary>
        /// Creates the page object of type T at the index under the root element, found by T's selector.
        /// </summary>
        protected T CreatePageObject<T>(WaitMode waitMode, int index = 0) where T : BasePageObject
        {
            return CreatePageObject<T>(SelectorOf(typeof(T)), waitMode: waitMode, index: index);
        }

        /// <summary>
        /// Creates the first page object of type T under the parent, found by T's selector.
        /// </summary>
        protected T CreatePageObject<T>(ISearchContext parent) where T : BasePageObject
        {
            return CreatePageObject<T>(SelectorOf(typeof(T)), parent);
        }

        /// <summary>
        /// Creates the first page object of type T under the root element, found by the locator.
        /// </summary>
        protected T CreatePageObject<T>(By locator) where T : BasePageObject
        {
            return (T)Create(typeof(T), locator, RootElement, null, default, 0);
        }

        /// <summary>
        /// Creates a page object of type T, found by the css selector under the parent (the root element when none is given).
        /// </summary>
        protected T CreatePageObject<T>(string selector, ISearchContext parent = null, IEnumerable<BasePageObject> content = null, WaitMode waitMode = default, int index = 0) where T : BasePageObject
        {
            return (T)Create(typeof(T), By.CssSelector(selector), parent ?? RootElement, content, waitMode, index);
        }

        /// <summary>
        /// Creates a page object of the type given, found by that type's selector under the parent
        /// (the root element when none is given), and gives it as T.
        /// </summary>
        protected T CreatePageObject<T>(Type type, ISearchContext parent = null, IEnumerable<BasePageObject> content = null, int index = 0) where T : class
        {
            return (T)(object)Create(type, By.CssSelector(SelectorOf(type)), parent ?? RootElement, content, default, index);
        }

        /// <summary>
        /// Creates a page object of type T for each element under the root element that T's selector finds.
        /// </summary>
        protected IEnumerable<T> CreatePageObjects<T>() where T : BasePageObject
        {
            return CreatePageObjects<T>(RootElement);
        }

        /// <summary>
        /// Creates a page object of type T for each element under the parent that T's selector finds.
        /// </summary>
        protected IEnumerable<T> CreatePageObjects<T>(ISearchContext parent) where T : BasePageObject
        {
            return CreatePageObjects<T>(By.CssSelector(SelectorOf(typeof(T))), parent);
        }

        /// <summary>
        /// Creates a page object of type T for each element under the root element that the locator finds.
        /// </summary>
        protected IEnumerable<T> CreatePageObjects<T>(By locator) where T : BasePageObject
        {
            return CreatePageObjects<T>(locator, RootElement);
        }

        private IEnumerable<T> CreatePageObjects<T>(By locator, ISearchContext parent) where T : BasePageObject
        {
            int count = parent.FindElements(locator).Count;
            return Enumerable.Range(0, count).Select(index => (T)Create(typeof(T), locator, parent, null, WaitMode.Immediate, index)).ToList();
        }

        private BasePageObject Create(Type type, By locator, ISearchContext parent, IEnumerable<BasePageObject> content, WaitMode waitMode, int index)
        {
            var context = new PageContext<BasePageObject>(Driver, locator, parent, index, waitMode, content);
            try
            {
                return (BasePageObject)Activator.CreateInstance(type, context);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw e.InnerException;
            }
        }

        private static string SelectorOf(Type type)
        {
            PropertyInfo selector = type.GetProperty("Selector", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (selector == null)
            {
                throw new InvalidOperationException($"{type.Name} has no static Selector property");
            }

            return (string)selector.GetValue(null);
        }

        #endregion
    }
}
