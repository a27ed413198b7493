namespace Torvonix.Core.Controls.PageObjects.Components
{
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;

    /// <summary>
    /// Zeus Location control.
    /// </summary>
    public class Location : BasePageObject
    {
        /// <summary>
        /// Creation selector.
        /// </summary>
        public static string Selector => "torvonix-core-controls-location";

        /// <summary>
        /// X positionCoordinate
        /// </summary>
        public double XCoordinate
        {
            get
            {
                // Reads the first input under the root. Parsing uses the current culture, so "1,5"
                // reads as 1.5 on a comma-decimal system.
                return double.Parse(this.RootElement.FindElement(By.CssSelector("input")).GetAttribute("value"));
            }
            set
            {
                // Clear runs before SendKeys so the new number replaces the old one instead of
                // being appended to it.
                this.RootElement.FindElement(By.CssSelector("input")).Clear();
                // ToString uses the current culture, matching the parse in the getter.
                this.RootElement.FindElement(By.CssSelector("input")).SendKeys(value.ToString());
            }
        }

        /// <summary>
        /// Y positionCoordinate
        /// </summary>
        public double YCoordinate
        {
            get
            {
                return double.Parse(this.RootElement.FindElement(By.CssSelector("input[data-value='YCoordinate']")).GetAttribute("value"));
            }
            set
            {
                this.RootElement.FindElement(By.CssSelector("input[data-value='YCoordinate']")).Clear();
                this.RootElement.FindElement(By.CssSelector("input[data-value='YCoordinate']")).SendKeys(value.ToString());
            }
        }

        /// <summary>
        /// Element is enabled?
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                // Only the X input is checked. The Y input's state is not consulted.
                return this.RootElement.FindElement(By.CssSelector("input[data-value='XCoordinate']")).Enabled;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Location"/> class.
        /// </summary>
        /// <param name="context">The <see cref="PageContext"/> instance.</param>
        public Location(PageContext context) : base(context)
        {
        }
    }
}
