/*
 * Waits for, reads and checks toast notifications, mapping each ToastType to a CSS class through
 * GetLocator. TryWaitFor turns any exception into false and can also wait for the whole toast
 * container to go away. HasMessages looks under the root element for all four types.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System;
using System.Linq;

namespace Torvonix.Core.Shell.PageObjects.Components
{
    public class Toast : BasePageObject
    {
        public static string Selector { get { return "#toast-container"; } }

        public Toast(PageContext context) : base(context)
        {
        }

        public bool TryWaitFor(ToastType type, bool waitToDisappear = false, TimeSpan? timeout = null)
        {
            try
            {
                // With no timeout, DefaultTimeout applies; passing TimeSpan.FromSeconds(5) waits
                // at most five seconds for that type's class to appear.
                WaitFor(GetLocator(type), timeout.HasValue ? timeout.Value : DefaultTimeout);
                if (waitToDisappear)
                {
                    WaitToDisappear();
                }
                return true;
            }
            catch (Exception e)
            {
                // Any failure, including a timeout or a type GetLocator cannot map, returns false
                // instead of throwing.
                return false;
            }
        }

        private By GetLocator(ToastType type)
        {
            var classname = type switch
            {
                ToastType.Error => "toast-error",
                ToastType.Success => "toast-success",
                ToastType.Info => "toast-info",
                ToastType.Warning => "toast-warning",
                _ => throw new NotImplementedException(),
            };

            return By.ClassName(classname);
        }

        public string GetMessage()
        {
            // Reads text from the driver by the context's locator, not relative to RootElement.
            return Driver.FindElement(PageContext.Locator).Text;
        }

        /// <summary>
        /// Waits for the toast to disappear
        /// </summary>
        public void WaitToDisappear()
        {
            WaitForDisappear(By.CssSelector(Selector));
        }

        /// <summary>
        /// Indicates if messages of any type are present
        /// </summary>
        /// <returns></returns>
        public bool HasMessages()
        {
            // Returns true as soon as one toast of any type is present.
            var errors = RootElement.FindElements(GetLocator(ToastType.Error));
            var success = RootElement.FindElements(GetLocator(ToastType.Success));
            var info = RootElement.FindElements(GetLocator(ToastType.Info));
            var warnings = RootElement.FindElements(GetLocator(ToastType.Warning));

            //Join the 4 types of messages in a single list
            return errors.Union(success).Union(info).Union(warnings).Any();
        }
    }
}
