/*
 * Reads and writes comment text through a dialog's textarea, and every get or set ends by clicking
 * the dialog's "submit" button.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class CommentModal : Comment
    {
        public CommentModal(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Gets the selector.
        /// </summary>
        public static new string Selector => "torvonix-core-controls-comments";

        /// <summary>
        /// Builds a new Dialog page object on every access, found from the driver rather than under
        /// this component's root.
        /// </summary>
        public Dialog Dialog { get => CreatePageObject<Dialog>(Driver); }

        public override string Text {
            get
            {
                var textArea = Dialog.RootElement.FindElement(By.CssSelector("textarea"));
                // The value is captured before CloseDialog runs, because reading Text also submits
                // the dialog and so changes it.
                var value = textArea.GetAttribute("value");
                CloseDialog();

                return value;

            }
            set
            {
                Dialog.RootElement.FindElement(By.CssSelector("textarea")).Clear();
                Dialog.RootElement.FindElement(By.CssSelector("textarea")).SendKeys(value);
                CloseDialog();
            }
        }

        public void CloseDialog()
        {
            Dialog.ClickButtonById("submit");
        }
    }
}
