using System.Collections.Generic;
using System.Drawing;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Base graph node
    /// </summary>
    public abstract class GraphNode : BasePageObject
    {
        /// <summary>
        /// Id of the node
        /// </summary>
        public string Id
        {
            // Read from the DOM on each access, so it reflects the current attribute value.
            get { return RootElement.GetAttribute("data-node-id"); }
        }

        /// <summary>
        /// Ports of the node
        /// </summary>
        public ICollection<IWebElement> Ports
        {
            // Ports are the div elements that carry a port-id attribute.
            get { return WaitForElements(By.CssSelector("div[port-id]")); }
        }

        public GraphNode(PageContext context) : base(context) { }

        /// <summary>
        /// Builds the selector of a node
        /// </summary>
        /// <param name="mainContainerClass">Class of the node main container</param>
        /// <param name="id">Id of node</param>
        /// <returns>Node selector</returns>
        public static string Selector(string mainContainerClass, string id)
        {
            // Example: Selector("box", "7") gives div[class*='box'][data-node-id='7']. class*=
            // matches any class text containing the value. Both arguments are inserted as-is, so
            // they must not contain a single quote.
            return "div[class*='" + mainContainerClass + "'][data-node-id='" + id + "']";
        }

        /// <summary>
        /// Gets the coordinates of a port
        /// </summary>
        /// <param name="portId">Port id</param>
        /// <returns>Location of the port, (-1, -1) if not found</returns>
        public Point GetPortCoordinates(string portId)
        {
            // The (-1, -1) result is returned only when GetPort gives back null.
            var port = GetPort(portId);
            if (port != null)
            {
                return port.Location;
            }
            return new Point(-1, -1);
        }

        /// <summary>
        /// Gets a port
        /// </summary>
        /// <param name="portId">Port id</param>
        /// <returns>Port element</returns>
        public IWebElement GetPort(string portId)
        {
            // The port id is inserted unescaped, so it must not contain a single quote.
            return WaitFor(By.CssSelector("div[port-id='" + portId + "']"));
        }

        /// <summary>
        /// Gets the location of the node
        /// </summary>
        /// <returns>Node location</returns>
        public Point GetLocation()
        {
            return RootElement.Location;
        }

        /// <summary>
        /// Gets the size of the node
        /// </summary>
        /// <returns>Node size</returns>
        public Size GetSize()
        {
            return RootElement.Size;
        }
    }
}
