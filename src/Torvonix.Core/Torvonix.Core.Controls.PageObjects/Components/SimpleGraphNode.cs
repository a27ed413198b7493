/*
 * Models a graph node whose context menu is driven by label text: a MenuOption value is mapped to
 * its label, which is handed to the node's BaseWidget MoreOptions, which clicks its single icon
 * when that icon's action attribute matches or otherwise picks the dropdown entry with that exact
 * text.
 */
using System.Linq;
using System.Collections.Generic;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Simple graph node
    /// </summary>
    public class SimpleGraphNode : GraphNode
    {
        /// <summary>
        /// Same value as the default container class that NodeEditor passes to GraphNode.Selector
        /// when locating nodes.
        /// </summary>
        public const string MainContainerClass = "torvonix-core-controls-simple-graph-node-main-container";
        /// <summary>
        /// Menu options
        /// </summary>
        private static Dictionary<MenuOption, string> options = new Dictionary<MenuOption, string>
        {
            { MenuOption.Settings, "Settings"},
            { MenuOption.Expand, "Expand" },
            { MenuOption.Collapse, "Collapse" },
            { MenuOption.Remove, "Remove" }
        };

        private BaseWidget BaseWidget;

        public SimpleGraphNode(PageContext context) : base(context)
        {
            // Zero-timeout lookup, so constructing the node does not wait for the widget.
            BaseWidget = CreatePageObject<BaseWidget>(WaitMode.TimingOut, 0);
        }

        /// <summary>
        /// Click a menu option
        /// </summary>
        /// <param name="option">Option to click</param>
        public void ClickMenuOption(MenuOption option)
        {
            // A MenuOption missing from the map throws KeyNotFoundException here.
            BaseWidget.MoreOptions.Select(options[option]);
        }
    }
}
