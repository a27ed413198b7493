using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System;
using System.Globalization;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// PageObject for DateTimeViewer.
    /// For a working example please refer to the following test :
    /// <see cref="Page_PageComponents.Page_Controls.Controls.SearchBox"/>
    /// </summary>
    public class DateTimeViewer : BasePageObject
    {
        /// <summary>
        /// CSS selector used to detect if current page contains a DateTimeViewer control.
        /// </summary>
        public static string Selector
        {
            // With no leading dot or hash this is a CSS type selector, so it matches an element
            // with this tag name, not a class.
            get { return $"torvonix-core-controls-dateTimeViewer"; }
        }
        #region Constructor
        /// <summary>
        /// Constructor for the DateTimeViewer control
        /// </summary>
        /// <param name="context">Instance of the current page.</param>
        public DateTimeViewer(PageContext context) : base(context) { }
        #endregion Constructor    

        /// <summary>
        /// Getter for the date in the DateTimeViewer
        /// </summary>
        public string Date
        {
            get 
            {
                // Date and TimeZone read the label at once with no wait, so FindElement throws if
                // the label is not yet rendered.
                return RootElement.FindElement(By.CssSelector(".torvonix-core-controls-dateTimeViewer-DateLabel")).Text; 
            }
        }

        /// <summary>
        /// Getter for time on DateTimeViewer as DateTime
        /// </summary>
        public DateTime TimeLong
        {
            get
            {
                // The label must carry seconds in 24-hour form. For example, "14:05:09" gives
                // today's date at 14:05:09, and "14:05" throws FormatException.
                return DateTime.ParseExact(TimeLabel, "HH:mm:ss", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Getter for time on DateTimeViewer as DateTime
        /// </summary>
        public DateTime TimeShort
        {
            get
            {
                // The label must have no seconds. For example, "14:05" gives today at 14:05:00,
                // and "14:05:09" throws FormatException.
                return DateTime.ParseExact(TimeLabel, "HH:mm", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Getter for time on DateTimeViewer as string 
        /// </summary>
        public string TimeLabel
        {
            get
            {
                // Only the time label is read through WaitFor, so both parsed time getters inherit
                // this wait.
                return WaitFor(_ => RootElement.FindElement(By.CssSelector(".torvonix-core-controls-dateTimeViewer-TimeLabel")).Text);
            }
        }

        /// <summary>
        /// Getter for timezone on DateTimeViewer
        /// </summary>
        public string TimeZone
        {
            get
            {
                return RootElement.FindElement(By.CssSelector(".torvonix-core-controls-dateTimeViewer-TimezoneLabel")).Text;
            }
        }

        
    }
}
