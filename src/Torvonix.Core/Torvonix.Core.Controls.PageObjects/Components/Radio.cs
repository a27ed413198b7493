/*
 * Reads and sets a radio group as an integer input holding the zero-based index of the checked
 * option. Option texts, disabled option texts and a group-wide disabled flag are read from element
 * attributes.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System.Collections.Generic;
using System.Linq;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class Radio : BasePageObject, IInput<int>
    {
        public static string Selector
        {
            get { return "torvonix-core-controls-radio"; }
        }

        public IEnumerable<string> Items
        {
            get
            {
                return RootElement.FindElements(By.CssSelector("torvonix-core-controls-radiooption div.radiooption-text"))
                    .Select(x => x.Text);
            }
        }

        public IEnumerable<string> DisabledItems
        {
            get
            {
                return RootElement.FindElements(By.CssSelector("torvonix-core-controls-radiooption[disabled='true'] div.radiooption-text"))
                    .Select(x => x.Text);
            }
        }

        public int Value
        {
            get
            {
                var radios = RootElement
                    .FindElements(By.CssSelector("torvonix-core-controls-radiooption")).ToList();

                try
                {
                    // FindIndex gives -1 when no option has option-checked true. The catch also
                    // gives -1 when an attribute it scans is missing or is not true or false.
                    return radios.FindIndex(radioOption => bool.Parse(radioOption.GetAttribute("option-checked")));
                }
                catch
                {
                    return -1;
                }
            }
            set
            {
                // nth-child is one-based, so value 0 clicks the first radiooption child.
                Click(By.CssSelector($"torvonix-core-controls-radiooption:nth-child({value + 1}) div.iradio_minimal"));
            }
        }

        public bool IsDisabled
        {
            get
            {
                var disabled = RootElement.GetAttribute("radio-disabled");
                // A missing attribute counts as not disabled.
                return bool.Parse(disabled == null ? "false" : disabled);
            }
        }

        public Radio(PageContext context) : base(context) { }
    }
}
