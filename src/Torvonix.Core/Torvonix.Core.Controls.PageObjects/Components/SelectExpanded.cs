using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System.Collections.Generic;
using System.Linq;


namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// The information for each SelectExpandedItem
    /// </summary>
    public class SelectExpandedItem
    {
        /// <summary>
        /// The Element name
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// The second text info
        /// </summary>
        public string secondName { get; set; }
        /// <summary>
        /// The Element shared color
        /// </summary>
        public string color { get; set; }
        /// <summary>
        /// Whether the element was selected
        /// </summary>
        public bool selected { get; set; }

        /// <summary>
        /// Constructor for the item selected
        /// </summary>
        /// <param name="name">the object's name</param>
        /// <param name="secondName">the object's second name</param>
        /// <param name="color">the object shared color</param>
        /// <param name="selected">the object selection information</param>
        public SelectExpandedItem(string name, string secondName, string color, bool selected = false)
        {
            this.name = name;
            this.secondName = secondName;
            this.color = color;
            this.selected = selected;
        }
    }

    /// <summary>
    /// PageObject for SelectExpanded.
    /// For a working example please refer to the following test :
    /// <seealso cref="Page_PageComponents.Page_Controls.Controls.SelectExpanded"/>
    /// </summary>
    public class SelectExpanded : BasePageObject
    {
        /// <summary>
        /// CSS selector used to detect if current page contains a SelectExpanded control.
        /// </summary>
        public static string Selector
        {
            get { return $"torvonix-core-controls-select-expanded";}
        }

        /// <summary>
        /// Constructor for the SelectExpanded control
        /// </summary>
        /// <param name="context">Instance of the current page.</param>
        public SelectExpanded(PageContext context) : base(context)
        { }

        /// <summary>
        /// Function that selects an element in the SelectExpanded Control by its name
        /// </summary>
        /// <param name="name">The name of the element in the SelectExpanded Control</param>
        /// <param name="ignoreDataAlreadySelected">Flag to determine if to select the item even if its not selectable</param>
        public void SelectByName(string name, bool ignoreDataAlreadySelected = false)
        {
            // The lookup is retried through WaitFor until an li whose data-name equals name
            // exactly appears.
            var eltToBeSelected = WaitFor(_ => RootElement.FindElement(By.CssSelector($"li[data-name='{name}']")));
            // bool.Parse accepts only "true" or "false" in any letter case, and a missing
            // attribute makes it throw. Because of short-circuiting, the flag is not read at all
            // when ignoreDataAlreadySelected is set, and the item is clicked whatever its state.
            if (ignoreDataAlreadySelected || !bool.Parse(eltToBeSelected.GetAttribute("data-selection")))
            {
                Click(eltToBeSelected);
            }
        }
        
        /// <summary>
        /// function that gets the information of the items in the SelectExpanded control
        /// </summary>
        /// <returns>a list of the items in the SelectExpanded control</returns>
        public List<SelectExpandedItem> getItemsInfo()
        {
            // Every li under the root yields one item, in document order. A list with no li gives
            // an empty result.
            List<IWebElement> elements = RootElement.FindElements(By.CssSelector("li")).ToList();
            List <SelectExpandedItem> items = new List<SelectExpandedItem>();

            elements.ForEach(element =>
            {
                // The text element is required. An li without it throws and aborts the whole
                // listing.
                string name = element.FindElement(By.ClassName("torvonix-core-controls-select-expanded-item-text")).Text;
                // Second text and color are optional, and a missing one becomes an empty string
                // instead of an exception.
                IWebElement secondNameElement = FunctionUtil.GetElementOrNull(element, By.ClassName("torvonix-core-controls-select-expanded-item-second-text"));
                IWebElement colorElement = FunctionUtil.GetElementOrNull(element, By.ClassName("torvonix-core-controls-select-expanded-item-color"));

                string secondName = (secondNameElement != null) ? secondNameElement.Text : string.Empty;
                // This is the computed background-color as the browser reports it, not a class
                // name.
                string color = (colorElement != null) ? colorElement.GetCssValue("background-color") : string.Empty;

                // Every li must carry a data-selection of "true" or "false", or bool.Parse throws.
                items.Add(new SelectExpandedItem(name, secondName, color, bool.Parse(element.GetAttribute("data-selection"))));
            });

            return items;
        }

        /// <summary>
        /// Function that de-selects an element in the SelectExpanded Control by its name
        /// </summary>
        /// <param name="name">The name of the element in the SelectExpanded Control</param>
        public void DeselectByName(string name)
        {
            // Unlike SelectByName there is no wait, so the li must already exist. Only a "true"
            // flag triggers a click, which means deselecting an unselected item does nothing.
            var eltToBeSelected = RootElement.FindElement(By.CssSelector($"li[data-name='{name}']"));
            if (bool.Parse(eltToBeSelected.GetAttribute("data-selection")))
            {
                Click(eltToBeSelected);
            }
        }
    }
}
