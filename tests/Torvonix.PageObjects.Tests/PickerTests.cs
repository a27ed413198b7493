/*
 * Tests a page of date, time-span, range, timeline and slider controls through their page-object
 * wrappers in one shared browser. Results are checked through the wrappers and, where a wrapper
 * cannot show them, by reading DOM attributes or running script in the page. xUnit builds a new
 * instance for each test, so the constructor reopens the page every time, and each test starts
 * from the page's initial values.
 */
namespace Torvonix.PageObjects.Tests
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using OpenQA.Selenium;
    using Torvonix.Core.Controls.PageObjects.Components;
    using Xunit;

    /// <summary>
    /// Tests in one xUnit collection run one after another, so they never drive the shared browser
    /// at the same time.
    /// </summary>
    [Collection("browser")]
    public class PickerTests
    {
        private readonly Browser browser;

        public PickerTests(Browser browser)
        {
            this.browser = browser;
            browser.Open("pickers.html");
        }

        /// <summary>
        /// The browser's local date some days from now, as the page computes it.
        /// </summary>
        private DateTime BrowserDate(int days)
        {
            // The date arithmetic runs in the browser, so the expected date follows the browser's
            // clock and time zone. JavaScript months start at zero, hence the +1. Selenium returns
            // the array as a collection of boxed numbers, which Convert.ToInt32 unboxes whatever
            // their numeric type.
            var ymd = (ReadOnlyCollection<object>)((IJavaScriptExecutor)browser.Driver).ExecuteScript(
                "var d = new Date(); d.setDate(d.getDate() + arguments[0]); return [d.getFullYear(), d.getMonth() + 1, d.getDate()];", days);
            // The result has no time part, which is why the callers compare it against .Date.
            return new DateTime(Convert.ToInt32(ymd[0]), Convert.ToInt32(ymd[1]), Convert.ToInt32(ymd[2]));
        }

        private DateTime RangeStart()
        {
            string start = browser.Driver.FindElement(By.CssSelector(".torvonix-core-controls-dateTimeRangePicker-spinner-content-medium")).GetAttribute("data-start");
            // data-start holds Unix milliseconds. DateTime equality ignores Kind, so this UTC
            // value can equal the unspecified-kind dates in the assertions when the attribute
            // marks UTC midnight.
            return DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(start)).UtcDateTime;
        }

        [Fact]
        public void SetsAndReadsADateTimeAndATimeSpan()
        {
            var date = new DateTimePicker(browser.Context(DateTimePicker.Selector));
            var duration = new TimeSpanPicker(browser.Context(TimeSpanPicker.Selector));
            var input = new Input<DateTime>(browser.Context(Input<DateTime>.Selector));

            // Values written through one wrapper are expected to read back through the other, in
            // both directions.
            date.Value = new DateTime(2024, 1, 15, 14, 30, 0);
            duration.Value = new TimeSpan(2, 3, 4, 5);

            Assert.Equal(new DateTime(2024, 1, 15, 14, 30, 0), input.Value);
            input.Value = new DateTime(2024, 2, 29, 9, 5, 0);
            Assert.Equal(new DateTime(2024, 2, 29, 9, 5, 0), date.Value);
            Assert.Equal(new TimeSpan(2, 3, 4, 5), duration.Value);
            // Two days, three hours, four minutes and five seconds render as days.hh:mm:ss in the
            // field.
            Assert.Equal("2.03:04:05", browser.Driver.FindElement(By.CssSelector("#duration input")).GetAttribute("value"));
        }

        [Fact]
        public void PagesTheFilterRangeToADateAndDragsTheTimeLineWindow()
        {
            var filter = new DateTimeRangeFilter(browser.Context(DateTimeRangeFilter.Selector));
            var timeLine = new TimeLine(browser.Context(TimeLine.Selector));

            // Arguments are day, month, year. 1 Feb 2024 is a Thursday, and the range is expected
            // to start on the Monday before it, 29 Jan.
            filter.DateTimeRangePicker.GoToDate(1, 2, 2024);
            timeLine.MoveWindow(2, TimeLineWindowMovementDirection.Right);

            Assert.Equal(new DateTime(2024, 1, 29), RangeStart());
            Assert.Equal(new DateTime(2024, 3, 7), timeLine.From);
            Assert.Equal(new DateTime(2024, 3, 11), timeLine.To);
        }

        [Fact]
        public void ReadsTheSliderStepsAndDragsToAStep()
        {
            var slider = new Slider(browser.Context(Slider.Selector));

            // The expected values fit steps at 0, 2, 4, 6, 8 and 10. Counting from zero, step 2 is
            // 4.
            Assert.Equal("8", slider.GetCurrentSliderValue);
            Assert.Equal(6, slider.NumberOfSteps);
            Assert.Equal(0, slider.FirstStepValue);
            Assert.Equal(10, slider.LastStepValue);

            slider.DragToStep(2);

            Assert.Equal("4", slider.GetCurrentSliderValue);
        }

        [Fact]
        public void PicksTodayTomorrowAndTheFirstOfTheShownMonth()
        {
            var date = new DateTimePicker(browser.Context(DateTimePicker.Selector));

            // The time part survives: picking the first day changes only the day, giving 1 March
            // 2021 09:15.
            date.SetDate("03/17/2021 09:15 AM");
            date.SelectFirstDayOftheMonth();
            Assert.Equal(new DateTime(2021, 3, 1, 9, 15, 0), DateTimePicker.Parse(date.TokenValue));

            date.TokenValue = DateTimePicker.TODAY_TOKEN;
            Assert.Equal("@Today", date.TokenValue);
            date.SelectTomorrowDate();
            // Only the date part is compared, because the expected value comes from the browser's
            // clock.
            Assert.Equal(BrowserDate(1), DateTimePicker.Parse(date.TokenValue).Date);

            date.SelectTodayDate();
            Assert.Equal(BrowserDate(0), DateTimePicker.Parse(date.TokenValue).Date);
        }

        [Fact]
        public void WritesTheDateInTheFormatOfTheDefaultCulture()
        {
            var date = new DateTimePicker(browser.Context(DateTimePicker.Selector));
            var value = new DateTime(2024, 1, 15, 14, 30, 0);
            // Both settings are process- or thread-wide, so they are saved here and restored in
            // finally. Otherwise later tests in the collection would format dates with the wrong
            // culture.
            CultureInfo defaultCulture = CultureInfo.DefaultThreadCurrentCulture, culture = CultureInfo.CurrentCulture;
            try
            {
                // The two cultures differ in field order, 12- versus 24-hour clock and seconds.
                // The round trip at the end of each pass checks that the text parses back under
                // the same culture.
                foreach (var (name, text) in new[] { ("en-US", "01/15/2024 02:30 PM"), ("de-DE", "15.01.2024 14:30:00") })
                {
                    CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo(name);

                    date.Value = value;

                    Assert.Equal(text, date.TokenValue);
                    Assert.Equal(value, date.Value);
                }
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = defaultCulture;
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void OpensTheTimeSpanPickerAndStepsTheValueWithItsButtons()
        {
            var duration = new TimeSpanPicker(browser.Context(TimeSpanPicker.Selector));

            Assert.False(duration.IsPickerOpened());
            duration.TapPickerButton();
            Assert.True(duration.IsPickerOpened());

            duration.ClickPickerButton(1);
            duration.ClickPickerButton(6);
            Assert.Equal(new TimeSpan(2, 29, 0), duration.Value);
            // An index of 8 must throw instead of clicking.
            Assert.Throws<ArgumentOutOfRangeException>(() => duration.ClickPickerButton(8));

            duration.TapPickerButton();
            Assert.False(duration.IsPickerOpened());
        }

        [Fact]
        public void FlagsATextThatIsNoTimeSpan()
        {
            var duration = new TimeSpanPicker(browser.Context(TimeSpanPicker.Selector));

            Assert.True(duration.IsValid);
            // 25 hours is out of range for a TimeSpan. The text stays in the field, but parsing it
            // throws OverflowException.
            duration.SetDuration("1.25:00:00");

            Assert.False(duration.IsValid);
            Assert.Equal("1.25:00:00", duration.GetTimeSpanPickerTextValue());
            Assert.Throws<OverflowException>(() => duration.Value);

            // Writing a valid value clears the invalid state.
            duration.Value = TimeSpan.FromMinutes(45);
            Assert.True(duration.IsValid);
        }

        [Fact]
        public void PagesARangeBackwardsAndForwardsAndNotWhenTheDateIsShown()
        {
            var range = new DateTimeRangePicker(browser.Context(DateTimeRangePicker.Selector));

            // 21 Jan 2024 is a Sunday, so the expected start is Monday 15 Jan. 25 Dec 2023 is
            // itself a Monday, and 4 Feb 2024 leads back to 29 Jan.
            range.GoToDate(21, 1, 2024);
            Assert.Equal(new DateTime(2024, 1, 15), RangeStart());

            range.GoToDate(25, 12, 2023);
            Assert.Equal(new DateTime(2023, 12, 25), RangeStart());

            range.GoToDate(4, 2, 2024);
            Assert.Equal(new DateTime(2024, 1, 29), RangeStart());
        }

        [Fact]
        public void DragsTheTimeLineHandlesAndAWeekWindowByWeeks()
        {
            var days = new TimeLine(browser.Context(TimeLine.Selector));
            // index 1 selects the page's second timeline. Its expected window, 1 to 8 March, is
            // one week wide.
            var weeks = new TimeLine(browser.Context(TimeLine.Selector, index: 1));

            days.MoveLeftHandle(2);
            days.MoveRightHandle(3);
            weeks.MoveWindow(1, TimeLineWindowMovementDirection.Left);

            Assert.Equal(new DateTime(2024, 3, 3), days.From);
            Assert.Equal(new DateTime(2024, 3, 12), days.To);
            Assert.Equal(new DateTime(2024, 3, 1), weeks.From);
            Assert.Equal(new DateTime(2024, 3, 8), weeks.To);
        }
    }
}
