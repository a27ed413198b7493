/*
 * Drives a dropdown whose header sits under the root element and whose menu container is found
 * across the whole page by a matching dropdown-id. Whether the menu is multi-select decides most
 * behaviour. In multi-select mode, options are CheckBox page objects, a selected-items area holds
 * the chosen entries, and OK and Cancel buttons commit or discard. In single-select mode, options
 * are plain clicks. Open and Close both click the same header and do nothing when the menu is
 * already in the requested state.
 */
namespace Torvonix.Core.Controls.PageObjects.Components
{
    using System;
    using System.Linq;
    using OpenQA.Selenium;
    using Torvonix.Core.PageObjects;

    public class DropDown : BasePageObject
    {
        /// <summary>
        /// Looked up again on every access, using Id, which is itself re-read from the
        /// .dropdown-container attribute each time.
        /// </summary>
        protected IWebElement DropdownMenuContainer => WaitFor(By.CssSelector($"div.dropdown-menu-container[dropdown-id={this.Id}]"), Driver);
        public static string Selector => "torvonix-core-controls-dropdown";

        public string Id
        {
            get
            {
                return WaitFor(By.CssSelector(".dropdown-container")).GetAttribute("dropdown-id");
            }
        }

        public SearchBox SearchBox
        {
            get
            {
                return CreatePageObject<SearchBox>(DropdownMenuContainer);
            }
        }

        public int NumberOfOptions
        {
            get
            {
                // In multi mode only li.multi-select items count. Otherwise every li under
                // .dropdown-items counts, including any nested deeper inside it.
                if(this.IsMultiSelectable)
                    return DropdownMenuContainer.FindElement(By.CssSelector(".dropdown-items")).FindElements(By.CssSelector("li.multi-select")).Count;
                else
                    return DropdownMenuContainer.FindElement(By.CssSelector(".dropdown-items")).FindElements(By.TagName("li")).Count;
            }
        }

        public int NumberOfOptionsSelected
        {
            get
            {
                // A single-select dropdown reports zero. In multi mode the count is of checkboxes
                // whose Value is true.
                if(!this.IsMultiSelectable)
                    return 0;
                else
                    return DropdownMenuContainer.FindElement(By.CssSelector(".dropdown-items")).FindElements(By.CssSelector("li.multi-select")).Where(e => CreatePageObject<CheckBox>(e).Value).Count();
            }
        }

        public bool IsOpen
        {
            get
            {
                return DropdownMenuContainer.FindElement(By.CssSelector("ul.dropdown-menu")).Displayed;
            }
        }

        public bool IsSearchable
        {
            get
            {
                return ElementExistsInDom(DropdownMenuContainer, By.CssSelector(".dropdown-search-container"));
            }
        }

        public bool IsMultiSelectable
        {
            get
            {
                return (
                    ElementExistsInDom(DropdownMenuContainer, By.CssSelector(".multi-select-confirm"))
                    ||
                    ElementExistsInDom(DropdownMenuContainer, By.CssSelector("li.multi-select"))
                );
            }
        }

        public string Title
        {
            get
            {
                return this.RootElement.FindElement(By.CssSelector("torvonix-core-controls-title-dropdown")).Text;
            }
        }

        protected By GenerateSelector(int index, bool selectedContainer = false)
        {
            // XPath positions start at 1, so index 0 becomes li[1]. With selectedContainer, the
            // position counts only items inside the selected-items block.
            if(selectedContainer)
                return By.XPath($".//ul[contains(@class, 'dropdown-menu')]/div[contains(@class, 'dropdown-items')]/div[contains(@class, 'selected-items')]/li[{index + 1}]");
            else
                return By.XPath($".//ul[contains(@class, 'dropdown-menu')]/div[contains(@class, 'dropdown-items')]/li[{index + 1}]");
        }

