using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Class that represents a Torvonix Keypad 
    /// </summary>
    public class KeyPad<T> : BasePageObject, IInput<T>
    {
        /// <summary>
        /// Gets the html selector of the component.
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-keypad"; }
        }

        /// <summary>
        /// Gets or sets the KeyPad value
        /// </summary>
        public T Value
        {
            get
            {
                /* Whenever we set the value, we need to keep track of it on the inner input element since the only API we have is to append either one digit or decimal separator. */
                string value = RootElement.FindElement(By.CssSelector("input")).GetAttribute("value");
                // The value is read back as text from the inner input and parsed by T's type code.
                // Only int, long and decimal are supported, and any other T throws. Parsing uses
                // the current culture, and text that doesn't parse as T throws.
                switch (Type.GetTypeCode(typeof(T)))
                {
                    case TypeCode.Int32:
                        return (T)((object)int.Parse(value));
                    case TypeCode.Int64:
                        return (T)((object)long.Parse(value));
                    case TypeCode.Decimal:
                        return (T)((object)decimal.Parse(value));
                    default:
                        throw new NotImplementedException(string.Format("Keypad doesn't support {0} type", typeof(T).FullName));
                }
            }
            // The keys can only append, so the value is cleared first. Otherwise setting 12 over
            // an existing 5 would give 512. For example, -12.5 becomes the clicks negate, 1, 2,
            // dot, 5.
            set
            {
                /* Clear any previously set value */
                ClickCKey();
                /* Append digits */
                SetNumber(value.ToString());
            }
        }

        /// <summary>
        /// Get KeyPad component visibility state
        /// </summary>
        public bool IsVisible
        {
            // Visibility comes from the inner div, not the root. FindElement throws if that div is
            // absent rather than returning false.
            get { return RootElement.FindElement(By.CssSelector("div.torvonix-core-controls-keyPad")).Displayed; }
        }

        /// <summary>
        /// Automatically sends a series of digit value clicks to completely set the KeyPad value
        /// </summary>
        /// <param name="v">Digit value as a string on which separate characters will be parsed and clicks sent in series.<br />
        /// At the moment only supports digits (0-9), decimal separators ('.' and ',') and '-' (negate).
        /// </param>
        private void SetNumber(String v)
        {
            // Each character becomes exactly one click, in string order. Any character other than
            // a digit, '.', ',' or '-' (a group separator, say) reaches int.Parse and throws
            // FormatException.
            foreach (char c in v)
            {
                switch (c)
                {
                    case '-':
                        ClickNegateKey();
                        break;
                    // ToString on the setter's value follows the current culture, so both
                    // separators map to the single decimal key.
                    case ',':
                    case '.':
                        ClickDotKey();
                        break;
                    default:
                        ClickNumber(int.Parse(c.ToString()));
                        break;

                }
            }
        }

        /// <summary>
        /// Keypad component constructor
        /// </summary>
        public KeyPad(PageContext context)
            : base(context)
        { }

        /// <summary>
        /// Click the 'C' (CE)
        /// </summary>
        public void ClickCKey()
        {
            Click(RootElement.FindElement(By.CssSelector("td[data-value='clear']")));
        }

        /// <summary>
        /// Click the 'Delete'
        /// </summary>
        public void ClickDelKey()
        {
            Click(RootElement.FindElement(By.CssSelector("td[data-value='backspace']")));
        }

        /// <summary>
        /// Click the 'Ok'
        /// </summary>
        public void ClickOKKey()
        {
            Click(RootElement.FindElement(By.CssSelector("td[data-value='ok']")));
        }

        /// <summary>
        /// Click the '.'
        /// </summary>
        public void ClickDotKey()
        {
            Click(RootElement.FindElement(By.CssSelector("td[data-value='decimalSeparator']")));
        }

        /// <summary>
        /// Click the '-'
        /// </summary>
        public void ClickNegateKey()
        {
            RootElement.FindElement(By.CssSelector("td[data-value='negate']")).Click();
        }

        /// <summary>
        /// Click the intended number
        /// </summary>
        public void ClickNumber(int number)
        {
            // The number is inserted into the selector as written. For example, 7 gives
            // td[data-value='7'], so only 0 to 9 match a key.
            Click(RootElement.FindElement(By.CssSelector("td[data-value='" + number + "']")));
        }

        /// <summary>
        /// States wheter the OK button is disabled
        /// </summary>
        /// <returns>True if the button is disabled and false otherwise</returns>
        public bool IsOkButtonDisabled()
        {
            // This is true whenever an element with this class exists in the DOM, whether or not
            // it is displayed.
            return ElementExistsInDom(By.CssSelector(".ok-disabled"));
        }

        /// <summary>
        /// States wheter the OK button is removed
        /// </summary>
        /// <returns>True if the button is removed and false otherwise</returns>
        public bool IsOkButtonRemoved()
        {
            return ElementExistsInDom(By.CssSelector(".ok-removed"));
        }

        /// <summary>
        /// States wheter the point button is disabled
        /// </summary>
        /// <returns>True if the button is disabled and false otherwise</returns>
        public bool IsPointButtonDisabled()
        {
            return ElementExistsInDom(By.CssSelector(".point-disabled"));
        }
    }
}
