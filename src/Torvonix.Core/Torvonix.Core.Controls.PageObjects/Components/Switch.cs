using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// PageObject for Switch.
    /// For a working example please refer to the following test :
    /// <see cref="Page_PageComponents.Page_Controls.Controls.Switch"/>
    /// </summary>
    public class Switch : BasePageObject, IInput<bool>
    {

        /// <summary>
        /// CSS selector used to detect if current page contains a Switch control.
        /// </summary>
        public static string Selector
        {
            get { return $"torvonix-core-controls-switch"; }
        }

        /// <summary>
        /// Getter for the value of the Switch control
        /// </summary>
        public bool Value
        {
            get
            {
                // The getter and IsSwitchOn read the same data-value attribute of the inner input.
                // It must be "true" or "false", or bool.Parse throws.
                return bool.Parse(RootElement.FindElement(By.CssSelector("input")).GetAttribute("data-value"));
            }
            set
            {
                // A click happens only when the requested state differs from the current one.
                // Setting the state the switch already has does nothing.
                if ((value && !IsSwitchOn) || (!value && IsSwitchOn))
                {
                    // This clicks the element with class "switch", not the input whose data-value
                    // is read back.
                    this.Click();
                }
            }
        }

        /// <summary>
        /// Getter to know which state the switch is
        /// </summary>
        public bool IsSwitchOn
        {
            get { return bool.Parse(RootElement.FindElement(By.CssSelector("input")).GetAttribute("data-value")); }
        }

        /// <summary>
        /// Getter for the switch control is disabled or not
        /// </summary>
        public bool isDisabled
        {
            get { 
                try
                {
                    bool isDisabled;
                    // Selenium reports the boolean disabled attribute as "true" or null. Null
                    // fails TryParse and leaves isDisabled false.
                    bool.TryParse(RootElement.FindElement(By.CssSelector("input")).GetAttribute("disabled"), out isDisabled);
                    return isDisabled;
                }
                catch
                {
                    // Any exception, such as a missing input, is reported as not disabled.
                    return false;
                }
            }
        }

        #region Constructor
        /// <summary>
        /// Constructor for the Switch control
        /// </summary>
        /// <param name="context">Instance of the current page.</param>
        public Switch(PageContext context) : base(context) { }
        #endregion Constructor

        /// <summary>
        /// Method that simulates the click in the switch
        /// </summary>
        public void Click()
        {
            base.Click(RootElement.FindElement(By.ClassName("switch")));
        }

        /// <summary>
        /// Getter that gets the label of the switch
        /// </summary>
        public string Label
        {
            get
            {
                return RootElement.FindElement(By.CssSelector("label")).Text;
            }
        }
    }
}
