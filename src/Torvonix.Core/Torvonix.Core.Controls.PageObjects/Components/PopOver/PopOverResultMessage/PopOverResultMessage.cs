using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System;
using System.Collections.Generic;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Represents the pop over - result message component
    /// </summary>
    public class PopOverResultMessage : BasePageObject
    {
        /// <summary>
        /// Gets PopOver Instance
        /// </summary>
        public PopOver PopOver { get; private set; }

        /// <summary>
        /// Gets the content of the result message
        /// </summary>
        public readonly IList<BasePageObject> Content = new List<BasePageObject>();

        /// <summary>
        /// Gets the page object css selector
        /// </summary>
        public static string Selector
        {
            get
            {
                return "torvonix-core-controls-popOverResultMessage";
            }
        }

        /// <summary>
        /// Gets if currently has mobile resolution
        /// </summary>
        public bool IsMobile
        {
            get
            {
                // A missing .popover-wrapper throws NoSuchElementException. bool.Parse accepts
                // only "true" or "false" in any case, and throws when data-mobile is absent.
                return bool.Parse(RootElement.FindElement(By.CssSelector(".popover-wrapper")).GetAttribute("data-mobile"));
            }
        }

        /// <summary>
        /// Creates a new page object for the pop over - result message component
        /// </summary>
        /// <param name="context">The current page context</param>
        public PopOverResultMessage(PageContext context) : base(context)
        {
            // The context must be a PageContext<BasePageObject>; any other context type makes this
            // cast throw InvalidCastException.
            PopOver = CreatePageObject<PopOver>(Torvonix.Core.Controls.PageObjects.Components.PopOver.Selector, RootElement, ((PageContext<BasePageObject>)context).Content);
        }

        /// <summary>
        /// Waits for error to render
        /// </summary>
        /// <param name="timeout">Timeout (in seconds) to wait for the success</param>
        public void WaitForError(TimeSpan? timeout = null)
        {
            if (!timeout.HasValue) timeout = this.DefaultTimeout;

            // Polls HasErrors until it returns true; the wait ends only on success or on timeout.
            WaitFor(_ => { return this.HasErrors(); }, timeout.Value);
        }

        /// <summary>
        /// Determines whether messages are error messages.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the popover result message have error messages metadata; Otherwise, <c>false</c>.
        /// </returns>
        public bool HasErrors()
        {
            // This is a substring test on the class attribute, so any class name containing this
            // text also counts as an error.
            return PopOver.Body.GetAttribute("class").Contains("torvonix-core-controls-popoverresultmessage-content-error");
        }

        /// <summary>
        /// Determines whether messages are information messages.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the popover result message have information messages metadata; Otherwise, <c>false</c>.
        /// </returns>
        public bool HasInformation()
        {
            return PopOver.Body.GetAttribute("class").Contains("torvonix-core-controls-popoverresultmessage-content-info");
        }

        /// <summary>
        /// Opens Pop Up (It just opens the Pop Up if Mobile)
        /// </summary>
        /// <param name="index">The Pop Up index (in case the multiple exist)</param>
        public void OpenPopup(int index = 0)
        {
            // Replaces the popover found in the constructor, so HasErrors and HasInformation then
            // read the body of the popover at this index.
            PopOver = CreatePageObject<PopOver>(Torvonix.Core.Controls.PageObjects.Components.PopOver.Selector, RootElement, index: index);

            PopOver.Click();
        }
    }
}
