namespace Torvonix.Core.Controls.PageObjects.Components
{
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Zeus Base Page control.
    /// </summary>
    public class BasePage : BasePageObject
    {
        /// <summary>
        /// Selector for accessing this BasePage in the html.
        /// </summary>
        public static string Selector => "torvonix-core-controls-base-page";
        /// <summary>
        /// All three selectors are scoped to direct children of the title block, so icons or labels
        /// elsewhere in the page are not matched.
        /// </summary>
        private readonly string PAGE_ICON_CSS_SELECTOR = "div.base-page-title > div.page-icon";
        private readonly string PAGE_LABEL_CSS_SELECTOR = "div.base-page-title > div.page-label";
        private readonly string PAGE_SUBLABEL_CSS_SELECTOR = "div.base-page-title > div.page-sublabel";

        /// <summary>
        /// ActionBar that is available on the right side of the Page.
        /// </summary>
        public ActionBar ActionBar => this.CreatePageObject<ActionBar>();

        /// <summary>
        /// If the ActionBar column is collpased.
        /// </summary>
        public bool IsActionBarCollapsed => this.RootElement.FindElement(By.CssSelector(".actions-container, .torvonix-collapsable-area")).GetAttribute("class").Contains("torvonix-collapsable-area--collapse");

        /// <summary>
        /// Gets the <see cref="PageIcon"/> of the <see cref="BasePage"/>.
        /// </summary>
        public string PageIcon
        {
            get
            {
                // The icon is identified by its CSS classes, not by text.
                string pageIconAttribute = this.RootElement.FindElement(By.CssSelector(this.PAGE_ICON_CSS_SELECTOR)).GetAttribute("class");
                var regex = new Regex("\\s+");
                // Splits on any run of whitespace and drops the fixed "page-icon" class. For
                // example, "page-icon icon-home" leaves only "icon-home". A leading or trailing
                // space produces an empty entry, which counts toward the total.
                var iconClassnames = regex.Split(pageIconAttribute).Where(s => s != "page-icon");

                // Exactly one remaining class is required. Zero or two or more throw, instead of
                // guessing which class is the icon.
                if (iconClassnames.Count() != 1)
                {
                    throw new System.Exception("Couldn't parse base page PageIcon");
                }
                else
                {
                    return iconClassnames.First();
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="PageLabel"/> of the <see cref="BasePage"/>.
        /// </summary>
        public string PageLabel => this.RootElement.FindElement(By.CssSelector(this.PAGE_LABEL_CSS_SELECTOR)).Text;

        /// <summary>
        /// Gets the <see cref="PageSublabel"/> of the <see cref="BasePage"/>.
        /// </summary>
        public string PageSublabel => this.RootElement.FindElement(By.CssSelector(this.PAGE_SUBLABEL_CSS_SELECTOR)).Text;

        /// <summary>
        /// Initializes a new instance of the <see cref="BasePage"/> class.
        /// </summary>
        /// <param name="context">The <see cref="PageContext"/> instance</param>
        public BasePage(PageContext context) : base(context) { }

        #region Methods

        /// <summary>
        /// Toggle the action bar. If it's expanded, it collapses it, and vice versa.
        /// </summary>
        public void ToggleActionBar()
        {
            // This flips the state blindly; use CollapseActionBar or ExpandActionBar to reach a
            // known state.
            this.Click(this.RootElement.FindElement(By.CssSelector(".torvonix-collapse-toggle")));
        }

        /// <summary>
        /// Collapses the <see cref="ActionBar"/> on the right column.
        /// </summary>
        public void CollapseActionBar()
        {
            // Toggles only when not already collapsed, so calling this repeatedly leaves it
            // collapsed.
            if (!this.IsActionBarCollapsed)
            {
                this.ToggleActionBar();
            }
        }

        /// <summary>
        /// Expands the <see cref="ActionBar"/> on the right column.
        /// </summary>
        public void ExpandActionBar()
        {
            // Toggles only when collapsed, so calling this repeatedly leaves it expanded.
            if (this.IsActionBarCollapsed)
            {
                this.ToggleActionBar();
            }
        }

        #endregion
    }
}
