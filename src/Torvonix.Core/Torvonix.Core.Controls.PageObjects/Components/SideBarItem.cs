using Torvonix.Core.Controls.PageObjects;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Page object for one sidebar entry. Lookups are scoped to the item's root element.
    /// </summary>
    public class SideBarItem : BasePageObject
    {
        private MoreOptions moreOptions;

        public static string Selector
        {
            get
            {
                return "torvonix-core-controls-sideBarItem";
            }
        }

        /// <summary>
        /// Create the Side Bar Item Page Object
        /// </summary>
        /// <param name="context">Page Context</param>
        public SideBarItem(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Do not use this constructor
        /// It is only being used to build another Page Object(sub class) from this
        /// </summary>
        /// <param name="driver">WebDriver instance</param>
        /// <param name="rootElement">Root element</param>
        public SideBarItem(IWebDriver driver, IWebElement rootElement) : base(driver, rootElement)
        {
        }

        /// <summary>
        /// Gets the side bar item more options
        /// </summary>
        public MoreOptions MoreOptions
        {
            get
            {
                if (moreOptions == null)
                {
                    // Created once from this item's root and cached, so the more-options lookup
                    // stays inside this item.
                    moreOptions = CreatePageObject<MoreOptions>(RootElement);
                }

                return moreOptions;
            }
        }

        /// <summary>
        /// Gets the side bar item name
        /// </summary>
        public string Name
        {
            get
            {
                // [class='title'] compares the whole class attribute, so a span with any extra
                // class does not match and FindElement throws.
                return RootElement.FindElement(By.CssSelector("span[class='title']")).Text;
            }
        }

        /// <summary>
        /// Gets information if Side Bar Item is to open on Start Up or not
        /// </summary>
        public bool IsToOpenOnStartUp
        {
            get
            {
                // This checks presence in the DOM, not visibility. The class must again be exactly
                // "openOnStartup".
                return ElementExistsInDom(RootElement, By.CssSelector("div[class='openOnStartup']"));
            }
        }
    }
}
