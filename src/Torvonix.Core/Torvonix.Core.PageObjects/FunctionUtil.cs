namespace Torvonix.Core.PageObjects
{
    using System.Linq;
    using OpenQA.Selenium;

    /// <summary>
    /// Helper functions for the page objects.
    /// </summary>
    public static class FunctionUtil
    {
        /// <summary>
        /// Finds the first element under the parent, without waiting.
        /// </summary>
        /// <param name="parent">The element or driver to search under.</param>
        /// <param name="locator">The locator of the element.</param>
        /// <returns>The element, or <c>null</c> if there is none.</returns>
        public static IWebElement GetElementOrNull(ISearchContext parent, By locator)
        {
            return parent.FindElements(locator).FirstOrDefault();
        }
    }
}
