namespace Torvonix.Core.Controls.PageObjects.Components
{
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;
    using OpenQA.Selenium.Interactions;

    /// <summary>
    /// Zeus Canvas control.
    /// </summary>
    public class Canvas : BasePageObject
    {
        /// <summary>
        /// Creation selector.
        /// </summary>
        public static string Selector => "canvas";

        /// <summary>
        /// Returns selector for creation
        /// </summary>
        /// <param name="id">Id of the canvas.</param>
        /// <returns>page object selector</returns>
        public static string SelectorById(string id)
        {
            return "canvas[id='" + id + "']";
        }

        /// <summary>
        /// Constructor to Canvas Page Object.
        /// </summary>
        /// <param name="context">Page Context</param>
        public Canvas(PageContext context) : base(context) { }

        /// <summary>
        /// Canvas width
        /// </summary>
        public int Width => int.Parse(this.RootElement.GetAttribute("width"));

        /// <summary>
        /// Canvas height
        /// </summary>
        public int Height => int.Parse(this.RootElement.GetAttribute("height"));

        /// <summary>
        /// Performs a drag movement between two points.
        /// </summary>
        /// <param name="percentageX1">X1 Percentage from width</param>
        /// <param name="percentageY1">Y1 Percentage from height</param>
        /// <param name="percentageX2">X2 Percentage from width</param>
        /// <param name="percentageY2">Y2 Percentage from height</param>
        /// <param name="keystroke">Keystroke modifier to pass to actions</param>
        public void DragBetweenTwoPoints(float percentageX1, float percentageY1, float percentageX2, float percentageY2, string keystroke)
        {
            // Each Width or Height access reads the attribute again, so the four coordinates come
            // from four separate attribute reads.
            int x1 = this.getPointByPercentage(percentageX1, this.Width);
            int x2 = this.getPointByPercentage(percentageX2, this.Width);
            int y1 = this.getPointByPercentage(percentageY1, this.Height);
            int y2 = this.getPointByPercentage(percentageY2, this.Height);

            this.dragBetweenTwoPoints(x1, y1, x2, y2, keystroke);
        }

        /// <summary>
        /// Performs a drag movement between two points.
        /// </summary>
        /// <param name="x1">X1 point from Width</param>
        /// <param name="y1">Y1 point from Height</param>
        /// <param name="x2">X2 point from Width</param>
        /// <param name="y2">Y2 point from Height</param>
        /// <param name="keystroke">Keystroke modifier to pass to actions</param>
        protected void dragBetweenTwoPoints(int x1, int y1, int x2, int y2, string keystroke)
        {
            Actions action = new Actions(this.Driver);
            // A null keystroke means no modifier key is pressed or released.
            if (keystroke != null)
            {
                // MoveByOffset is relative to the pointer, so the delta (x2 - x1, y2 - y1)
                // releases the button on the second point. The modifier is held for the whole
                // press, move and release, and let go only after the release.
                action.MoveToElement(this.RootElement, x1, y1)
                .KeyDown(keystroke)
                .ClickAndHold().MoveByOffset(x2 - x1, y2 - y1).Release()
                .KeyUp(keystroke)
                .Perform();
            }
            else
            {
                // This is the same gesture without a modifier key.
                action.MoveToElement(this.RootElement, x1, y1)
                .ClickAndHold().MoveByOffset(x2 - x1, y2 - y1).Release()
                .Perform();
            }
        }

        /// <summary>
        /// Performs a click at certain point in canvas.
        /// </summary>
        /// <param name="percentageX">X Percentage from width</param>
        /// <param name="percentageY">Y Percentage from height</param>
        /// <param name="keystroke">Keystroke modifier to pass to actions</param>
        /// <param name="doubleClick">Performs a double click at point</param>
        public void ClickAtPoint(float percentageX, float percentageY, string keystroke, bool doubleClick)
        {
            int x = this.getPointByPercentage(percentageX, this.Width);
            int y = this.getPointByPercentage(percentageY, this.Height);            
            this.clickAtPoint(x, y, keystroke, doubleClick);
        }

        /// <summary>
        /// Performs a click at certain point in canvas.
        /// </summary>
        /// <param name="x">X point from Width</param>
        /// <param name="y">Y point from Height</param>
        /// <param name="keystroke">Keystroke modifier to pass to actions</param>
        /// <param name="doubleClick">Performs a double click at point</param>
        protected void clickAtPoint(int x, int y, string keystroke, bool doubleClick)
        {
            Actions action = new Actions(this.Driver);
            action = action.MoveToElement(this.RootElement, x, y);
            if (keystroke != null)
            {
                // The modifier goes down before the click and up after it, so the page sees a
                // modified click or double click.
                action.KeyDown(keystroke);
            }

            if (doubleClick)
            {
                action = action.DoubleClick();
            }
            else
            {
                action = action.Click();
            }

            if (keystroke != null)
            {
                action.KeyUp(keystroke);
            }

            action.Perform();
        }

        /// <summary>
        /// Retrieves the point (x,y) in the page.
        /// </summary>
        /// <param name="percentage">Percentage of the size</param>
        /// <param name="size">Size to determine the point</param>
        /// <returns>The point for the given percentage of the size.</returns>
        private int getPointByPercentage(float percentage, int size)
        {
            // Clamps the fraction to [0, 1], scales it by the size, then caps the result at size -
            // 1 so 1.0 still lands on the last pixel inside the canvas. With width 200: 0.5 gives
            // 100, 1.0 gives 199 instead of 200, and -0.3 gives 0. A size of 0 gives -1.
            return System.Math.Min((int)((percentage < 0 ? 0 : percentage > 1 ? 1 : percentage) * size), size - 1);
        }
    }
}
