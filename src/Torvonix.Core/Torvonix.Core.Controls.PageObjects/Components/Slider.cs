using System.Collections.Generic;
using System.Linq;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;

namespace Torvonix.Core.Controls.PageObjects.Components {

    /// <summary>
    /// PageObject for Slider.
    /// For a working example please refer to the following test :
    /// <see cref="Page_PageComponents.Page_Controls.Controls.Slider"/>
    /// </summary>
    public class Slider : BasePageObject {

        /// <summary>
        /// CSS selector used to detect if current page contains a Slider control.
        /// </summary>
        public static string Selector {
            get { return $"torvonix-core-controls-slider"; }
        }

        /// <summary>
        /// Constructor for the slider control
        /// </summary>
        /// <param name="context">Instance of the current page.</param>
        public Slider(PageContext context) : base(context) { }

        /// <summary>
        /// Getter for the current value on the slider
        /// </summary>
        public string GetCurrentSliderValue
        {
            get
            {
                // Returns the raw attribute string, with no parsing.
                return RootElement.FindElement(By.CssSelector("div[data-value]")).GetAttribute("data-value");
            }
        }

        /// <summary>
        /// Getter that returns the list of steps in the current Slider
        /// </summary>
        public IEnumerable<SliderStep> Steps
        {
            get
            {
                // Each read waits for the tick list and builds new SliderStep objects, so
                // NumberOfSteps, FirstStep and LastStep each query the page again.
                return CreatePageObjects<SliderStep>(WaitFor(By.CssSelector("ul.k-slider-items")));
            }
        }

        /// <summary>
        /// Function that drags the drag ball to the step passed as parameter
        /// </summary>
        /// <param name="step"></param>
        public void DragToStep(int step)
        {
            // One Down press per tick drives the handle to the low end from any start, so the Up
            // presses count from the first tick. This relies on each press moving one tick: with 5
            // ticks and step 2, the handle ends on the third tick.
            SliderDragBall.MoveCursorDown(Steps.Count());
            SliderDragBall.MoveCursorUp(step);
            return;
        }

        /// <summary>
        /// Getter that returns the SliderDragBall page object in the Slider control
        /// </summary>
        public DragBall SliderDragBall
        {
            get
        {
                return CreatePageObject<DragBall>();
            }
        }

        /// <summary>
        /// Returns the number of steps currently on the Slider control
        /// </summary>
        public int NumberOfSteps
        {
            get
            {
                // An empty tick list gives 0.
                return Steps.ToList().Count;
            }
        }

        /// <summary>
        /// Getter that returns the first SliderStep on the Slider control
        /// </summary>
        public SliderStep FirstStep
        {
            get
            {
                // First throws InvalidOperationException when the slider has no ticks.
                return Steps.First();
            }
        }

        /// <summary>
        /// Getter that returns the value of the FirstStep in the control
        /// </summary>
        public int FirstStepValue
        {
            get
            {
                // The tick value is read from its title. A missing or non-integer title makes
                // int.Parse throw.
                return int.Parse(FirstStep.RootElement.GetAttribute("title"));
            }
        }

        /// <summary>
        /// Getter that returns the last SliderStep on the Slider control
        /// </summary>
        public SliderStep LastStep
        {
            get
            {
                return Steps.Last();
            }
        }

        /// <summary>
        /// Getter that returns the value of the LastStep in the control
        /// </summary>
        public int LastStepValue
        {
            get
            {
                return int.Parse(LastStep.RootElement.GetAttribute("title"));
            }
        }

        /// <summary>
        /// PageObject for a SliderDragBall.
        /// </summary>
        public class DragBall : BasePageObject {

            /// <summary>
            /// CSS selector used to detect if current page contains the DragBall control.
            /// </summary>
            public static string Selector {
                get { return $"a.k-draghandle"; }
            }

            /// <summary>
            /// Constructor for the DragBall control
            /// </summary>
            /// <param name="context">Instance of the current page.</param>
            public DragBall(PageContext context) : base(context) { }

            /// <summary>
            /// Function that moves the cursor down in the SliderDragBall.
            /// </summary>
            /// <param name="numberOfMovements">The number of movements we want to move down the cursor.</param>
            public void MoveCursorDown(int numberOfMovements)
            {
                Actions actions = new Actions(Driver);
                // The click focuses the handle so the queued key presses reach it. All the keys
                // are sent in the single Perform below.
                actions.Click(RootElement);
                
                // A count of zero or less sends no keys, but the click still happens.
                for (int i = 0; i < numberOfMovements; i++)
                {
                    actions.SendKeys(Keys.ArrowDown);
                }

                actions.Build().Perform();
                
            }

            /// <summary>
            /// Function that moves the cursor up in the SliderDragBall.
            /// </summary>
            /// <param name="numberOfMovements">The number of movements we want to move up the cursor.</param>
            public void MoveCursorUp(int numberOfMovements)
            {
                Actions actions = new Actions(Driver);
                // Same sequence as MoveCursorDown, using ArrowUp.
                actions.Click(RootElement);

                for (int i = 0; i < numberOfMovements; i++)
                {
                    actions.SendKeys(Keys.ArrowUp);
                }

                actions.Build().Perform();
            }
        }

        /// <summary>
        /// PageObject for a SliderStep.
        /// </summary>
        public class SliderStep : BasePageObject {

            /// <summary>
            /// CSS selector used to detect if current page contains the SliderStep control.
            /// </summary>
            public static string Selector {
                get { return $"li.k-tick"; }
            }

            /// <summary>
            /// Constructor for the SliderStep control
            /// </summary>
            /// <param name="context">Instance of the current page.</param>
            public SliderStep(PageContext context) : base(context) { }
           
        }
    }
}
