using System;
using System.Globalization;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Represents a Torvonix Core DateTimePicker component
    /// </summary>    
    public class DateTimePicker : BasePageObject, IInput<DateTime>
    {
        /// <summary>
        /// Today DataTime Token
        /// </summary>
        public const string TODAY_TOKEN = "@Today";

        /// <summary>
        /// Gets the html selector of the component.
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-datetimepicker"; }           
        }

        /// <summary>
        /// Gets the value from the DateTimePicker input
        /// </summary>
        public DateTime Value
        {
            get
            {
                // DateTime.Parse here uses the current culture, unlike the static Parse below,
                // which uses the invariant culture.
                return DateTime.Parse(RootElement.FindElement(By.CssSelector("input")).GetAttribute("value"));
            }
            set
            {
                /* In case the culture is set to en-US we need to switch to invariant culture formatting in order
                 * to allow filling out the date and time without specifying date formatting placement and single character format 
                 * of AM or PM since it's both valid. */
                if (CultureInfo.DefaultThreadCurrentCulture?.ToString() == "en-US")
                    SetDate(value.ToString("MM/dd/yyyy hh:mm tt"));
                else
                    SetDate(value.ToString("G"));
            }
        }

        /// <summary>
        /// Retrieves the date with raw token (@today, +2dd).
        /// </summary>
        public string TokenValue
        {
            get
            {
                return RootElement.FindElement(By.CssSelector("input")).GetAttribute("value");
            }
            set
            {
                // The input is cleared first so that the token replaces the current text instead
                // of being appended to it.
                ClearDate();
                RootElement.FindElement(By.CssSelector("input")).SendKeys(value);
            }
        }

        /// <summary>
        /// DateTimePicker Constructor
        /// </summary>
        public DateTimePicker(PageContext context)
            : base(context) { }
        /// <summary>
        /// Selects First day of the month displayed.
        /// </summary>
        public void SelectFirstDayOftheMonth()
        {
            Click(RootElement.FindElement(By.CssSelector("span > i.icon-core-st-sm-calendar")));
            WebDriverWait wait = new WebDriverWait(Driver, DefaultTimeout);
            // The class attribute must equal "day" exactly, so cells that also carry other classes
            // are skipped. The first such cell is clicked.
            Click(wait.Until(driver => driver.FindElement(By.CssSelector(".bootstrap-datetimepicker-widget td[class='day']"))));
            Click(RootElement.FindElement(By.CssSelector("input")));
        }
        /// <summary>
        /// Selects Tomorrow's Date.
        /// </summary>
        public void SelectTomorrowDate()
        {
            Click(RootElement.FindElement(By.CssSelector("span > i.icon-core-st-sm-calendar")));
            IWebElement trDay = new WebDriverWait(Driver, DefaultTimeout).Until(driver => driver.FindElement(By.CssSelector(".bootstrap-datetimepicker-widget td.day.current")));
            // This selects the next cell in the same week row or, when today is the last cell of
            // its row, the first cell of the next row. FindElement takes whichever comes first in
            // document order.
            Click(trDay.FindElement(By.XPath(".//following-sibling::td | .//../following-sibling::tr/td[1]")));
            Click(RootElement.FindElement(By.CssSelector("input")));
        }

        /// <summary>
        /// Selects Today's Date.
        /// </summary>
        public void SelectTodayDate()
        {
            // The input is cleared before the calendar icon is clicked.
            ClearDate();
            Click(RootElement.FindElement(By.CssSelector("span > i.icon-core-st-sm-calendar")));
            Click(RootElement.FindElement(By.CssSelector("input")));
        }

        /// <summary>
        /// Select date
        /// </summary>
        ///<param name="dateTime">DateTime Value</param>
        public void SetDate(string dateTime)
        {
            ClearDate();
            // The text is typed as given. Its format must be one the picker accepts for the
            // current culture.
            RootElement.FindElement(By.CssSelector("input")).SendKeys(dateTime);
            Click(RootElement.FindElement(By.CssSelector("span")));
            Click(RootElement.FindElement(By.CssSelector("input")));
        }

        /// <summary>
        /// Clears the date
        /// </summary>
        public void ClearDate()
        {
            var input = WaitFor(By.CssSelector("input"));

            // The input must be clickable and then enabled before Clear is called.
            WaitForClickable(input);
            // Wait for input enabled
            WaitFor(_ => input.Enabled);
            input.Clear();
        }

        /// <summary>
        /// Parse a string value into a C# DateTime object
        /// </summary>
        public static DateTime Parse(string valueToParse)
        {
            // Converting value to string invariant format in case current culture doesn't match with the default one we use
            return DateTime.Parse(valueToParse, CultureInfo.InvariantCulture);
        }
    }
}
