namespace Torvonix.Core.Controls.PageObjects.Components
{
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;

    /// <summary>
    /// This class represents the implementation of Zeus CheckBox control.
    /// </summary>
    public class CheckBox : BasePageObject, IInput<bool>
    {
        /// <summary>
        /// The selector to use to access this element in the code.
        /// </summary>
        public static string Selector => "torvonix-core-controls-checkbox";

        /// <summary>
        /// Indicates if the checkbox is checked.
        /// </summary>
        public bool IsChecked => bool.Parse(this.RootElement.FindElement(By.CssSelector("label div")).GetAttribute("aria-checked"));

        /// <summary>
        /// Indicates if the checkbox is disabled.
        /// </summary>
        public bool IsDisabled => bool.Parse(this.RootElement.FindElement(By.CssSelector("label div")).GetAttribute("aria-disabled"));

        /// <summary>
        /// Gets the <see cref="CheckBox"/> value.
        /// </summary>
        public bool Value
        {
            // Same parsing as IsChecked: throws when aria-checked is missing or is not "true" or
            // "false".
            get
            {
                return bool.Parse(this.RootElement.FindElement(By.CssSelector("label div")).GetAttribute("aria-checked"));
            }
            set
            {
                // Equivalent to value != IsChecked. The checkbox is clicked only when its state
                // differs, so setting the current value does nothing.
                if ((value && !this.IsChecked) || (!value && this.IsChecked))
                {
                    this.ToggleCheckbox();
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="CheckBox"/> label.
        /// </summary>
        public string Label
        {
            get
            {
                return this.RootElement.FindElement(By.CssSelector("label div[data-role='label']")).Text;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBox"/> class.
        /// </summary>
        /// <param name="context">The Page Context.</param>
        public CheckBox(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Toggles the checkbox.
        /// </summary>
        public void ToggleCheckbox()
        {
            // Clicking the label toggles the state; the inner div only carries the aria
            // attributes.
            this.Click(this.RootElement.FindElement(By.CssSelector("label")));
        }
    }
}
