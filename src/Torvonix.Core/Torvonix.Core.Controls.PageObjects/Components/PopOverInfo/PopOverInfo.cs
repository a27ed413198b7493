/*
 * Wraps an info icon that opens a pop-over. The constructor builds the inner PopOver page object
 * from this root once, and both the open state and the icon class are read through that object.
 */
using OpenQA.Selenium;
using System.Collections.Generic;
using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class PopOverInfo : BasePageObject
    {
        public PopOver PopOver { get; private set; }
		public bool IsPopOverOpen { get { return PopOver.IsPopOverOpen; } }
		/// <summary>
		/// The icon is searched under the pop-over's anchor rather than this object's root, using
		/// the selector field below.
		/// </summary>
		public string IconClass { get { return PopOver.Anchor.FindElement(By.CssSelector(ICON_CLASS_CSS_SELECTOR)).GetAttribute("class"); } }
		public static string Selector => "torvonix-core-controls-popOverInfo";

		private readonly string ICON_CLASS_CSS_SELECTOR = ".torvonix-core-controls-popoverinfo-icon-button > div";
		public readonly IList<BasePageObject> Content = new List<BasePageObject>();

        public PopOverInfo(PageContext context) : base(context)
		{
			PopOver = CreatePageObject<PopOver>(PopOver.Selector, RootElement, context.Content);
		}
    }
}
