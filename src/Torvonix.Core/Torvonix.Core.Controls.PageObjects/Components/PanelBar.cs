using System;
using System.Collections.Generic;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Represents a Torvonix Core PanelBar component
    /// </summary>
    public class PanelBar : BasePageObject
    {
        /// <summary>
        /// Gets the html selector of the component.
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-panelbar"; }
        }

        /// <summary>
        /// Gets the PanelBar Title
        /// </summary>
        public string PanelHeaderTitle
        {
            get
            {
                // Reads the first header item. WaitFor is used, so this can block until that item
                // appears.
                return WaitFor(By.CssSelector(".torvonix-core-controls-panelBar-header .torvonix-core-controls-panelBar-item .panelBar-item-text")).Text;
            }
        }

        /// <summary>
        /// Gets whether the menu is opened or not
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // Open means the body element exists in the DOM; its visibility is not checked.
                return ElementExistsInDom(By.CssSelector(".torvonix-core-controls-panelBar-body"));
            }
        }

        /// <summary>
        /// Gets the PanelBar id
        /// </summary>
        public string PanelHeaderID
        {
            get { return WaitFor(By.CssSelector(".torvonix-core-controls-panelBar-header .torvonix-core-controls-panelBar-item")).GetAttribute("data-id"); }
        }

        /// <summary>
        /// Initializes a new instance of the PanelBar class.
        /// </summary>
        public PanelBar(PageContext context) : base(context)
        { }

        /// <summary>
        /// Initializes a new instance of the PanelBar class.
        /// </summary>
        public PanelBar(IWebDriver driver, IWebElement rootElement) : base(driver, rootElement)
        { }

        /// <summary>
        /// Opens the PanelBar
        /// </summary>
        public void Open()
        {
            // The header click toggles the panel, so it happens only while the body is absent.
            // Otherwise it would close an open panel.
            if (!ElementExistsInDom(By.CssSelector(".torvonix-core-controls-panelBar-body")))
            {
                HeaderClick();
            }
        }

        /// <summary>
        /// Clicks the PanelBar header
        /// </summary>
        public void HeaderClick()
        {
            Click(By.CssSelector(".torvonix-core-controls-panelBar-header"));
        }

        /// <summary>
        /// Clicks the expander.
        /// </summary>
        public void ExpanderClick()
        {
            Click(By.CssSelector(".torvonix-core-controls-panelBar-header .expander"));
        }

        /// <summary>
        /// Clicks the action
        /// </summary>
        public void actionClick()
        {
            Click(By.CssSelector("torvonix-core-controls-panelbar-header div.action"));
        }

        /// <summary>
        /// Opens the specified submenu
        /// </summary>
        /// <param name="subMenuId">the name of the submenu to open</param>
        public void OpenSubMenu(string subMenuId)
        {
            WebDriverWait wait = new WebDriverWait(Driver, DefaultTimeout);
            
            if (!ElementExistsInDom(RootElement, By.CssSelector(".torvonix-core-controls-panelBar-body")))
            {
                Open();
            }

            // subMenuId goes into a quoted attribute selector without escaping. FindElement throws
            // when no item has that data-id.
            Click(RootElement.FindElement(By.CssSelector(".torvonix-core-controls-panelBar-body .torvonix-core-controls-panelBar-item[data-id='" + subMenuId + "']")));

            // Searches the whole document, not RootElement, so the body of any panel bar on the
            // page satisfies this wait.
            wait.Until(driver => driver.FindElement(By.CssSelector(".torvonix-core-controls-panelBar-body")));
        }

        /// <summary>
        /// Gets the items from panelbar
        /// </summary>
        public string[] GetItems()
        {
            // Always leaves the panel closed afterwards, even if it was open before the call.
            Open();
            var items = RootElement.FindElements(By.CssSelector(".torvonix-core-controls-panelBar-item"));
            var res = new List<string>();

            // Starts at 1 because the selector also matches the header item, which comes first in
            // document order.
            for (var i = 1; i < items.Count; i++)
            {
                res.Add(items[i].Text);
            }
            Close();

            return res.ToArray();
        }

        /// <summary>
        /// Closes the panel bar
        /// </summary>
        private void Close()
        {
            if (ElementExistsInDom(By.CssSelector(".torvonix-core-controls-panelBar-body")))
            {
                Click(RootElement.FindElement(By.CssSelector(".torvonix-core-controls-panelBar-header")));
            }
        }

        /// <summary>
        /// Wait for panelbar to open up
        /// </summary>
        public bool WaitForOpen()
        {
            try
            {
                // Any exception, including a timeout, is reported as false.
                return WaitFor(_ => IsOpen);
            }
            catch(Exception)
            {
                return false;
            }
        }
    }
}
