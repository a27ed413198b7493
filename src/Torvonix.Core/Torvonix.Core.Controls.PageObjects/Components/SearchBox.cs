using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System.Threading;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// PageObject for SearchBox.
    /// For a working example please refer to the following test :
    /// <see cref="Page_PageComponents.Page_Controls.Controls.SearchBox"/>
    /// </summary>
    public class SearchBox : BasePageObject, IInput<string> 
    {
        /// <summary>
        /// CSS selector used to detect if current page contains a Search Box control.
        /// </summary>
        public static string Selector
        {
            get { return $"torvonix-core-controls-searchBox"; }
        }

        /// <summary>
        /// Getter for the searchText of the SearchBox control
        /// </summary>
        /// 
        public string Value
        {
            // The value attribute reflects what is currently typed in the input.
            get { return RootElement.FindElement(By.CssSelector("input")).GetAttribute("value"); }
            set { var input = RootElement.FindElement(By.CssSelector("input"));
                // Clearing and typing start only once the input is clickable.
                WaitForClickable(input);
                input.Clear();
                // A null value throws NullReferenceException here.
                input.SendKeys(value.ToString());
                Thread.Sleep(300);
            }
        }

        /// <summary>
        /// Getter the placeholder text of the SearchBox control
        /// </summary>
        public string Placeholder
        {
            get { return RootElement.FindElement(By.CssSelector("input")).GetAttribute("placeholder"); }
        }

        #region Constructor
        /// <summary>
        /// xConstructor for the SearchBox control
        /// </summary>
        /// <param name="context">Instance of the current page.</param>
        public SearchBox(PageContext context) : base(context) { }
        #endregion Constructor

        /// <summary>
        /// Method to get if the SearchBox input is empty
        /// </summary>
        public bool IsInputEmpty
        {
            // Reads the value attribute, so an empty input gives length 0.
            get { return RootElement.FindElement(By.CssSelector("input")).GetAttribute("value").Length == 0; }
        }

        /// <summary>
        /// Method to call for clicking on the X button for cleaning the input box
        /// </summary>
        public void ExecuteClearInput()
        {
            // Throws NoSuchElementException when the clear icon is not rendered;
            // IsClearButtonVisible can be checked first.
            Click(RootElement.FindElement(By.CssSelector("span.icon-core-st-sm-close")));
        }

        /// <summary>
        /// Method to check if the X button for cleaning is visible
        /// </summary>
        public bool IsClearButtonVisible
        {
            // Checks presence in the DOM only, not whether the icon is displayed.
            get { return ElementExistsInDom(By.CssSelector(".icon-core-st-sm-close")); }
        }
    }
}
