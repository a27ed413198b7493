/*
 * Base for context menus whose subclasses implement ClickItem; it supplies a CSS selector for a
 * menu by id and a helper that waits for an element by CSS.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public abstract class ContextMenu : BasePageObject
    {
        public abstract void ClickItem(string itemId);

        public static string Selector(string id)
        {
            return "div[class='k-animation-container'] div[role='menubar'] ul[id='" + id + "']";
        }

        public ContextMenu(PageContext context) : base(context)
        {
        }

        protected IWebElement getElement(string cssSelector)
        {
            return WaitFor(By.CssSelector(cssSelector));
        }
    }
}
