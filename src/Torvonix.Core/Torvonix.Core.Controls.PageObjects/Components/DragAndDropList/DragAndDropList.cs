using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Drag And Drop List Page Object
    /// </summary>
    public class DragAndDropList : BasePageObject
    {
        /// <summary>
        /// Return Page Object Selector
        /// </summary>
        public static string Selector
        {
            get
            {
                return "torvonix-core-controls-dragAndDropList";
            }
        }

        /// <summary>
        /// Create the Drag And Drop Page Object
        /// </summary>
        /// <param name="context">Page Context</param>
        public DragAndDropList(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Get items 
        /// </summary>
        /// <typeparam name="T">The type of the component</typeparam>
        /// <param name="cssselector">selector</param>
        public virtual List<T> getItems<T>(string cssselector) where T : BasePageObject
        {
            // Returns an empty list, never null, when nothing matches.
            var list = new List<T>();
            // The search covers only descendants of this list's root element.
            ReadOnlyCollection<IWebElement> elements = RootElement.FindElements(By.CssSelector(cssselector));

            foreach (IWebElement element in elements)
            {
                element.GetAttribute("textContent");
                // T must have a public constructor taking the driver and the element, as
                // SideBarItem does. Otherwise Activator throws at runtime.
                list.Add((T)Activator.CreateInstance(typeof(T), new object[] { Driver, element }));
            }

            return list;
        }
    }
}
