/*
 * Navigates a tree of expandable nodes and clickable leaves. SelectInTree expands each node along
 * a path in order, then clicks the final leaf and returns the leaf-title of whichever leaf then
 * has the selected class. Nodes and leaves are matched either by title attribute or by 0-based
 * position.
 */
using OpenQA.Selenium;
using System;
using System.Linq;
using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class TreeView : BasePageObject
    {
        public static string Selector => "torvonix-core-controls-treeView";

        /// <summary>
        /// The selector requires the class attribute to be exactly "leaf selected", so extra
        /// classes or a different order stop the match.
        /// </summary>
        public string SelectedLeaf => WaitForClickable(By.CssSelector("div[class='leaf selected']")).GetAttribute("leaf-title");

        public TreeView(PageContext context) : base(context)
        {

        }



        public TreeView(IWebDriver driver, IWebElement rootElement) : base(driver, rootElement)
        {

        }

        public void OpenNode(string title)
        {
            // The title is placed into the CSS selector without escaping.
            IWebElement node = WaitFor(By.CssSelector("div.node[node-title='" + title + "']"));

            // A node that already has the expanded class is skipped, so repeated calls click its
            // expander only while that class is absent.
            if (node != null && !node.GetAttribute("class").Split(' ').Contains("expanded"))
            {
                IWebElement expander = node.FindElement(By.ClassName("expander"));
                if (expander != null)
                    expander.Click();
            }
        }

        public void OpenNode(int index)
        {
            // The index is 0-based while nth-of-type is 1-based, so index 0 becomes
            // nth-of-type(1). nth-of-type counts all sibling divs, not only nodes.
            IWebElement node = WaitFor(By.CssSelector("div.node:nth-of-type(" + (index + 1) + ")"));
            if (node != null && !node.GetAttribute("class").Split(' ').Contains("expanded"))
            {
                IWebElement expander = node.FindElement(By.ClassName("expander"));
                if (expander != null)
                    expander.Click();
            }
        }

        public string SelectLeaf(string title)
        {
			// Matches only leaves whose class is exactly "leaf", so a leaf that is already
			// selected is not found here.
			IWebElement leaf = WaitForClickable(By.CssSelector("div[class='leaf'][leaf-title='" + title + "']"));
            if (leaf != null)
            {
                Click(leaf);
            }
            // The title is read after the click, from the leaf that now has the selected class.
            return SelectedLeaf;            
        }

        public string SelectLeaf(int index)
        {
			IWebElement leaf = WaitForClickable(By.CssSelector("div[class='leaf']:nth-of-type(" + (index + 1) + ")"));
			if (leaf != null)
			{
				Click(leaf);
			}
            return SelectedLeaf;
		}

        public string SelectInTree(string[] path, bool isIndex=false)
        {
            // A null or empty path does nothing and returns null.
            if (path != null && path.Length > 0)
            {
                if (path.Length > 1)
                {
                    // Every element except the last names a node, opened in order from the root,
                    // so ["A","B","C"] opens A, then B, then selects leaf C. With isIndex, each
                    // element is parsed as a 0-based position.
                    for (int i = 0; i < (path.Length - 1); i++)
                    {
                        if(isIndex)
                            OpenNode(Int32.Parse(path[i]));
                        else
                            OpenNode(path[i]);
                    }
                }
                if(isIndex)
                    return SelectLeaf(Int32.Parse(path[path.Length - 1]));
                else
                    return SelectLeaf(path[path.Length - 1]);
            }
            return null;
        }

        public string SelectInTree(string path, bool isIndex = false, char separator = '>')
        { 
            // Splits without trimming, so "A > B" gives "A " and " B", and the spaces become part
            // of the titles.
            string[] pathInArray = path.Split(separator);
            return SelectInTree(pathInArray,isIndex);
            
        }
    }
}
