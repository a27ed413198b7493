using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Dialog Component allows showing a component inside a Dialog.
    /// Will not work with Dialog Service, due to the fact that it doesn't render inside the main component
    /// Used for viewing object files (Audit Log).
    /// </summary>
    public class InBrowserDialogViewer : BasePageObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InBrowserDialogViewer "/> class.
        /// Constructor.
        /// </summary>
        /// <param name="context">
        /// Component params.
        /// </param>
        public InBrowserDialogViewer(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Gets the selector.
        /// </summary>
        public static string Selector => "torvonix-core-controls-inbrowserdialogviewer";

        /// <summary>
        /// Close the dialog.
        /// </summary>
        public void CloseDialog()
        {
            // If WaitForClickable yields null, no click is made and the dialog stays open.
            IWebElement closeElement = WaitForClickable(By.CssSelector("div.dialog-close"));

            if(closeElement != null)
            {
                Click(closeElement);
            }
        }
    }
}
