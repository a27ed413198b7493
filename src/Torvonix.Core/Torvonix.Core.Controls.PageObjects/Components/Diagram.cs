using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using System;
using System.Linq;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Page Object that represents the torvonix-core-controls-Diagram Component
    /// </summary>
    public class Diagram : BasePageObject
    {
        /// <summary>
        /// The order of these members matters: EditLinkProperties casts a marker to int and back
        /// with Enum.GetName, so the combo box receives the member name, e.g. Arrow becomes
        /// "Arrow".
        /// </summary>
        public enum MarkerType {
            None, Circle, Arrow, Square
        }

        /// <summary>
        /// Every field is written to the link editor, so a default instance sets a null label,
        /// width 0, both flags off and both markers to None.
        /// </summary>
        public struct LinkProperties {
            public string label;
            public int width;
            public bool smooth;
            public bool dashed;
            
            public MarkerType sourceMarker;
            public MarkerType targetMarker;
        }

        public static string Selector
        {
            get { return "torvonix-core-controls-diagram"; }
        }

        public Diagram(PageContext context) : base(context) { }
        
        /// <summary>
        /// Remove a node from the diagram
        /// </summary>
        /// <param name="id">node we want to remove</param>
        public void RemoveNode(string id)
        {
            // The toolbar lives in the node's content div, found by id, while readiness is checked
            // on the graph group carrying the same id as model-id.
            var nodeRoot = this.RootElement.FindElement(By.CssSelector("div[class='element-content'][id='" + id + "']"));
            // Waiting until the node is clickable makes its toolbar buttons reachable before
            // delete is pressed.
            this.WaitForClickable(By.CssSelector("g[model-id='" + id + "'"));
            nodeRoot.FindElement(By.CssSelector("div[class*='toolbar-button delete'")).Click();
        }

        /// <summary>
        /// Drags a node to a certain offset
        /// </summary>
        /// <param name="id">Id of the Node</param>
        /// <param name="offsetX">How much the element will be moved on the X axis. Margin of eight pixeis around the pointer will make the element go to the same place or 1px before</param>
        /// <param name="offsetY">How much the element will be moved on the Y axis. Margin of eight pixeis around the pointer will make the element go to the same place or 1px before</param>
        public void MoveNode(string id, int offsetX, int offsetY)
        {
            var node = this.WaitForClickable(By.CssSelector("g[model-id='" + id + "'"));

            // MoveToElement puts the pointer at the node's centre, so the offsets are measured
            // from that centre.
            new Actions(Driver)
                .MoveToElement(node)
                .ClickAndHold()
                .MoveByOffset(offsetX, offsetY)
                .Release()
                .Perform();
        }

        /// <summary>
        /// Drags a new link from one node to a certain offset
        /// </summary>
        /// <param name="sourceNodeId">Id of the Node that will serve as link source</param>
        /// <param name="offsetX">How much the element will be moved on the X axis. Margin of eight pixeis around the pointer will make the element go to the same place or 1px before</param>
        /// <param name="offsetY">How much the element will be moved on the Y axis. Margin of eight pixeis around the pointer will make the element go to the same place or 1px before</param>
        public void DragNewLinkByOffset(string sourceNodeId, int offsetX, int offsetY)
        {
            var nodeRoot = this.RootElement.FindElement(By.CssSelector("div[class='element-content'][id='" + sourceNodeId + "']"));
            this.WaitForClickable(By.CssSelector("g[model-id='" + sourceNodeId + "'"));
            var node = nodeRoot.FindElement(By.CssSelector("div[class*='toolbar-button new-link'"));

            // The drag starts on the source node's new-link button, so the offsets are measured
            // from that button's centre rather than from the node.
            new Actions(Driver)
                .MoveToElement(node)
                .ClickAndHold()
                .MoveByOffset(offsetX, offsetY)
                .Release()
                .Perform();
        }

        /// <summary>
        /// Drags a new link from one node to another
        /// </summary>
        /// <param name="sourceNodeId">Id of the Node that will serve as link source</param>
        /// <param name="targetNodeId">Id of the Node that will serve as link target</param>
        public void DragNewLinkToTargetNode(string sourceNodeId, string targetNodeId)
        {
            var sourceNodeRoot = this.RootElement.FindElement(By.CssSelector("div[class='element-content'][id='" + sourceNodeId + "']"));
            this.WaitForClickable(By.CssSelector("g[model-id='" + sourceNodeId + "'"));
            var sourceNode = sourceNodeRoot.FindElement(By.CssSelector("div[class*='toolbar-button new-link'"));

            var node = this.WaitForClickable(By.CssSelector("g[model-id='" + targetNodeId + "'"));

            // Releasing over the target node's centre is what ends the new link on that node.
            new Actions(Driver)
                .MoveToElement(sourceNode)
                .ClickAndHold()
                .MoveToElement(node)
                .Release()
                .Perform();
        }

        /// <summary>
        /// Opens the link's editor, overwrites all six fields with newLinkProperties, then closes
        /// the editor; no field is left unchanged.
        /// </summary>
        public void EditLinkProperties(string id, LinkProperties newLinkProperties)
        {

            // find link and open link editor
            var link = this.WaitFor(By.CssSelector("g[model-id='" + id + "'"));
            link.FindElement(By.CssSelector("g[class='tool-options'")).Click();

            // Fill values
            CreatePageObject<Input<string>>("[data-tag='label']").Value = newLinkProperties.label;
            // The int width widens to long to fit Input<long>.
            CreatePageObject<Input<long>>("[data-tag='width']").Value = newLinkProperties.width;
            CreatePageObject<Input<bool>>("[data-tag='dashed']").Value = newLinkProperties.dashed;
            CreatePageObject<Input<bool>>("[data-tag='smooth']").Value = newLinkProperties.smooth;

            // A marker value outside MarkerType yields a null name from Enum.GetName.
            CreatePageObject<ComboBox>("[data-tag='source_marker']").Value = Enum.GetName(typeof(MarkerType), (int)newLinkProperties.sourceMarker);
            CreatePageObject<ComboBox>("[data-tag='target_marker']").Value = Enum.GetName(typeof(MarkerType), (int)newLinkProperties.targetMarker);

            this.Click(RootElement.FindElement(By.CssSelector("div[class*='close-link-editor']")));
        }
    }
}
