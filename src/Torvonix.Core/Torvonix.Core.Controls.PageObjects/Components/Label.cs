/*
 * Reads the visible text of a label component's root element; it has no other behaviour.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class Label : BasePageObject
    {
        public static string Selector
        {
            get { return "torvonix-core-controls-label"; }
        }

        public string Text
        {
            get { return RootElement.Text; }
        }

        public Label(PageContext context) : base(context) { }
    }
}
