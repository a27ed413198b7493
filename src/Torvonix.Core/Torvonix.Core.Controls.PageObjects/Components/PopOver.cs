using System.Collections.Generic;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
using System.Linq;
using System;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Represents a Torvonix Core PopOver component
    /// </summary>
    public class PopOver : BasePageObject
    {
        /// <summary>
        /// Gets or sets the content of the popover.
        /// </summary>
        public readonly IList<BasePageObject> Content = new List<BasePageObject>();

        /// <summary>
        /// Specifies the CSS selector of the title.
        /// </summary>
        private readonly string TITLE_CSS_SELECTOR = ".torvonix-core-controls-popover-title-container";

        /// <summary>
        /// Gets the Title of PopOver
        /// </summary>
        public string Title
        {
            get
            {
                try
                {
                    // Null when the title container is missing. Body itself can still throw while
                    // waiting for the popover body.
                    return Body.FindElement(By.CssSelector(TITLE_CSS_SELECTOR)).Text;
                }
                catch (NoSuchElementException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the anchor of popover
        /// </summary>
        public IWebElement Anchor
        {
            get { return RootElement.FindElement(By.CssSelector(".popover-anchor")); }
        }

        /// <summary>
        /// Gets the body of the popOver
        /// </summary>
        public IWebElement Body
        {
            get
            {
                // The body is searched from the document's body tag, not RootElement, and is tied
                // to this instance only through the anchor's data-id.
                IWebElement body = Driver.FindElement(By.TagName("body"));
                string popoverId = PopOverId;
                // The id is inserted into the attribute selector without quotes, so it must be a
                // valid CSS identifier for this selector to parse.
                return WaitFor(By.CssSelector(string.Format(".torvonix-core-controls-popover-body[data-id={0}]", popoverId)), body);
            }
        }

        /// <summary>
        /// Gets the Popover id 
        /// </summary>
        public string PopOverId
        {
            get { return Anchor.GetAttribute("data-id"); }
        }

        /// <summary>
        /// Gets whether the PopOver is open or not
        /// </summary>
        public bool IsPopOverOpen
        {
            // A substring match on the class attribute, so any longer class name containing this
            // text also counts as open.
            get { return Body.GetAttribute("class").Contains("torvonix-core-controls-popover-visible"); }
        }

        /// <summary>
        /// Gets the html selector of the component.
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-popOver"; }
        }

        /// <summary>
        /// Constructor for the popover
        /// </summary>
        public PopOver(PageContext context)
            : base(context)
        {
            // ToList copies the content, so later changes to context.Content do not reach this
            // popover.
            if (context.Content != null)
                Content = context.Content.ToList();
        }

        /// <summary>
        /// Simulates clicking close button on Popover
        /// </summary>
        public void CloseBody()
        {
            if (IsPopOverOpen)
            {
                // Does nothing when the popover is closed. IsPopOverOpen and Body each repeat the
                // anchor lookup and the wait.
                Body.FindElement(By.CssSelector(".torvonix-core-controls-popover-close-icon")).Click();
            }
        }
    }
}