        protected virtual By GenerateSelector(string text)
        {
            // The text is escaped for XPath and must equal the li's own text node exactly; the //
            // step allows items nested below dropdown-items.
            return By.XPath($".//ul[contains(@class, 'dropdown-menu')]/div[contains(@class, 'dropdown-items')]//li[text()={EscapeXPathText(text)}]");
        }

        public DropDown(PageContext context) : base(context)
        {
        }

        public void Click()
        {
            this.Open();
        }

        public void Close()
        {
            if (!this.IsOpen)
                return;
            var closingButton = By.CssSelector("div.torvonix-core-controls-dropdown-header");
            // A missing header raises NoSuchElementException instead of returning silently.
            if(this.ElementExistsInDom(closingButton))
                this.Click(closingButton);
            else
                throw new NoSuchElementException();
        }

        public void Open()
        {
            if (this.IsOpen)
                return;
            var openingButton = By.CssSelector("div.torvonix-core-controls-dropdown-header");
            if(this.ElementExistsInDom(openingButton))
                this.Click(openingButton);
            else
                throw new NoSuchElementException();
        }

        public void Search(string text)
        {
            // Non-searchable dropdowns ignore the call. After typing, a fixed 500 ms pause
            // follows.
            if (!this.IsSearchable)
                return;
            this.Open();
            this.SearchBox.Value = text;
            System.Threading.Thread.Sleep(500);
        }

        public void Select(By selector)
        {
            this.Open();

            if (IsMultiSelectable)
            {
                // In multi mode the option is wrapped as a CheckBox page object and its Value set
                // to true. In single mode it is clicked inside the menu container.
                this.CreatePageObject<CheckBox>(this.WaitFor(selector, DropdownMenuContainer)).Value = true;
            }
            else
                this.Click(selector, DropdownMenuContainer);
        }

        public void Select(int index)
        {
            Select(GenerateSelector(index));
        }
        public virtual void Select(string text)
        {
            Select(GenerateSelector(text));
        }

        public void Deselect(By selector)
        {
            this.Open();

            // For a single-select dropdown this only opens the menu and deselects nothing.
            if (this.IsMultiSelectable)
                this.CreatePageObject<CheckBox>(this.WaitFor(selector, DropdownMenuContainer)).Value = false;
        }

        public virtual void Deselect(string text)
        {
            Deselect(GenerateSelector(text));
        }

        public void Deselect(int index)
        {
            // The index counts positions in the selected-items block, so Deselect(0) targets the
            // first chosen entry, not the first option.
            Deselect(GenerateSelector(index, selectedContainer: true));
        }

        public void SelectOKButton()
        {
            if(!IsMultiSelectable)
                return;
            // OK is the second button in the confirm bar and Cancel the first. Both calls do
            // nothing outside multi mode.
            Click(By.CssSelector(".multi-select-confirm button:nth-child(2)"), DropdownMenuContainer);
        }

        public void SelectCancelButton()
        {
            if(!IsMultiSelectable)
                return;
            Click(By.CssSelector(".multi-select-confirm button:nth-child(1)"), DropdownMenuContainer);
        }

        public void ClearSelection()
        {
            if(!IsMultiSelectable)
                return;
            // The clear control is clicked only when it is present; otherwise nothing happens.
            if(ElementExistsInDom(DropdownMenuContainer, By.CssSelector(".selected-items .clear-selected-items")))    
                Click(By.CssSelector(".selected-items .clear-selected-items"), DropdownMenuContainer);
        }

        public void SpinnerIncreaseDecrease(int times, SpinnerOptions option)
        {
            Spinner<int> spinnerElement = CreatePageObject<Spinner<int>>(DropdownMenuContainer);

            // A times value of zero or less clicks nothing. Any other value presses increment or
            // decrement that many times.
            for (int i = 0; i < times; i++)
                if (option == SpinnerOptions.Increase)
                    spinnerElement.IncrementValue();
                else
                    spinnerElement.DecrementValue();
        }
    }
}
