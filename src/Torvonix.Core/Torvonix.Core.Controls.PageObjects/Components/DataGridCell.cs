using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using Torvonix.Core.PageObjects;


namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// This class contains all the page objects that represent the Datagrid cell.
    /// </summary>
    public class DataGridCell : BasePageObject
    {
        public static string Selector
        {
            get { return "td"; }
        }
        public string Text
        {
            get
            {
                return RootElement.Text;
            }
        }

        public DataGridCell(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// This method is used to click on cell of the datagrid
        /// </summary>
        public void Click()
        {
            // When the cell holds a navigation control, the click goes to that control and the
            // cell itself is not clicked.
            if (ElementExistsInDom(By.CssSelector("torvonix-core-business-controls-navigation")))
            {
                Click(By.CssSelector("torvonix-core-business-controls-navigation"));
                return;
            }
            base.Click();
        }


        public void ClickArrow()
        {
            // Does nothing if the cell has no link, so a missing arrow raises no error.
            if (ElementExistsInDom(By.TagName("a")))
            {
                Click(By.TagName("a"));
            }
        }

        /// <summary>
        /// This method is used to context click on cell of the datagrid
        /// </summary>
        public void ContextClick()
        {
            // Right-clicks the cell root through the Actions API.
            var actions = new Actions(Driver);
            actions.ContextClick(RootElement).Perform();
        }
    }
}
