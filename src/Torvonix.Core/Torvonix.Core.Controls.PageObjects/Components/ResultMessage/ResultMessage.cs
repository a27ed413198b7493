/*
 * Reads an alert box's kind and text, both taken from the element three div levels below the root.
 */
using OpenQA.Selenium;
using System;
using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
	public class ResultMessage : BasePageObject
	{
		public enum AlertType
		{
			INFO,
			WARNING,
			SUCCESS,
			DANGER
		};

		public AlertType Type
		{
			get
			{
				string v = RootElement.FindElement(By.CssSelector("div > div > div")).GetAttribute("class");
				// The checks run in order and the first class name found wins, so a class of
				// "alert alert-warning" gives WARNING. A class holding none of the four names
				// throws.
				if (v.Contains("alert-info")) return AlertType.INFO;
				else if (v.Contains("alert-warning")) return AlertType.WARNING;
				else if (v.Contains("alert-success")) return AlertType.SUCCESS;
				else if (v.Contains("alert-danger")) return AlertType.DANGER;
				else throw new Exception("Couldn't parse alert type of the result HTML tag");
			}
		}
		/// <summary>
		/// The text comes from the same nested div that Type reads.
		/// </summary>
		public string Message { get { return RootElement.FindElement(By.CssSelector("div > div > div")).Text; } }

		public static string Selector => "torvonix-core-controls-result-message";

		public ResultMessage(PageContext context) : base(context)
		{
		}
	}
}
