/*
 * Wraps an info slider control. It reads the main and sub titles from .main-info and .sub-info,
 * and clicks its action and arrow elements. Each member finds its element again under RootElement
 * on every call.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class InfoSlider : BasePageObject
    {

        public InfoSlider(PageContext context) : base(context) { }

        public string MainTitle
        {
            get
            {
                return this.RootElement.FindElement(By.CssSelector(".main-info")).Text;
            }
        }

        public string SubTitle
        {
            get
            {
                return this.RootElement.FindElement(By.CssSelector(".sub-info")).Text;
            }
        }

        public static string Selector
        {
            get
            {
                return "torvonix-core-controls-infoslider";
            }
        }

        /// <summary>
        /// FindElement throws when the element is absent rather than returning null, so a slider
        /// without an action element fails here.
        /// </summary>
        public void TriggerAction()
        {
            this.RootElement.FindElement(By.CssSelector(".action")).Click();
        }

        public void GoForward()
        {
            this.RootElement.FindElement(By.CssSelector(".slider-arrow.next")).Click();
        }

        public void GoBackward()
        {
            this.RootElement.FindElement(By.CssSelector(".slider-arrow.previous")).Click();
        }
    }
}
