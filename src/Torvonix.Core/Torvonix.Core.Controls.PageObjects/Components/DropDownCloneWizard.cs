/*
 * Adds a numeric spinner inside the open dropdown menu container: its text is read from or written
 * into the input's value, and an OK button in the same container is pressed to confirm.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class DropDownCloneWizard : DropDown
    {
        public DropDownCloneWizard(PageContext context) : base(context)
        {
        }

        public string Value {
            get {
                return DropdownMenuContainer.FindElement(By.CssSelector(".spinner-input input")).GetAttribute("value");
            }
            set
            {
                // Waits for the spinner input to be clickable, then clears it before typing, so
                // the new text replaces the old value instead of being appended to it.
                var numericEntry = DropdownMenuContainer.FindElement(By.CssSelector(".spinner-input input"));
                WaitForClickable(numericEntry);
                numericEntry.Clear();
                numericEntry.SendKeys(value.ToString());
            }
        }

        public void SelectOKButton()
        {

            Click(By.CssSelector(".torvonix-btn-primary"), DropdownMenuContainer);
        }
    }
}
