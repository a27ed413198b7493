namespace Torvonix.Core.Controls.PageObjects.Components
{
    using System.Collections.Generic;
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;

    /// <summary>
    /// This class represents a BaseWidget Page Object
    /// </summary>
    public class BaseWidget : BasePageObject
    {
        /// <summary>
        /// Selector for accessing BaseWidget in the frontend
        /// </summary>
        public static string Selector => "torvonix-core-controls-basewidget";
        private readonly string ICON_CSS_SELECTOR = "div.header > div.icon";
        private readonly string TITLE_CSS_SELECTOR = "div.header > div.title";
        private readonly string SUBTITLE_CSS_SELECTOR = "div.header > div.sub-title";
        /// <summary>
        /// Cached by the MoreOptions getter after the first access.
        /// </summary>
        private MoreOptions moreOptions;
        /// <summary>
        /// Constructor for the BaseWidget
        /// </summary>
        /// <param name="context">The <see cref="PageContext"/> instance.</param>
        public BaseWidget(PageContext context) : base(context) { }

        /// <summary>
        /// Gets the IconClass
        /// </summary>
        public string IconClass
        {
            get
            {
                // Empty string is returned when no icon class is found.
                string iconClass = "";

                if (this.RootElement.FindElement(By.CssSelector(this.ICON_CSS_SELECTOR)) is IWebElement iconElement)
                {
                    // Removes every "icon " substring from the class list. For example, "icon
                    // icon-chart" becomes "icon-chart".
                    iconClass = iconElement.GetAttribute("class").Replace("icon ", "");
                }

                return iconClass;
            }
        }

        /// <summary>
        /// Gets the Title of the BaseWidget
        /// </summary>
        public string Title => this.RootElement.FindElement(By.CssSelector(this.TITLE_CSS_SELECTOR)).Text;

        /// <summary>
        /// Gets the Subtitle of the BaseWidget
        /// </summary>
        public string Subtitle => this.RootElement.FindElement(By.CssSelector(this.SUBTITLE_CSS_SELECTOR)).Text;

        /// <summary>
        /// Gets more options available in the widget
        /// </summary>
        public MoreOptions MoreOptions
        {
            get
            {
                // Created once on first access; later calls return the same instance instead of
                // building a new page object.
                if (this.moreOptions == null)
                {
                    this.moreOptions = this.CreatePageObject<MoreOptions>();
                }

                return this.moreOptions;
            }
        }

        /// <summary>
        /// Gets a bool that says if the BaseWidget ActionBar is Collapsed
        /// </summary>
        /// <returns>True if the ActionBar is collapsed, otherwise false.</returns>
        public bool IsActionBarCollapsed()
        {
            // FindElements returns an empty list rather than throwing, so a widget with no
            // collapsable area reports false.
            return this.RootElement.FindElements(By.CssSelector(".torvonix-collapsable-area.torvonix-collapsable-area--collapse")).Count > 0;
        }

        /// <summary>
        /// Collapses the ActionBar
        /// </summary>
        public void CollapseActionBar()
        {
            // No state check is made here; the collapse option is selected through the MoreOptions
            // menu unconditionally.
            this.MoreOptions.Select(By.CssSelector(".icon-core-st-sm-collapsepanel"));
        }

        /// <summary>
        /// Expands the ActionBar
        /// </summary>
        public void ExpandActionBar()
        {
            // Selected unconditionally as well, regardless of the current ActionBar state.
            this.MoreOptions.Select(By.CssSelector(".icon-core-st-sm-expandpanel"));
        }

        /// <summary>
        /// Gets elements
        /// </summary>
        /// <typeparam name="T">Type of element</typeparam>
        /// <param name="cssSelector">css selector</param>
        /// <returns>Available elements</returns>
        public IEnumerable<T> Elements<T>(string cssSelector) where T : BasePageObject
            => this.CreatePageObjects<T>(By.CssSelector(cssSelector));
    }
}
