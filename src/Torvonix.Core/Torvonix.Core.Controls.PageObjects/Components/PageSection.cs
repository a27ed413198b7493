using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Class that represents a Torvonix Layout Page Section
    /// </summary>
    public class PageSection : BasePageObject
    {
        /// <summary>
        /// Gets the html selector of the component.
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-page-section"; }
        }

        /// <summary>
        /// Section Identifier
        /// </summary>
        public string SectionId
        {
            // GetSection in PageSections matches sections on this value.
            get { return RootElement.GetAttribute("section-id"); }
        }

        /// <summary>
        /// Section Title
        /// </summary>
        public string Title
        {
            get
            {
                try
                {
                    // textContent is used instead of Text because Selenium's Text returns only
                    // rendered, visible text. Null is returned only when the lookup throws
                    // NoSuchElementException.
                    return WaitFor(By.CssSelector("div.title")).GetAttribute("textContent");
                }
                catch (NoSuchElementException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Whether the section content is expanded or not
        /// </summary>
        public bool Expanded
        {
            get
            {
                By selector = By.CssSelector(".content");
                // The existence check comes first, so WaitFor is not left waiting on content that
                // is absent. Content that exists but is hidden counts as collapsed.
                return ElementExistsInDom(selector) && WaitFor(selector).Displayed;
            }
        }

        /// <summary>
        /// Whether the placeholder is visible or not
        /// </summary>
        public bool PlaceholderVisible
        {
            get
            {
                return ElementExistsInDom(By.CssSelector(".placeholder"));
            }
        }

        /// <summary>
        /// Creates a new section
        /// </summary>
        public PageSection(PageContext context)
            : base(context) { }

        /// <summary>
        /// Expands the content
        /// </summary>
        public void Expand()
        {
            if (!Expanded)
            {
                Click(By.CssSelector(".title"));
                // Blocks until the content shows. Collapse does not wait, so Expanded may still
                // read true right after it.
                WaitFor(_ => Expanded);
            }
        }

        /// <summary>
        /// Collapses the content
        /// </summary>
        public void Collapse()
        {
            if (Expanded)
            {
                Click(By.CssSelector(".title"));
            }
        }

        /// <summary>
        /// Scrolls the to the current page section
        /// </summary>
        public void ScrollToSection()
        {
            ((IJavaScriptExecutor)Driver).ExecuteScript("document.getElementsByTagName('torvonix-core-controls-page-sections')[0].scrollBy(0," + RootElement.Location.Y + ");");
        }
    }
}
