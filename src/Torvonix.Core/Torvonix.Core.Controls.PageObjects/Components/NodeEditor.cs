using System.Linq;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Node editor widget
    /// </summary>
    public class NodeEditor<T> : BasePageObject where T : GraphNode
    {
        /// <summary>
        /// Widget selector
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-nodeEditor"; }
        }
        /// <summary>
        /// Once set, either here or by the first GetNode or NodeExists call, it overrides every
        /// later mainContainerClass argument.
        /// </summary>
        public string GraphNodeMainContainerClass { get; set; }

        /// <summary>
        /// Pixel offset passed for both axes to MoveToElement, which sets the point where a node is
        /// grabbed before dragging.
        /// </summary>
        private static readonly int PICKING_OFFSET = 5;

        public NodeEditor(PageContext context) : base(context) { }

        /// <summary>
        /// Gets the specified node
        /// </summary>
        /// <param name="nodeId">Id of node</param>
        /// <returns>Node with the specified id</returns>
        public T GetNode(string nodeId, string mainContainerClass = "torvonix-core-controls-simple-graph-node-main-container")
        {
            // Only the first call's class sticks. A different mainContainerClass passed on a later
            // call is ignored.
            if (GraphNodeMainContainerClass == null)
            {
                GraphNodeMainContainerClass = mainContainerClass;
            }
            var selector = GraphNode.Selector(GraphNodeMainContainerClass, nodeId);
            return CreatePageObject<T>(By.CssSelector(selector));
        }

        /// <summary>
        /// Check if node exists
        /// </summary>
        /// <param name="nodeId">Id of node</param>
        /// <returns>true if node exists, otherwise false</returns>
        public bool NodeExists(string nodeId, string mainContainerClass = "torvonix-core-controls-simple-graph-node-main-container")
        {
            if (GraphNodeMainContainerClass == null)
            {
                GraphNodeMainContainerClass = mainContainerClass;
            }
            var selector = GraphNode.Selector(GraphNodeMainContainerClass, nodeId);
            // True when at least one element matches. This call does not wait, so a node that has
            // not rendered yet gives false.
            return RootElement.FindElements(By.CssSelector(selector)).Count() > 0;
        }

        /// <summary>
        /// Drag a node by a specific offset
        /// </summary>
        /// <param name="nodeId">Id of node</param>
        /// <param name="offsetX">Offset in the X axis</param>
        /// <param name="offsetY">Offset in the Y axis</param>
        public void DragNode(string nodeId, int offsetX, int offsetY)
        {
            var node = GetNode(nodeId, "torvonix-core-controls-simple-graph-node-main-container");
            var actions = new Actions(Driver);
            // The node is grabbed at the picking offset, then moved by offsetX and offsetY
            // relative to that point.
            actions.MoveToElement(node.RootElement, PICKING_OFFSET, PICKING_OFFSET)
            .ClickAndHold()
            .MoveByOffset(offsetX, offsetY)
            .Release()
            .Perform();
        }

        /// <summary>
        /// Creates a link from a source to a target
        /// </summary>
        /// <param name="sourceNodeId">Source node Id</param>
        /// <param name="sourcePortId">Source port Id</param>
        /// <param name="targetNodeId">Target node Id</param>
        /// <param name="targetPortId">Target port Id</param>
        public void CreateLink(string sourceNodeId, string sourcePortId, string targetNodeId, string targetPortId)
        {
            var sourceNode = GetNode(sourceNodeId, "torvonix-core-controls-simple-graph-node-main-container");
            var targetNode = GetNode(targetNodeId, "torvonix-core-controls-simple-graph-node-main-container");
            var source = sourceNode.GetPort(sourcePortId);
            var target = targetNode.GetPort(targetPortId);
            var actions = new Actions(Driver);
            // Drags from the source port to the target port. Both nodes and ports must already
            // exist, because they are resolved before the drag starts.
            actions.MoveToElement(source)
            .ClickAndHold()
            .MoveToElement(target)
            .Release()
            .Perform();
        }

        /// <summary>
        /// Remove a link
        /// </summary>
        /// <param name="linkId">Id of link</param>
        public void RemoveLink(string linkId)
        {
            // Passing optionId "remove" means the option index is never used.
            ClickLinkOption(linkId, -1, "remove");
        }

        /// <summary>
        /// Moves the pointer over the element first, then delegates to base.Click with the same
        /// argument. A null element means the hover goes to RootElement.
        /// </summary>
        public IWebElement Click(IWebElement element = null)
        {
            var actions = new Actions(Driver);
            actions.MoveToElement(element ?? RootElement).Build().Perform();

            return base.Click(element);
        }

        /// <summary>
        /// Click on a link option
        /// </summary>
        /// <param name="linkId">Link id</param>
        /// <param name="optionIndex">Option index</param>
        /// <param name="optionId">Option id, use null for a single option</param>
        public void ClickLinkOption(string linkId, int optionIndex = -1, string optionId = null)
        {
            // linkId is placed inside a quoted attribute selector without escaping, so it must not
            // contain a single quote. The same applies to optionId below.
            var element = WaitFor(By.CssSelector("circle[data-link-id='" + linkId + "']"));
            if (element != null)
            {
                var actions = new Actions(Driver);
                actions.ContextClick(element).MoveByOffset(1, 1).Build().Perform();

                // optionId takes precedence. optionIndex is used only when optionId is null. With
                // the defaults, or an out-of-range index, nothing is clicked and no error is
                // raised.
                if (optionId != null)
                {
                    var targetOption = WaitFor(By.CssSelector("div[data-option-id='" + optionId + "']"));
                    if (targetOption != null)
                    {
                        // Goes through this class's Click, so the pointer hovers the option before
                        // clicking it.
                        Click(targetOption);
                    }
                }
                else
                {
                    // The [class='menu-entry'] selector matches the whole attribute, so entries
                    // carrying any additional class are not found.
                    var options = RootElement.FindElements(By.CssSelector("div[class='menu-entry']")).ToList();
                    if (optionIndex >= 0 && optionIndex < options.Count)
                    {
                        if (options[optionIndex] != null)
                        {
                            options[optionIndex].Click();
                        }
                    }
                }
            }
        }
    }
}
