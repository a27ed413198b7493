/*
 * Reads and writes the text of a comments panel. Its textarea exists in the DOM only while the
 * panel is expanded, so each access opens the panel if needed and clicks its header again
 * afterwards.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class Comment : BasePageObject
    {
        public Comment(PageContext context) : base(context)
        {
        }

        public static string Selector => "torvonix-core-controls-comments";
        public virtual string Text
        {
            get
            {
                if (!IsCommentAreaOpen())
                    ToggleCommentArea();
                var text = this.RootElement.FindElement(By.CssSelector("torvonix-core-controls-panelbar-body textarea")).GetAttribute("value");
                ToggleCommentArea();
                return text;
            }

            set
            {
                if (!IsCommentAreaOpen())
                    ToggleCommentArea();
                // Clear and SendKeys each look the textarea up again, and the typed value replaces
                // any existing text.
                this.RootElement.FindElement(By.CssSelector("torvonix-core-controls-panelbar-body textarea")).Clear();
                this.RootElement.FindElement(By.CssSelector("torvonix-core-controls-panelbar-body textarea")).SendKeys(value);
                ToggleCommentArea();
            }
        }

        public bool IsCommentAreaOpen()
        {
            // Openness is judged by whether any textarea exists under the root, not by whether it
            // is visible.
            return this.RootElement.FindElements(By.CssSelector("torvonix-core-controls-panelbar-body textarea")).Count > 0;
        }

        public void ToggleCommentArea()
        {
            this.Click(this.RootElement.FindElement(By.CssSelector("torvonix-core-controls-panelbar-header")), false);
        }
    }
}
