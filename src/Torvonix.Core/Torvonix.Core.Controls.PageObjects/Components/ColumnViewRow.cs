/*
 * Models one row of a column view as a page object. A row has a name label, an optional value
 * block, an optional error marker, and action and remove buttons. Its selection state comes either
 * from an embedded CheckBox page object or from the row's CSS classes. The constructor blocks
 * until the label shows text, so later property reads see a loaded row. Properties query the DOM
 * on each access rather than caching elements.
 */
namespace Torvonix.Core.Controls.PageObjects.Components
{
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;
    using System;
    using System.Linq;

    public class ColumnViewRow : BasePageObject, IColumnViewRow
    {
        public static string Selector => "torvonix-core-controls-columnviewrow";

        public string Label
        {
            get
            {
                return WaitFor(By.CssSelector("span[data-value='name']")).Text;
            }
        }

         public string Value
        {
            get
            {
                // HasValueElement is checked first, so a row without a value block returns an
                // empty string instead of waiting on ValueElement.
                if (HasValueElement)
                    return ValueElement.Text;
                else
                    return string.Empty;
            }
        }

        public IWebElement ValueElement
        {
            get
            {
                return WaitFor(By.CssSelector("div[data-value='value']"));
            }
        }

        public bool HasValueElement
        {
            get
            {
                return ElementExistsInDom(By.CssSelector("div[data-value='value']"));
            }
        }

        public bool IsSelected
        {
            get
            {
                // When a checkbox is present, its state decides. Otherwise the class attribute is
                // split on single spaces and must contain the exact token "selected", so a class
                // such as "preselected" does not count.
                if (ElementExistsInDom(By.CssSelector(Torvonix.Core.Controls.PageObjects.Components.CheckBox.Selector)))
                    return CreatePageObject<Torvonix.Core.Controls.PageObjects.Components.CheckBox>().Value;
                else
                    return WaitFor(By.CssSelector(".torvonix-core-controls-columnViewRow")).GetAttribute("class").Split(' ').Contains("selected");
            }
        }

        public bool HasError
        {
            get
                {
                return ElementExistsInDom(By.CssSelector("div[data-error='error']"));
            }
        }

        public bool IsReadonly
        {
            get
            {
                // A row with no checkbox counts as read-only; with one, the checkbox's disabled
                // state decides.
                return (!ElementExistsInDom(By.CssSelector(Torvonix.Core.Controls.PageObjects.Components.CheckBox.Selector))) || CreatePageObject<Torvonix.Core.Controls.PageObjects.Components.CheckBox>().IsDisabled;
            }
        }

        public ColumnViewRow(PageContext context) : base(context)
        {
            waitRowLoading();
        }

        public void ClickActionButton()
        {
            Click(By.CssSelector("div[data-action='action']"));
        }

        public bool HasAction(string actionToSearch)
        {
            String actionClasses = WaitFor(By.CssSelector("div[data-action='action'] span")).GetAttribute("class");
            // Contains is a substring test on the whole class string, so searching for "edit" also
            // matches a class such as "edit-disabled".
            return actionClasses != null && actionClasses.Contains((actionToSearch));
        }

        public void ClickRemoveButton()
        {
            // A click that throws makes the callback return false, and WaitFor calls it again
            // until a click goes through.
            WaitFor<bool>((driver) =>
            {
                try
                {
                    Click(By.CssSelector("div[data-action='remove']"));
                    return true;
                }
                catch
                {
                    return false;
                }
            });
        }

        private void waitRowLoading()
        {
            WaitFor<bool>((driver) =>
            {
                // Label waits for its span itself, and this outer wait is capped at five seconds.
                return !(string.IsNullOrWhiteSpace(this.Label));
            }, new TimeSpan(0,0,5));

        }

        public void SelectCheckBox()
        {
            Components.CheckBox checkBoxElem = CreatePageObject<Components.CheckBox>();
            // Flips the current state rather than forcing it on: a checked box becomes unchecked.
            checkBoxElem.Value = !checkBoxElem.Value;
        }
    }
}
