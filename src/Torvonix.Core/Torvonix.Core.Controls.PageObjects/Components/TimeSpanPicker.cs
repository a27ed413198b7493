using System;
using System.Linq;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// PageObject for TimeSpanPicker.
    /// For a working example please refer to the following test :
    /// <see cref="Page_PageComponents.Page_Controls.Controls.TimeSpanPicker"/>
    /// </summary>
    public class TimeSpanPicker : BasePageObject, IInputValidated<TimeSpan>
    {

        /// <summary>
        /// CSS selector used to detect if current page contains a TimeSpanPicker control.
        /// </summary>
        public static string Selector
        {
            get { return $"torvonix-core-controls-timespanpicker"; }
        }

        /// <summary>
        /// Check if the text inserted is a valid Timespan
        /// </summary>
        public bool IsValid
        {
            get
            {
                // The attribute selector compares the whole class string, so only an input whose
                // class is exactly "text-input-error" counts as an error.
                return RootElement.FindElements(By.CssSelector("input[class='text-input-error']")).Count == 0;
            }
        }

        /// <summary>
        /// Getter for TimeSpan of date time from the <see cref="TimeSpanPicker"/> control
        /// </summary>
        public TimeSpan Value
        {
            get
            {
                // The raw input text is parsed with the current culture. For example, "1.02:03:04"
                // gives 1 day, 2 h, 3 min, 4 s. Text that is not a valid span throws
                // FormatException.
                return TimeSpan.Parse(RootElement.FindElement(By.CssSelector("input")).GetAttribute("value"));
            }
            set
            {
                // Fields are days, then two-digit hours, minutes and seconds. For example, 26.5
                // hours becomes "1.02:30:00", a span under one day starts with "0.", and fractions
                // of a second are dropped.
                SetDuration(value.ToString(@"d\.hh\:mm\:ss"));
            }
        }

        /// <summary>
        /// Getting the timespan picker text
        /// </summary>
        /// <returns>text from timespan text box</returns>
        public string GetTimeSpanPickerTextValue()
        {
            return RootElement.FindElement(By.CssSelector("input")).GetAttribute("value");
        }

        #region Constructor
        /// <summary>
        /// Constructor for the TimeSpanPicker control
        /// </summary>
        /// <param name="context">Instance of the current page.</param>
        public TimeSpanPicker(PageContext context) : base(context)
        { }
        #endregion Constructor

        #region TimeSpanPicker Control Functions

        /// <summary>
        /// set Duration value in time span picker input field
        /// </summary>
        /// <param name="duration">Duration in Format `'d.hh:mm:ss'`.</param>
        public void SetDuration(string duration)
        {
            // Clearing first makes SendKeys replace the text rather than append to it.
            ClearDuration();
            RootElement.FindElement(By.CssSelector("input")).SendKeys( duration);
        }

        /// <summary>
        /// Clear Duration value in the input field
        /// </summary>
        public void ClearDuration()
        {
            RootElement.FindElement(By.CssSelector("input")).Clear();
        }

        /// <summary>
        /// Toggle clock/calendar pickers dialog.
        /// </summary>
        public void TapPickerButton()
        {
            var pickerButtonSelector = By.CssSelector($"span.dropdown-toggle[data-toggle='dropdown']");
            // Wait for the toggle to exist before it is located inside the root.
            WaitFor(pickerButtonSelector);
            // Click and a one-pixel pointer move run as one performed sequence. The offset is
            // relative to where the click landed.
            new Actions(Driver).Click(RootElement.FindElement(pickerButtonSelector)).MoveByOffset(1, 1).Build().Perform();
        }
        #endregion
    }

    /// <summary>
    /// Extension methods for the TimeSpanPicker component.
    /// </summary>
    public static class TimeSpanPickerExternalComponentsExtensions
    {
        /// <summary>
        /// Click one of the time picker buttons.
        /// </summary>
        /// <param name="timeSpanPicker"><see cref="TimeSpanPicker"/> that has the date picker</param>
        /// <param name="buttonIndex">Index of the button to press.</param>
        public static void ClickPickerButton(this TimeSpanPicker timeSpanPicker, int buttonIndex)
        {
            // The popup lives in the parent frame, so the driver leaves the current frame first.
            // The finally block returns to the top-level document, not to the frame that was
            // active before.
            timeSpanPicker.Driver.SwitchTo().ParentFrame();
            try
            {
                // The wait is scoped to the driver rather than to the control root, since the
                // popup lies outside it.
                timeSpanPicker.WaitFor(By.CssSelector("div.bootstrap-datetimepicker-widget.dropdown-menu[timespanpicker-id]"), timeSpanPicker.Driver);
                var buttonList = timeSpanPicker.Driver.FindElements(By.CssSelector(
                        "div.bootstrap-datetimepicker-widget.dropdown-menu[timespanpicker-id]"
                        + "  div.timepicker"
                        + " div.timepicker-picker"
                        + " div.btn")
                );

                // buttonIndex is zero-based: with 6 buttons, 0 to 5 are valid and 6 throws here. A
                // negative index passes this check and is rejected by the list indexer.
                if (buttonIndex >= buttonList.Count)
                {
                    throw new ArgumentOutOfRangeException(string.Format("{0} is out of range, there are only {1} available", nameof(buttonIndex), buttonList.Count));
                }
                else
                {
                    buttonList[buttonIndex].Click();
                }
            }
            finally
            {
                timeSpanPicker.Driver.SwitchTo().DefaultContent();
            }
        }

        /// <summary>
        /// Get a bool indicating if the picker is opened.
        /// </summary>
        /// <param name="timeSpanPicker"><see cref="TimeSpanPicker"/> that has the date picker</param>
        /// <returns>True if is opened, false otherwise</returns>
        public static bool IsPickerOpened(this TimeSpanPicker timeSpanPicker)
        {
            timeSpanPicker.Driver.SwitchTo().ParentFrame();
            try
            {
                timeSpanPicker.WaitFor(By.CssSelector("div.bootstrap-datetimepicker-widget.dropdown-menu[timespanpicker-id]"), timeSpanPicker.Driver);
                var pickerPopup = timeSpanPicker.Driver.FindElement(By.CssSelector("div.bootstrap-datetimepicker-widget.dropdown-menu[timespanpicker-id]"));
                // Open means the inline style has a display:block declaration. Spaces are stripped
                // first, so "top: 10px; display: block;" matches. Hiding through a stylesheet is
                // not seen.
                return pickerPopup.GetAttribute("style").Replace(" ", string.Empty).Split(';').Any(e => e == "display:block");
           }
            finally
            {
                // Always returns to the top-level document, even when the wait or lookup throws.
                timeSpanPicker.Driver.SwitchTo().DefaultContent();
            }
        }
    }
}
