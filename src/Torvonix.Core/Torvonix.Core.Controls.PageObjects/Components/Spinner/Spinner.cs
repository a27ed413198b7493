/*
 * Generic numeric input page object. Value reads the input's value attribute and converts it to T,
 * supporting only int, long and decimal, and writes by clearing the field and typing the value in
 * invariant culture. Step uses the same conversion on data-step. Increment and decrement click the
 * arrow buttons when the input has the with-icons class, and otherwise type Value plus or minus
 * Step.
 */
using OpenQA.Selenium;
using System;
using System.Globalization;
using System.Linq;
using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
	public class Spinner<T> : BasePageObject, IInput<T>
	{
        public static string Selector => "torvonix-core-controls-spinner";

        public T Value
		{
			get
			{
                string valueStr = WaitFor(driver =>
				{
					return RootElement.FindElement(By.CssSelector("input")).GetAttribute("value");
				});
                object value;

                // The type code picks the parser, and empty text becomes 0 for every supported
                // type, so "" read into Spinner<decimal> gives 0m.
                TypeCode typeCode = Type.GetTypeCode(typeof(T));

                switch (typeCode)
                {

                    case TypeCode.Int32:
                        // Int32 parses with NumberStyles.Number in invariant culture, so "1,000"
                        // gives 1000. Int64 uses the current culture and the default integer
                        // style, so the same text throws there.
                        value = !string.IsNullOrEmpty(valueStr) ? int.Parse(valueStr, NumberStyles.Number, CultureInfo.InvariantCulture) : 0;
                        break;
                    case TypeCode.Int64:
                        value = !string.IsNullOrEmpty(valueStr) ? long.Parse(valueStr) : 0;
                        break;
                    case TypeCode.Decimal:
                        value = !string.IsNullOrEmpty(valueStr) ? decimal.Parse(valueStr, CultureInfo.InvariantCulture) : 0;
                        break;
                    default:
                        throw new NotImplementedException($"Spinner doesn't support {typeof(T).FullName} type");
                }

                // Each branch boxes a value of exactly T's type, because the conditional widens
                // the literal 0, so the cast back to T succeeds.
                return (T)(dynamic)value;
            }
			set
			{
                IWebElement spinnerInput = RootElement.FindElement(By.CssSelector("input"));
                spinnerInput.Clear();
                // Clear followed by SendKeys replaces the field's text. Invariant formatting types
                // a decimal 2.5 as "2.5".
                spinnerInput.SendKeys(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
        }
		/// <summary>
		/// Goes through ParseStringValue, the same conversion as Value, so a missing data-step
		/// gives 0.
		/// </summary>
		public T Step { get { return ParseStringValue(RootElement.FindElement(By.CssSelector("input")).GetAttribute("data-step")); } }
		public string Placeholder { get { return RootElement.FindElement(By.CssSelector("input")).GetAttribute("placeholder"); } }
		public string Units { get { return RootElement.FindElement(By.CssSelector(".units")).Text; } }

		public PopOverResultMessage PopOverResultMessage
		{ get { return CreatePageObject<PopOverResultMessage>(); } }

        public Spinner(PageContext context) : base(context)
        {

        }

        public void IncrementValue()
        {
			// With icons, the page's own button changes the value. Without them the new value is
			// computed here, so Value 5 with Step 2 types 7.
			if (HasIcons())
				Click(RootElement.FindElement(By.CssSelector("div[data-action='increase']")));
			else
				Value = (dynamic)Value + (dynamic)Step;
		}

		public void DecrementValue()
		{
			// Mirrors IncrementValue: without icons, Value 5 with Step 2 types 3.
			if (HasIcons())
				Click(RootElement.FindElement(By.CssSelector("div[data-action='decrease']")));
			else
				Value = (dynamic)Value - (dynamic)Step;
		}

		public bool HasIcons()
		{
			// The class list is split on single spaces and compared as whole words, so
			// "with-icons" matches but "with-icons-large" does not.
			return RootElement.FindElement(By.CssSelector("input")).GetAttribute("class").Split(' ').Contains("with-icons");
		}

		public bool IsValueValid()
		{
			// The value counts as valid exactly when no ".text-input-error" element exists.
			return !ElementExistsInDom(By.CssSelector(".text-input-error"));
		}

		public void Submit()
		{
			RootElement.FindElement(By.CssSelector("input")).SendKeys(Keys.Enter);
		}

		/// <summary>
		/// Uses the same conversion rules as the Value getter, including the culture difference for
		/// Int64 and the exception for an unsupported T.
		/// </summary>
		private T ParseStringValue(string valueStr)
		{
			object value;

			TypeCode typeCode = Type.GetTypeCode(typeof(T));

			switch (typeCode)
			{
				case TypeCode.Int32:
					value = !string.IsNullOrEmpty(valueStr) ? int.Parse(valueStr, NumberStyles.Number, CultureInfo.InvariantCulture) : 0;
					break;
				case TypeCode.Int64:
					value = !string.IsNullOrEmpty(valueStr) ? long.Parse(valueStr) : 0;
					break;
				case TypeCode.Decimal:
					value = !string.IsNullOrEmpty(valueStr) ? decimal.Parse(valueStr, CultureInfo.InvariantCulture) : 0;
					break;
				default:
					throw new NotImplementedException($"Spinner doesn't support {typeof(T).FullName} type");
			}

			return (T)(dynamic)value;
		}
	}
}
