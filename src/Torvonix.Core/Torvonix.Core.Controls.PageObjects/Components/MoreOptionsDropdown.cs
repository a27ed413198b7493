using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Class that represents a Torvonix MoreOptions Dropdown
    /// </summary>
    public class MoreOptionsDropdown : BasePageObject
    {
        /// <summary>
        /// Gets the html selector of the component.
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-moreoptionsdropdown"; }
        }

        /// <summary>
        /// Inner DropDown that holds this component's dropdown state.
        /// </summary>
        private DropDown dropdown
        {
            // A new DropDown is created on every access, so nothing is cached. Each call sees the
            // dropdown as it is at that moment.
            get
            {
                return CreatePageObject<DropDown>();
            }
        }

        /// <summary>
        /// Returns number of options
        /// </summary>
        public int NumberOfOptions
        {
            get
            {
                // The count is taken at call time, so it reflects options rendered now, not when
                // this object was built.
                return dropdown.NumberOfOptions;
            }
        }

        /// <summary>
        /// Constructor for MoreOptionsDropdown class
        /// </summary>
        public MoreOptionsDropdown(PageContext context)
            : base(context) { }

        /// <summary>
        /// Selects the option by index
        /// </summary>
        public void Select(int index)
        {
            // Every Select overload goes through a freshly created DropDown, so selections never
            // act on a previously resolved element.
            dropdown.Select(index);
        }

        /// <summary>
        /// Selects the option by selector
        /// </summary>
        public void Select(By selector)
        {
            dropdown.Select(selector);
        }

        /// <summary>
        /// Selects the option by text
        /// </summary>
        public void Select(string text)
        {
            dropdown.Select(text);
        }
    }
}
