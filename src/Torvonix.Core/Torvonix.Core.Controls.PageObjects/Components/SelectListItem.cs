using System;
using System.Linq;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// PageObject for each SelectListItem.
    /// </summary>
    public class SelectListItem : BasePageObject
    {

        /// <summary>
        /// CSS selector used to detect if current page contains a SelectListItem control.
        /// </summary>
        public static string Selector
        {
            // The bare "li" matches every list item within whatever scope it is applied to.
            get { return $"li"; }
        }

        /// <summary>
        /// Getting the SelectListItem
        /// </summary>
        public string Text
        {
            get
            {
                return RootElement.FindElement(By.CssSelector(".torvonix-core-controls-select-list-item-content-inner-text")).Text;
            }
        }

        /// <summary>
        /// Getting the state of the item
        /// </summary>
        /// <value>
        /// The state of the item.
        /// </value>
        public StateType State
        {
            get
            {
                // The checks run in this order and the first hit wins, so a class holding both
                // "hidden" and "selected" reports HIDDEN. Contains is a substring test, so a class
                // such as "undone" also matches "done".
                if (RootElement.GetAttribute("class").Contains("hidden"))
                {
                    return StateType.HIDDEN;
                }
                else if (RootElement.GetAttribute("class").Contains("disabled"))
                {
                    return StateType.DISABLED;
                }
                else if (RootElement.GetAttribute("class").Contains("done"))
                {
                    return StateType.DONE;
                }
                else if (RootElement.GetAttribute("class").Contains("selected"))
                {
                    return StateType.SELECTED;
                }
                else
                {
                    // NOTDONE is the fallback when none of the four markers appears in the class.
                    return StateType.NOTDONE;
                }
            }
        }
        /// <summary>Getting the custom attribute of the item.</summary>
        /// <value>The custom attribute of the item.</value>
        public string CustomAttribute
        {
            get
            {
                // Returns null when the item has no data-custom attribute.
                return RootElement.GetAttribute("data-custom");
            }
        }

        /// <summary>
        /// Constructor for the SelectListItem control
        /// </summary>
        /// <param name="context">Instance of the current page.</param>
        public SelectListItem(PageContext context) : base(context) { }

        /// <summary>
        /// Constructor for the SelectListItem control for the Inner Pageobject
        /// </summary>
        /// <param name="driver">Instance of the current page.</param>
        /// <param name="rootElement"> Instance of the current Parent WebElement
        /// which is the new SelectListItem item we want to Create</param>
        public SelectListItem(IWebDriver driver, IWebElement rootElement) : base(driver, rootElement) { }

        /// <summary>
        /// Function that get the steps number from the SelectListItem control
        /// </summary>
        public int GetStepNumber()
        {
            // The label must be an integer in the current culture, with an optional sign and
            // surrounding whitespace. Empty or non-numeric text throws FormatException.
            return Int32.Parse(RootElement.FindElement(By.CssSelector(".torvonix-core-controls-select-list-steps-number")).Text);
        }
    }
}
