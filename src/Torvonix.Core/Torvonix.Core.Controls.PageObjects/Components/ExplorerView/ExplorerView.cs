using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System.Collections.Generic;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Page object for the node explorer: a parent node title, its child nodes, and a header used
    /// to go back.
    /// </summary>
    public class ExplorerView : BasePageObject
    {
        #region Properties

        /// <summary>
        /// Gets the selector.
        /// </summary>
        public static string Selector => "torvonix-core-controls-explorerView";

        /// <summary>
        /// Gets the title of explorer
        /// </summary>
        public string Title
        {
            get
            {
                return RootElement.FindElement(By.CssSelector(".nodes-explorer-container .header .title")).Text;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the detailed content of the node's hierarchy chart is visible
        /// </summary>
        public bool IsNodeContentVisible
        {
            get
            {
                // Checks presence in the DOM under RootElement, not whether the element is
                // displayed.
                return ElementExistsInDom(By.CssSelector(".node-content"), RootElement);
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ExplorerView"/> class.
        /// Constructor.
        /// </summary>
        /// <param name="context">
        /// Component params.
        /// </param>
        public ExplorerView(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Get the title of the main/parent node
        /// </summary>
        /// <returns></returns>
        public string GetParentTitle()
        {
            IWebElement element = RootElement.FindElement(By.CssSelector("div.explorer-view-container .nodes-explorer-container .content .main-node"));

            if (element != null)
            {
                return element.Text;
            }
            return "";
        }

        /// <summary>
        /// Get the title of the children/childs nodes
        /// </summary>
        /// <returns></returns>
        public List<string> GetChildrenTitles()
        {
            List<string> titles = new List<string>();
            foreach (var child in RootElement.FindElements(By.CssSelector("div.explorer-view-container .nodes-explorer-container .content .child-node")))
            {
                titles.Add(child.Text);
            }

            return titles;
        }

        /// <summary>
        /// Get the title of the child node at a given index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetChildTitle(int index)
        {
            var children = RootElement.FindElements(By.CssSelector("div.explorer-view-container .nodes-explorer-container .content .child-node"));

            // An index past the end returns "". The index must be non-negative.
            if (children != null && children.Count > index)
            {
                return children[index].Text;
            }
            return "";
        }

        /// <summary>
        /// Navigate to a child node from a given index
        /// </summary>
        /// <param name="index"></param>
        public void SelectChild(int index)
        {
            var children = RootElement.FindElements(By.CssSelector("div.explorer-view-container .nodes-explorer-container .content .child-node"));
            // An index past the end does nothing and raises no error. The index must be
            // non-negative.
            if (children != null && children.Count > index)
            {
                children[index].Click();
            }
        }

        public void GoBack()
        {
            // Going back is a click on the explorer header.
            RootElement.FindElement(By.CssSelector(".nodes-explorer-container .header")).Click();
        }
    }
}
