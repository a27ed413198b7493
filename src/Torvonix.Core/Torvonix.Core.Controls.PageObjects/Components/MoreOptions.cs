using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System.Linq;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Represents a More Options widget that encapsulates dropdown options
    /// </summary>
    public class MoreOptions : BasePageObject
    {
        public static string Selector
        {
            get { return "torvonix-core-controls-moreOptions"; }
        }

        /// <summary>
        /// A new lookup on every access, with a zero timeout; NumberOfOptions treats a null result
        /// as no options.
        /// </summary>
        private MoreOptionsDropdown dropdown
        {
            // We do not want to wait for it to find or not the option
            get
            {
                return CreatePageObject<MoreOptionsDropdown>(WaitMode.TimingOut, 0);
            }
        }

        public int NumberOfOptions
        {
            get
            {
                // A single icon-only button counts as exactly one option, and the dropdown is not
                // consulted.
                if (RootElement.FindElements(By.CssSelector(".icon-only")).Count > 0)
                {
                    return 1;
                }
                else if (dropdown==null)
                {
                    return 0;
                }
                return dropdown.NumberOfOptions;
            }
        }

        public MoreOptions(PageContext context) : base(context) { }

        /// <summary>
        /// Select given menu option
        /// </summary>
        /// <param name="index">Index of option</param>
        public void Select(int index)
        {
            if (RootElement.FindElements(By.CssSelector(".icon-only")).Count > 0)
            {
                // With an icon-only button only index 0 does anything; any other index returns
                // without a click.
                if (index == 0)
                {
                    Click();
                    return;
                }
            }
            else
            {
                dropdown.Select(index);
            }
        }

        /// <summary>
        /// Select given menu option
        /// </summary>
        /// <param name="selector">Selector of option</param>
        public void Select(By selector)
        {
            // Unlike the other overloads, this requires exactly one icon-only element, and then
            // clicks without using the selector.
            if (RootElement.FindElements(By.CssSelector(".icon-only")).Count == 1)
            {
                Click();
            }
            else
            {
                dropdown.Select(selector);
            }
        }

        /// <summary>
        /// Select menu option by its text
        /// </summary>
        /// <param name="text">Text of option</param>
        public void Select(string text)
        {
            var singleIcon = RootElement.FindElements(By.CssSelector(".icon-only"));
            
            // The icon's action attribute must equal the text exactly; otherwise the dropdown is
            // searched.
            if (singleIcon.Count > 0 && singleIcon[0].GetAttribute("action") == text)
            {
                Click();
                return;
            }
            
            // The text is escaped so quotes in it still form a valid literal, and it must equal
            // the option's whole text.
            var option = By.XPath(string.Format(".//ul[contains(@class, 'dropdown-menu')]/div/li/div[.={0}]", EscapeXPathText(text)));
            dropdown.Select(option);
        }
    }
}
