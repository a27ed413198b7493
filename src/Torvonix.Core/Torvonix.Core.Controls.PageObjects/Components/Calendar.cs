namespace Torvonix.Core.Controls.PageObjects.Components
{
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;
    using OpenQA.Selenium.Interactions;

    /// <summary>
    /// Zeus Calendar control.
    /// </summary>
    public class Calendar : BasePageObject
    {
        /// <summary>
        /// Creation selector.
        /// </summary>
        public static string Selector => "torvonix-core-controls-calendar";

        /// <summary>
        /// Initializes a new instance of the <see cref="Calendar"/> class.
        /// </summary>
        /// <param name="context">The <see cref="PageContext"/> instance.</param>
        public Calendar(PageContext context) : base(context) { }

        /// <summary>
        /// Open an event.
        /// </summary>
        /// <param name="index">Index of the event.</param>
        public void OpenEvent(int index)
        {
            // The index is zero-based over all day-grid events in document order. An index past
            // the end throws ArgumentOutOfRangeException.
            IWebElement eventElement = this.RootElement.FindElements(By.CssSelector(".fc-day-grid-event"))[index];
            // A double-click opens the event; SelectEvent uses a single click to only select it.
            new Actions(this.Driver).DoubleClick(eventElement).Perform();
        }

        /// <summary>
        /// Select an event
        /// </summary>
        /// <param name="index">Index of the event.</param>
        public void SelectEvent(int index)
        {
            // Same zero-based indexing and same out-of-range behaviour as OpenEvent.
            this.Click(this.RootElement.FindElements(By.CssSelector(".fc-day-grid-event"))[index]);
        }
    }
}
