using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Represents a Torvonix Core DateTimeRangeFilter component
    /// </summary>
    public class DateTimeRangeFilter : BasePageObject
    {
        /// <summary>
        /// The BasePageObject represented by this component
        /// </summary>
        public DateTimeRangePicker DateTimeRangePicker { get; set; }

        /// <summary>
        /// Gets the html selector of the component.
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-datetimerangefilter"; }
        }

        /// <summary>
        /// Initializes a new instance of the DateTimeRangeFilter class.
        /// </summary>
        public DateTimeRangeFilter(PageContext context)
            : base(context)
        {
            // The picker is looked up once, when the filter is built, and the search is given this
            // filter's RootElement so it finds the picker belonging to this filter.
            DateTimeRangePicker = CreatePageObject<DateTimeRangePicker>(DateTimeRangePicker.Selector, RootElement);
        }
    }
}
