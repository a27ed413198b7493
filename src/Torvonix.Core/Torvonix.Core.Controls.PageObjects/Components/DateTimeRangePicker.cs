using System;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Represents a Torvonix Core DateTimeRangePicker component
    /// </summary>
    public class DateTimeRangePicker : BasePageObject
    {
        /// <summary>
        /// Gets the html selector of the component.
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-datetimerangepicker"; }
        }

        /// <summary>
        /// Initializes a new instance of the DateTimeRangePicker class.
        /// </summary>
        public DateTimeRangePicker(PageContext context)
            : base(context)
        { }

        /// <summary>
        /// Simulates going through next/previous clicks in order to get to a certain date
        /// </summary>
        /// <param name="day">The day of month</param>
        /// <param name="month">One-indexed month, so January is 1, February is 2 and so on</param>
        /// <param name="year">Numeric year, i.e. 2019</param>
        public void GoToDate(int day, int month, int year)
        {
            // Get the range currently displayed
            string start = RootElement.FindElement(By.CssSelector(".torvonix-core-controls-dateTimeRangePicker-spinner-content-medium")).GetAttribute("data-start");
            string end = RootElement.FindElement(By.CssSelector(".torvonix-core-controls-dateTimeRangePicker-spinner-content-medium")).GetAttribute("data-end");

            // data-start is taken as milliseconds after 1970-01-01, so "86400000" becomes
            // 1970-01-02 00:00. The result has DateTimeKind.Unspecified.
            DateTime startDate = new DateTime(1970, 1, 1).AddMilliseconds(Double.Parse(start));
            DateTime endDate = new DateTime(1970, 1, 1).AddMilliseconds(Double.Parse(end));

            // The target is midnight of the given day. An impossible date, such as day 31 with
            // month 2, throws ArgumentOutOfRangeException.
            DateTime searchDate = new DateTime(year, month, day);

            // Both ends are inclusive, so a date equal to data-start or data-end stops the loop.
            while (searchDate < startDate || searchDate > endDate)
            {
                // The range is read again on each pass because every previous or next click
                // changes what is displayed.
                start = RootElement.FindElement(By.CssSelector(".torvonix-core-controls-dateTimeRangePicker-spinner-content-medium")).GetAttribute("data-start");
                end = RootElement.FindElement(By.CssSelector(".torvonix-core-controls-dateTimeRangePicker-spinner-content-medium")).GetAttribute("data-end");

                startDate = new DateTime(1970, 1, 1).AddMilliseconds(Double.Parse(start));
                endDate = new DateTime(1970, 1, 1).AddMilliseconds(Double.Parse(end));

                // Each pass makes one click, toward whichever end the target lies beyond.
                if (searchDate < startDate)
                    Click(RootElement.FindElement(By.CssSelector(".icon-core-st-sm-previous")));
                else if (searchDate > endDate)
                    Click(RootElement.FindElement(By.CssSelector(".icon-core-st-sm-next")));
            }
        }
    }
}
