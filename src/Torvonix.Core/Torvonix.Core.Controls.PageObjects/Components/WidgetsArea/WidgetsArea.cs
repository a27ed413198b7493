/*
 * Page object that adds nothing beyond the widgets area's selector and the base construction.
 */
using OpenQA.Selenium;
using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
	public class WidgetsArea : BasePageObject
	{
		public static string Selector => "torvonix-core-controls-widgets-area";


		public WidgetsArea(PageContext context) : base(context)
		{
		}
	}
}
