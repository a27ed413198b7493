/*
 * Models a horizontal list of steps as li elements, each wrapped in an item page object whose
 * state is read from its CSS classes. Items can be found by position, by their data-custom
 * attribute, or all at once. SelectByIndex clicks a step and reports whether its state changed.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class HorizontalStepList : BasePageObject
    {
        public static string Selector
        {
            get { return "torvonix-core-controls-horizontal-step-list"; }
        }

        public HorizontalStepList(PageContext context) : base(context) { }

        public HorizontalStepListItem GetItem(int index)
        {
            // Retries creating the item page object for the given index until the wait succeeds.
            return WaitFor(_ => CreatePageObject<HorizontalStepListItem>(index: index));
        }

        public HorizontalStepListItem GetItem(string name)
        {
            var element = WaitFor(By.XPath($".//li[@data-custom='{name}']"), RootElement);
            return new HorizontalStepListItem(Driver, element);
        }

        public bool isOptionAvailable(string option)
        {
            return RootElement.FindElements(By.XPath($".//li[@data-custom='{option}']")).Count > 0;
        }
        public List<HorizontalStepListItem> Items
        {
            get
            {
                var stepList = new List<HorizontalStepListItem>();
                // Collects every li under the root, at any depth, in document order.
                foreach(var step in RootElement.FindElements(By.XPath($".//li")))
                {
                    stepList.Add(new HorizontalStepListItem(Driver, step));
                }
                return stepList;
            }
        }

        /// <summary>
        /// Returns true at once when the step is already selected. Otherwise it clicks the step,
        /// reads it again and returns true only if its state differs from before the click, or
        /// false on a WebDriver wait timeout. For example, a NOTDONE step that becomes SELECTED
        /// gives true, and one that stays NOTDONE gives false.
        /// </summary>
        public bool SelectByIndex(int index)
        {
            var item = GetItem(index);
            var oldState = StateType.NOTDONE;

            if (item.State != StateType.SELECTED)
            {
                oldState = item.State;
                try
                {
                    item.Click();
                    item = GetItem(index); // Get it again just in case page has been redrawn
                    return item.State != oldState;
                }
                catch (WebDriverTimeoutException)
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
    }

    public class HorizontalStepListItem : BasePageObject
    {
        public static string Selector
        {
            get { return "li"; }
        }

        public string Text
        {
            get
            {
                return RootElement.FindElement(By.CssSelector(".item-content-inner")).Text;
            }
        }

        public string StepSelector
        {
            get { return RootElement.GetAttribute("data-custom"); }
        }

        public StateType State
        {
            get
            {
                // Classes are matched as substrings and "done" is tested first, so an item
                // carrying both done and selected reports DONE.
                if (RootElement.GetAttribute("class").Contains("done"))
                {
                    return StateType.DONE;
                } else if (RootElement.GetAttribute("class").Contains("selected"))
                {
                    return StateType.SELECTED;
                }
                else
                {
                    return StateType.NOTDONE;
                }
            }
        }

        public HorizontalStepListItem(PageContext context) : base(context) { }
        public HorizontalStepListItem(IWebDriver driver, IWebElement rootElement) : base(driver, rootElement) { }
        
    }

}
