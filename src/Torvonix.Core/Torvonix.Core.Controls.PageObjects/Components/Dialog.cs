using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Class that represents a Torvonix Dialog 
    /// </summary>
    public class Dialog : BasePageObject
    {
        /// <summary>
        /// Gets the html selector of the component.
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-dialog"; }
        }

        /// <summary>
        /// Gets the message element of the dialog 
        /// </summary>
        public IWebElement Message
        {
            // The attribute selector only matches when class is exactly "dialog-message". The same
            // rule holds for "dialog-sub-message" below.
            get { return RootElement.FindElement(By.CssSelector("div[class='dialog-message']")); }
        }

        /// <summary>
        /// Gets the submessage element of the dialog 
        /// </summary>
        public IWebElement SubMessage
        {
            get { return RootElement.FindElement(By.CssSelector("div[class='dialog-sub-message']")); }
        }

        /// <summary>
        /// Constructor for the Dialog
        /// </summary>
        public Dialog(PageContext context)
            : base(context) { }

        /// <summary>
        /// Check if the primary button is available
        /// </summary>
        /// <returns> true if the primry button is available and false otherwise</returns>
        public bool CheckIfPrimaryButtonIsAvailable()
        {
            // This only checks that the button is present in the DOM. It does not check that it is
            // visible or enabled.
            return ElementExistsInDom(By.CssSelector("footer .torvonix-btn-primary"));
        }

        /// <summary>
        /// Clicks the specified dialog button
        /// </summary>
        /// <param name="id">Dialog button id</param>
        /// <returns>True if the button was clicked, false otherwise</returns>
        public bool ClickButtonById(string id)
        {
            // The id is inserted into the selector as given, so it must not contain a single
            // quote. A null result from the wait is reported as false and nothing is clicked.
            IWebElement dialogButton = WaitForClickable(By.CssSelector(string.Format("button[id='{0}']", id)));
            if (dialogButton != null)
            {
                Click(dialogButton);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clicks the Ok dialog button 
        /// </summary>
        /// <returns>True if the button was clicked, false otherwise</returns>
        public virtual bool ClickOkButton()
        {
            return ClickButtonById("ok");
        }

        /// <summary>
        /// Clicks the Cancel dialog button
        /// </summary>
        /// <returns>True if the button was clicked, false otherwise</returns>
        public virtual bool ClickCancelButton()
        {
            return ClickButtonById("cancel");
        }

        /// <summary>
        /// Clicks the element containing the given text
        /// </summary>
        /// <returns>True if the element was clicked, false otherwise</returns>
        public bool ClickElement(string text)
        {
            // EscapeXPathText must return a complete XPath string literal, because its result is
            // concatenated directly into the expression. The first element in document order whose
            // text contains the value is clicked.
            IWebElement element = RootElement.FindElement(By.XPath(".//*[contains(text(), " + EscapeXPathText(text) + ")]"));
            if (element != null)
            {
                Click(element);
                return true;
            }

            return false;
        }
    }
}
