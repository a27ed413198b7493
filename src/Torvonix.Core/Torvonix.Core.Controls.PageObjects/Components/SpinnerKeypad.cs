using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// PageObject for SpinnerKeypad.
    /// For a working example please refer to the following test :
    /// <see cref="Page_PageComponents.Page_Controls.Controls.SpinnerKeypad"/>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SpinnerKeypad<T> : BasePageObject
    {
        /// <summary>
        /// The spinner element inside the control.
        /// </summary>
        public Spinner<T> Spinner { get; set; }

        /// <summary>
        /// The keypad element inside the control.
        /// </summary>
        public KeyPad<T> Keypad { get; set; }

        /// <summary>
        /// Sets the value of the active element.
        /// </summary>
        /// <example>
        /// <code>
        /// spinnerKeypad.Value = 1;
        /// </code>
        /// </example>
        public T Value
        {
            set
            {
                // The keypad takes priority: a value goes to the spinner only when the keypad is
                // not visible. Visibility is checked again on every set.
                if (KeyPadVisible())
                {
                    Keypad.Value = value;
                }
                else
                {
                    Spinner.Value = value;
                }
            }
        }

        /// <summary>
        /// CSS selector used to detect if the current page contains a SpinnerKeypad control.
        /// </summary>
        public static string Selector
        {
            get { return $"torvonix-core-controls-spinnerkeypad"; }
        }

        #region Constructor
        /// <summary>
        /// SpinnerKeypad constructor
        /// </summary>
        /// <param name="context">page context.</param>
        public SpinnerKeypad(PageContext context) : base(context)
        {
            // Both sub-controls are built up front on the same context. KeyPadVisible decides on
            // each call which one receives input.
            Spinner = new Spinner<T>(context);
            Keypad = new KeyPad<T>(context);
        }
        #endregion Constructor

        #region Functions

        /// <summary>
        /// Function used to determine if the <see cref="KeyPad"/> is visible.
        /// </summary>
        /// <returns>True if the <see cref="KeyPad"/> is visible, False if not.</returns>
        public bool KeyPadVisible()
        {
            // Both conditions must hold: the container flag must read true, and the bottom panel
            // div must be in the DOM. bool.Parse throws if the flag is missing or is neither
            // "true" nor "false". The DOM check runs only when the flag is true.
            return bool.Parse(RootElement.FindElement(By.CssSelector(".torvonix-core-controls-spinnerKeyPad-container")).GetAttribute("data-bottom-visible"))
                && ElementExistsInDom(RootElement, By.CssSelector("div.torvonix-core-controls-spinnerKeyPad-bottom"));
        }

        /// <summary>
        /// Function that clicks on the OK Key, when the Keypad is displayed
        /// <see cref="KeyPad"/>
        /// </summary>
        public void ClickOKKey()
        {
            // This mirrors the Value setter: without a visible keypad, confirmation falls back to
            // submitting the spinner.
            if (KeyPadVisible())
            {
                Keypad.ClickOKKey();
            }
            else
            {
                Spinner.Submit();
            }
        }
        #endregion Functions
    }                       
}
