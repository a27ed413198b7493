namespace Torvonix.Core.Controls.PageObjects.Components
{
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;

    /// <summary>
    /// Represents the header of a wizard.
    /// </summary>
    /// <seealso cref="Torvonix.Core.PageObjects.BasePageObject" />
    public class WizardHeader : BasePageObject
    {
        /// <summary>
        /// Null until the first read; an empty title text is still cached.
        /// </summary>
        private string title;

        /// <summary>
        /// Gets the selector.
        /// </summary>
        public static string Selector => "torvonix-core-controls-wizard-header";

        /// <summary>
        /// Gets the title.
        /// </summary>

        public string Title
        {
            get
            {
                // Read from the page only on first access; later changes to the displayed title
                // are never seen by this instance.
                if (this.title == null)
                {
                    var titleElement = WaitFor(By.CssSelector("div.title div.text"));
                    this.title = titleElement.Text;
                }

                return this.title;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardHeader" /> class.
        /// </summary>
        /// <param name="context">The page context.</param>
        public WizardHeader(PageContext context) : base(context)
        {

        }
    }
}
