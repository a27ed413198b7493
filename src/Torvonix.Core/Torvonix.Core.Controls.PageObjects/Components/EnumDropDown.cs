/*
 * Wraps a nested dropdown component. Every action builds a fresh DropDown page object and hands
 * the call to it, so nothing is cached between calls.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System.Linq;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class EnumDropDown : BasePageObject
    {
        public static string Selector
        {
            get { return "torvonix-core-business-controls-enumdropdown"; }
        }
        public EnumDropDown(PageContext context) : base(context) { }

        private DropDown dropdown
        {
            get
            {
                return CreatePageObject<DropDown>();
            }
        }

        public void Ok()
        {
            dropdown.SelectOKButton();
        }
        public void ClearSelection()
        {
            dropdown.ClearSelection();
        }

        public void OpenDropDown()
        {
            dropdown.Open();
        }

        public void SelectByName (string name)
        {
            // Matches only an option whose whole text equals name exactly, found under a div
            // inside the dropdown menu list; a partial name matches nothing.
            dropdown.Select(By.XPath($".//ul[contains(@class, 'dropdown-menu')]/div/li/div[.='{name}']"));
        }
        public void SelectByIndex (int index)
        {
            dropdown.Select(index);
        }

    }
}
