using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Open In New Page DataGrid Context Menu Component's Page Object
    /// </summary>
    public class OpenInNewPageDataGridContextMenu : OpenInNewPageContextMenu
    {
        /// <summary>
        /// _Returns_ the _Context_Menu_'s selector
        /// </summary>
        /// <returns>The Selector</returns>
        new public static string Selector(string id)
        {
            // The id is concatenated inside single quotes without escaping. This hides the base
            // Selector and matches a ul by data-id inside a menubar within a k-animation-container
            // div.
            return "div[class='k-animation-container'] div[role='menubar'] ul[data-id='" + id + "']";
        }

        /// <summary>
        /// Open In New Page DataGrid Context Menu Page Object Definition
        /// </summary>
        /// <param name="context">Page Context</param>
        public OpenInNewPageDataGridContextMenu(PageContext context) : base(context) { }

        /// <summary>
        /// Click Item By ID
        /// </summary>
        /// <param name="itemId">Item Id</param>
        public override void ClickItem(string itemId)
        {
            // Here the data-id is matched on a ul element, not on an item div.
            Click(getElement(string.Format("ul[data-id='{0}']", itemId)));
        }

        public void ClickItemLi()
        {
            // No id filter is applied. The li is whatever getElement resolves first.
            Click(getElement("li"));
        }
    }
}
