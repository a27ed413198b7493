/*
 * Drives a time line with a selectable range. From and To are rebuilt from date attributes on the
 * main container. Drags of the two handles, or of the whole window, move the pointer by a pixel
 * width per step, measured from the tick marks when the object is built. Every drag is followed by
 * a wait for loading to stop, with short sleeps before and after it.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Page Object that represents the torvonix-core-controls-TimeLine Component
    /// </summary>
    public class TimeLine : BasePageObject
    {
        /// <summary>
        /// Pixel distance of one step, taken from the second tick's left position. It stays zero
        /// when there are fewer than two ticks, which makes every drag move by zero.
        /// </summary>
        private int StepLength;

        public static string Selector
        {
            get { return "torvonix-core-controls-timeline"; }
        }

        public DateTime From
        {
            get
            {
                var root = RootElement.FindElement(By.CssSelector("div[class='torvonix-core-controls-timeline-main-container']"));
                if (root != null)
                {
                    var year = Convert.ToInt32(root.GetAttribute("from-year"));
                    // The month attribute is treated as zero-based, so a from-month of 0 becomes
                    // January.
                    var month = Convert.ToInt32(root.GetAttribute("from-month")) + 1;
                    var day = Convert.ToInt32(root.GetAttribute("from-day"));
                    var hour = Convert.ToInt32(root.GetAttribute("from-hour"));
                    var minute = Convert.ToInt32(root.GetAttribute("from-minute"));
                    return new DateTime(year, month, day, hour, minute,0);
                }
                return new DateTime();
            }
        }

        public DateTime To
        {
            get
            {
                var root = RootElement.FindElement(By.CssSelector("div[class='torvonix-core-controls-timeline-main-container']"));
                if (root != null)
                {
                    var year = Convert.ToInt32(root.GetAttribute("to-year"));
                    var month = Convert.ToInt32(root.GetAttribute("to-month")) + 1;
                    var day = Convert.ToInt32(root.GetAttribute("to-day"));
                    var hour = Convert.ToInt32(root.GetAttribute("to-hour"));
                    var minute = Convert.ToInt32(root.GetAttribute("to-minute"));
                    return new DateTime(year, month, day, hour, minute,0);
                }
                return new DateTime();
            }
        }

        public TimeLine(PageContext context) : base(context)
        {
            
            var ticks = RootElement.FindElements(By.CssSelector("div[class='time-tick']")).ToList();
            
            if (ticks.Count > 1)
            {
                // The left value has px stripped, is parsed with the invariant culture, then
                // rounded; for example "52.6px" gives 52.6 and a StepLength of 53.
                var number  = Convert.ToDouble(ticks[1].GetCssValue("left").Replace("px", ""), CultureInfo.InvariantCulture);
                StepLength = (int) Math.Round(number);
            }
        }

        private void WaitForLoadingToFinish()
        {
            // Adds 500 ms of fixed delay to every drag, on top of the loading wait itself.
            Thread.Sleep(250);
            WaitForLoadingStop();
            Thread.Sleep(250);
        }

        public void MoveLeftHandle(int steps)
        {
            var leftHandle = WaitForClickable(By.CssSelector("div[data-tag='left-handler']"));
            // Positive steps drag the left handle leftward; for example, StepLength 40 and 3 steps
            // give an offset of -120 pixels.
            var offset = StepLength * steps * -1;
            var action = new Actions(Driver);
            action.ClickAndHold(leftHandle)
                  .MoveByOffset(offset, 0)
                  .Release();
            action.Build();
            action.Perform();
            WaitForLoadingToFinish();
        }

        public void MoveRightHandle (int steps)
        {
            var rightHandle = WaitForClickable(By.CssSelector("div[data-tag='right-handler']"));
            // Positive steps drag the right handle rightward, so StepLength 40 and 3 steps give
            // +120 pixels.
            var offset = StepLength * steps;
            var action = new Actions(Driver);
            action.ClickAndHold(rightHandle)
                  .MoveByOffset(offset, 0)
                  .Release();
            action.Build();
            action.Perform();
            WaitForLoadingToFinish();
        }

        public void MoveWindow (int steps, TimeLineWindowMovementDirection direction)
        {
            var rec = WaitFor(By.CssSelector("div[class='torvonix-core-controls-timeline-main-container']"));
            var timelineStep = Convert.ToInt32(rec.GetAttribute("timeline-step"));
            var mover = StepLength;
            // The container's timeline-step value scales the step width: 0, 1 and any other value
            // keep it unchanged, 2 multiplies it by 7, and 3 multiplies it by 32.
            switch (timelineStep)
            {
                case 0:
                case 1:
                    break;
                case 2:
                    mover = mover * 7;
                    break;
                case 3:
                    mover = mover * 32;
                    break;
                default:
                    break;
            }
            // Left direction negates the offset; for example, StepLength 40, timeline-step 2 and 3
            // steps left give 40 × 7 × 3 × -1 = -840 pixels.
            var offset = mover * steps * (direction == TimeLineWindowMovementDirection.Left ? -1 : 1);
            var action = new Actions(Driver);
            // The drag starts from the main container itself, not from either handle.
            action.ClickAndHold(rec)
                  .MoveByOffset(offset, 0)
                  .Release();
            action.Build();
            action.Perform();
            WaitForLoadingToFinish();
        }
    }
}
