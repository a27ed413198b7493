/*
 * Page object that reads a rendered data series chart's settings from attributes on its
 * ".data-series-chart-container" element. Each property looks the container up again on every
 * read, so values follow the current DOM.
 */
using OpenQA.Selenium;
using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class DataSeriesChart : BasePageObject
	{
		public static string Selector => "torvonix-core-controls-data-series-chart";

		public bool HasChart => RootElement.FindElements(By.CssSelector("canvas")).Count > 0;
		public int NumberOfSeries
		{
			get
			{
				string seriesLength = RootElement.FindElement(By.CssSelector(".data-series-chart-container")).GetAttribute("series-length");
				// A missing or empty "series-length" attribute gives 0 instead of failing, but any
				// other non-numeric text makes int.Parse throw.
				return !string.IsNullOrEmpty(seriesLength) ? int.Parse(seriesLength) : 0;
			}
		}
		public bool HasCategory => !string.IsNullOrEmpty(Category);
        public string Category => RootElement.FindElement(By.CssSelector(".data-series-chart-container")).GetAttribute("category");
        /// <summary>
        /// Unlike NumberOfSeries, Min and Max have no fallback for an empty value, so a missing
        /// attribute makes int.Parse throw.
        /// </summary>
        public int Min => int.Parse(RootElement.FindElement(By.CssSelector(".data-series-chart-container")).GetAttribute("min"));
        public int Max => int.Parse(RootElement.FindElement(By.CssSelector(".data-series-chart-container")).GetAttribute("max"));
        public string Units => RootElement.FindElement(By.CssSelector(".data-series-chart-container")).GetAttribute("units");
        public string Title => RootElement.FindElement(By.CssSelector(".data-series-chart-container")).GetAttribute("title");
        

        public DataSeriesChart(PageContext context) : base(context) { 	}
	}
}
