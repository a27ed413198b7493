using System.Collections.Generic;
using System.Linq;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Class that represents a Torvonix PageSections
    /// </summary>
    public class PageSections : BasePageObject
    {
        /// <summary>
        /// Gets the html selector of the component.
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-page-sections"; }
        }

        /// <summary>
        /// Section Scroll Spy
        /// </summary>
        private static string scrollspyItemsPath = "//div[@class='scrollspy']//ul[@class='lists-caret']//li//a";

        /// <summary>
        /// Gets all the page sections
        /// </summary>
        public List<PageSection> InnerSections
        {
            // Creates new page objects on every access. Hold the list if it is read repeatedly.
            get { return CreatePageObjects<PageSection>().ToList(); }
        }

        /// <summary>
        /// Gets all the Scroll Spy sections.
        /// </summary>
        public IList<string> ScrollSpySections
        {
            get {
                // An XPath starting with // searches the whole document even when called on
                // RootElement, so scroll spy links outside this component are matched too.
                return RootElement.FindElements(By.XPath(scrollspyItemsPath))
                                     .Select(element => element.GetAttribute("textContent")).ToList();
            }
        }

        /// <summary>
        /// Creates a new page sections
        /// </summary>
        public PageSections(PageContext context)
            : base(context) { }

        /// <summary>
        /// Retrieves a section with a given Id
        /// </summary>
        public PageSection GetSection(string sectionId)
        {
            // Returns the first section with that id, or null when none match. Every call
            // re-queries all sections and reads each one's attribute.
            return InnerSections.FirstOrDefault(section => section.SectionId == sectionId);
        }

        /// <summary>
        /// Clicks the scroll spy section with the given name
        /// </summary>
        public void ClickScrollSpySection(string sectionName)
        {
            // Requires an exact textContent match, including surrounding whitespace. Does nothing
            // when no link matches.
            IWebElement element =  RootElement.FindElements(By.XPath(scrollspyItemsPath))
                                 .FirstOrDefault(link => link.GetAttribute("textContent") == sectionName);
            if (element != null)
                Click(element);
        }
    }
}
