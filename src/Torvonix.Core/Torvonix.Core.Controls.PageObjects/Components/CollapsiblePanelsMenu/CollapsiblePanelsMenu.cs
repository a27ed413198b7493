using System;
using System.Collections.Generic;
using System.Linq;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// CollapsiblePanelsMenu page object 
    /// </summary>
    public class CollapsiblePanelsMenu : BasePageObject
    {
        public static string Selector => "torvonix-core-controls-collapsible-panels-menu";

        public CollapsiblePanelsMenu(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Gets a section with the specified id
        /// </summary>
        /// <param name="id">The Section ID</param>
        /// <returns></returns>
        private IWebElement getSection(string id)
        {
            // The id goes inside single quotes unescaped. FindElement throws
            // NoSuchElementException when no section has this id.
            return RootElement.FindElement(By.CssSelector($"torvonix-core-controls-collapsible-panels-menu-panel-bar[section-id='{id}']"));
        }

        /// <summary>
        /// Gets a section header
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private IWebElement getSectionHeader(string id)
        {
            return getSection(id).FindElement(By.CssSelector("torvonix-core-controls-panelbar"));
        }

        /// <summary>
        /// Gets the ids of the contained sections
        /// </summary>
        /// <returns>The list of contained sections ids</returns>
        public List<string> GetSectionIds()
        {
            // Sections without a non-blank section-id are left out. The attribute is read once to
            // filter and again to select.
            return RootElement.FindElements(By.CssSelector("torvonix-core-controls-collapsible-panels-menu-panel-bar"))
                .Where(element => !String.IsNullOrWhiteSpace(element?.GetAttribute("section-id")))
                .Select(element => element.GetAttribute("section-id"))
                .ToList();
        }

        /// <summary>
        /// Expands the specified section
        /// </summary>
        /// <param name="id">the Section ID</param>
        public void ExpandSection(string id)
        {
            // Clicks only when the state differs, so expanding an already expanded section does
            // nothing. ToogleSection itself always clicks.
            if (!IsExpanded(id))
                ToogleSection(id);
        }

        /// <summary>
        /// Collpases a specified section
        /// </summary>
        /// <param name="id">the Section ID</param>
        public void CollsapseSection(string id)
        {
            if (IsExpanded(id))
                ToogleSection(id);
        }

        /// <summary>
        /// Toggles the section specified expanded/collapsed state
        /// </summary>
        /// <param name="id">the Section ID</param>
        public void ToogleSection(string id)
        {
            getSectionHeader(id).Click();
        }

        /// <summary>
        /// States if a section is expanded
        /// </summary>
        /// <param name="id">the Section ID</param>
        /// <returns>True if a section is expanded, otherwise false</returns>
        public bool IsExpanded(string id)
        {
            // Expanded means the class attribute contains "isExpanded" as a substring.
            return getSectionHeader(id).GetAttribute("class").Contains("isExpanded");
        }


    }
}
