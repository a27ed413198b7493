/*
 * Sets and reads the form controls on the forms page: check boxes, switches, radios, text and
 * search inputs, location, spinners, keypads, tag inputs, the colour picker, date-time viewers and
 * the generic Input<T>. Most page objects are bound through Context, which joins a component
 * selector to an element id. Disabled controls and disabled items are written to like enabled ones
 * and must keep their value. One test changes the current culture and restores it in a finally
 * block, so the change does not reach later tests in the shared collection.
 */
namespace Torvonix.PageObjects.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using OpenQA.Selenium;
    using Torvonix.Core.Controls.PageObjects.Components;
    using Torvonix.Core.PageObjects;
    using Xunit;

    [Collection("browser")]
    public class FormsTests
    {
        private readonly Browser browser;

        public FormsTests(Browser browser)
        {
            this.browser = browser;
            browser.Open("forms.html");
        }

        /// <summary>
        /// Joins without a space, so a CheckBox selector with "notify" yields
        /// "&lt;selector&gt;#notify". The id must therefore sit on the element the component
        /// selector matches, not on a child inside it.
        /// </summary>
        private PageContext Context(string selector, string id) => browser.Context($"{selector}#{id}");

        /// <summary>
        /// Reads an attribute straight from the DOM, so results can be checked apart from the page
        /// objects.
        /// </summary>
        private string Attribute(string cssSelector, string name) => browser.Driver.FindElement(By.CssSelector(cssSelector)).GetAttribute(name);

        [Fact]
        public void TogglesACheckBoxAndASwitch()
        {
            var box = new CheckBox(Context(CheckBox.Selector, "notify"));
            var dark = new Switch(Context(Switch.Selector, "dark"));

            box.ToggleCheckbox();
            dark.Value = true;

            Assert.True(box.Value);
            // The checked state also shows as aria-checked on the div inside the label.
            Assert.Equal("true", Attribute("#notify label div", "aria-checked"));
            Assert.False(box.IsDisabled);
            Assert.Equal("Notify me", box.Label);
            Assert.True(dark.IsSwitchOn);
            Assert.False(dark.isDisabled);
            Assert.Equal("Dark mode", dark.Label);

            // Assigning false unchecks the box again, so IsChecked and Value agree.
            box.Value = false;
            Assert.False(box.IsChecked);
        }

        [Fact]
        public void ChoosesRadioItemsByIndex()
        {
            var shift = new Radio(Context(Radio.Selector, "shift"));
            var priority = new EnumRadio(Context(EnumRadio.Selector, "priority"));

            Assert.Equal(new[] { "Morning", "Evening", "Night" }, shift.Items);
            Assert.Equal(new[] { "Night" }, shift.DisabledItems);
            // Value is the index of the checked item; Morning at index 0 is checked on load.
            Assert.Equal(0, shift.Value);

            shift.Value = 1;
            priority.Value = 2;

            Assert.Equal(1, shift.Value);
            Assert.Equal(2, priority.Value);
            // nth-child counts from one, so option 3 is the one set by EnumRadio value 2.
            Assert.Equal("true", Attribute("#priority torvonix-core-controls-radiooption:nth-child(3)", "option-checked"));
        }

        [Fact]
        public void SetsTextInputsSearchBoxAndLocationAndReadsALabel()
        {
            var name = new Input<string>(Context(Input<string>.Selector, "name"));
            var search = new SearchBox(browser.Context(SearchBox.Selector));
            var position = new Location(browser.Context(Location.Selector));

            name.Value = "Valve 12";
            search.Value = "pump";
            Assert.True(search.IsClearButtonVisible);
            // Clearing empties the input and hides the clear button that typing had shown.
            search.ExecuteClearInput();
            position.XCoordinate = 4.25;
            position.YCoordinate = 8;

            Assert.Equal("Valve 12", name.Value);
            Assert.True(search.IsInputEmpty);
            Assert.False(search.IsClearButtonVisible);
            Assert.Equal("Search equipment", search.Placeholder);
            Assert.Equal("Equipment", new Label(browser.Context(Label.Selector)).Text);
            Assert.Equal(4.25, position.XCoordinate);
            Assert.Equal(8, position.YCoordinate);
            Assert.True(position.IsEnabled);
        }

        [Fact]
        public void StepsASpinnerAndEntersNumbersOnKeypads()
        {
            var quantity = new Spinner<int>(Context(Spinner<int>.Selector, "quantity"));
            var pad = new KeyPad<decimal>(browser.Context(KeyPad<decimal>.Selector));
            var batch = new SpinnerKeypad<int>(browser.Context(SpinnerKeypad<int>.Selector));

            quantity.IncrementValue();
            quantity.IncrementValue();
            quantity.DecrementValue();
            // The keypad takes a negative decimal and reads it back exactly.
            pad.Value = -12.5m;
            batch.Value = 42;

            // With Step 5, two increments and one decrement net one step up, ending at 15.
            Assert.Equal(15, quantity.Value);
            Assert.Equal(5, quantity.Step);
            Assert.Equal("pcs", quantity.Units);
            Assert.True(quantity.IsValueValid());
            Assert.Equal(-12.5m, pad.Value);
            Assert.True(pad.IsVisible);
            Assert.Equal(42, batch.Spinner.Value);
        }

        [Fact]
        public void AddsReadsAndRemovesTags()
        {
            var labels = new MultiStringInput(Context(MultiStringInput.Selector, "labels"));

            // Starts with the single tag alpha that the page provides.
            Assert.Equal(new[] { "alpha" }, labels.Value);

            labels.Value = new[] { "beta", "gamma", "delta" };
            // Removing index 1 drops gamma from beta, gamma, delta.
            labels.RemoveItemAtIndex(1);

            Assert.Equal(new[] { "beta", "delta" }, labels.Value);
        }

        [Fact]
        public void ReadsTheColourOfAPickerAndTheDateTimeAndZoneOfAViewer()
        {
            var tint = new ColorPicker(browser.Context(ColorPicker.Selector));
            var started = new DateTimeViewer(Context(DateTimeViewer.Selector, "started"));
            var due = new DateTimeViewer(Context(DateTimeViewer.Selector, "due"));

            Assert.Equal("rgb(30, 144, 255)", tint.Value);
            Assert.Equal("15/03/2024", started.Date);
            // The long time form keeps seconds, while the short form carries only hours and
            // minutes.
            Assert.Equal(new TimeSpan(14, 5, 9), started.TimeLong.TimeOfDay);
            Assert.Equal("UTC+01:00", started.TimeZone);
            Assert.Equal(new TimeSpan(8, 30, 0), due.TimeShort.TimeOfDay);
        }

        [Fact]
        public void DisabledControlsAndItemsKeepTheirValue()
        {
            var locked = new CheckBox(Context(CheckBox.Selector, "locked"));
            var frozen = new Switch(Context(Switch.Selector, "frozen"));
            var shift = new Radio(Context(Radio.Selector, "shift"));
            var fixedRadio = new Radio(Context(Radio.Selector, "fixed"));

            locked.Value = true;
            frozen.Value = false;
            // Night at index 2 is disabled, so shift stays at 0. The fixed radio is disabled as a
            // whole and keeps 1.
            shift.Value = 2;
            fixedRadio.Value = 0;

            Assert.True(locked.IsDisabled);
            Assert.False(locked.Value);
            Assert.True(frozen.isDisabled);
            Assert.True(frozen.Value);
            Assert.Equal(0, shift.Value);
            Assert.False(shift.IsDisabled);
            Assert.True(fixedRadio.IsDisabled);
            Assert.Equal(1, fixedRadio.Value);
        }

        [Fact]
        public void AnInputHandsItsValueToTheControlThatItsTypeNeeds()
        {
            var count = new Input<int>(Context(Input<int>.Selector, "count"));
            var active = new Input<bool>(Context(Input<bool>.Selector, "active"));
            var visible = new Input<bool>(Context(Input<bool>.Selector, "visible"));
            var aliases = new Input<string[]>(Context(Input<string[]>.Selector, "aliases"));
            var link = new Input<Uri>(Context(Input<Uri>.Selector, "link"));

            // Input<T> drives a different control depending on T: the int field takes a number,
            // and the two bool fields use different controls, active showing aria-checked on its
            // label div and visible a data-value on its input. The string[] field works as a tag
            // list, and the Uri field is only read back.
            count.Value = 12;
            active.Value = true;
            visible.Value = true;
            aliases.Value = new[] { "P7", "Main pump" };

            Assert.Equal(12, count.Value);
            Assert.True(active.Value);
            Assert.Equal("true", Attribute("#active label div", "aria-checked"));
            Assert.True(visible.Value);
            Assert.Equal("true", Attribute("#visible input", "data-value"));
            Assert.Equal(new[] { "P7", "Main pump" }, aliases.Value);
            Assert.Equal(new Uri("https://torvonix.example/plant/7"), link.Value);
            // Setting a List<int> value, here on the name field, throws NotImplementedException.
            Assert.Throws<NotImplementedException>(() => new Input<List<int>>(Context(Input<string>.Selector, "name")).Value = new List<int>());
        }

        [Fact]
        public void ASpinnerWithoutIconsStepsByTypingAndFlagsValuesOutOfRange()
        {
            var weight = new Spinner<decimal>(Context(Spinner<decimal>.Selector, "weight"));
            var quantity = new Spinner<int>(Context(Spinner<int>.Selector, "quantity"));

            // Without icons the spinner steps by typing: 1.5 plus one step gives 1.75, so its step
            // is 0.25.
            Assert.False(weight.HasIcons());
            weight.IncrementValue();
            Assert.Equal(1.75m, weight.Value);
            Assert.True(weight.IsValueValid());

            // 2.5 is out of range for weight. Quantity accepts 50, but one more step of 5 gives
            // 55, which is invalid and raises an error in its result popover, so its upper limit
            // lies between 50 and 54.
            weight.Value = 2.5m;
            quantity.Value = 50;
            Assert.False(weight.IsValueValid());
            Assert.True(quantity.IsValueValid());
            Assert.False(quantity.PopOverResultMessage.HasErrors());

            quantity.IncrementValue();
            Assert.Equal(55, quantity.Value);
            Assert.False(quantity.IsValueValid());
            Assert.True(quantity.PopOverResultMessage.HasErrors());
        }

        [Fact]
        public void ADecimalSpinnerReadsAndStepsItsValueOnAMachineWithACommaDecimalSeparator()
        {
            var weight = new Spinner<decimal>(Context(Spinner<decimal>.Selector, "weight"));
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // de-DE writes a comma as the decimal separator, yet the value still reads as 1.5,
                // and after stepping the input attribute stays "1.75" with a dot.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");

                Assert.Equal(1.5m, weight.Value);
                weight.IncrementValue();

                Assert.Equal("1.75", Attribute("#weight input", "value"));
                Assert.Equal(1.75m, weight.Value);
            }
            finally
            {
                // Restoring the culture stops the change from reaching the later tests in the
                // collection.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ASpinnerKeypadTypesIntoItsSpinnerOnceTheKeypadIsClosed()
        {
            var batch = new SpinnerKeypad<int>(browser.Context(SpinnerKeypad<int>.Selector));

            // The keypad is shown on load, and OK closes it.
            Assert.True(batch.KeyPadVisible());
            batch.ClickOKKey();
            Assert.False(batch.KeyPadVisible());

            // A 7 entered on the keypad reaches the spinner only after OK.
            batch.Value = 7;
            batch.ClickOKKey();

            Assert.Equal(7, batch.Spinner.Value);
        }
    }
}
