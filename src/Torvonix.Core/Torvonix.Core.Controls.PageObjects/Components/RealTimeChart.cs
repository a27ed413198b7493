/*
 * Reads the state of a real-time chart control from its DOM. Presence checks and counts come from
 * CSS class lookups under RootElement, while Definition and Series parse data attributes into
 * plain result objects. Classes and Attrs map logical keys to the class and attribute names each
 * query uses, so each name is spelled only once. RealTimeChartDefinition.Equals lets a test
 * compare a parsed Definition with an expected one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class RealTimeChart : BasePageObject
    {

        public RealTimeChart(PageContext context) : base(context) { }

        /// <summary>
        /// Keys are the logical names used by the getters, and values are CSS class names, which
        /// get a leading dot when queried, so "serieLastValue" looks up .lastValue.
        /// </summary>
        private static Dictionary<string, string> Classes = new Dictionary<string, string> {
            { "chart", "chart" },
            { "xAxis", "xAxis" },
            { "yAxis", "yAxis" },
            { "clipper", "clipper" },
            { "defs", "defs" },
            { "lines", "lines" },
            { "line", "line" },
            { "areas", "areas" },
            { "area", "area" },
            { "serieLastValue", "lastValue"},
            { "serieCaption", "caption"},
        };

        /// <summary>
        /// Keys are logical names, and values are the data attributes read from the chart, x axis,
        /// y axis and per-series elements.
        /// </summary>
        private static Dictionary<string, string> Attrs = new Dictionary<string, string> {
            { "showCaption", "data-show-caption" },
            { "showAxesLabels", "data-show-axes-labels" },
            { "xAxisRangeInMillis", "data-x-range-in-millis" },
            { "xAxisStepCount", "data-x-step-count" },
            { "xAxisTimeStepInMillis", "data-x-time-step-in-millis" },
            { "xAxisTickInterval", "data-x-tick-interval" },
            { "xAxisTicks", "data-x-ticks" },
            { "xAxisDateTimeFormat", "data-x-date-time-format" },
            { "yAxisMin", "data-y-min" },
            { "yAxisMax", "data-y-max" },
            { "yAxisStepCount", "data-y-step-count" },
            { "yAxisValueStep", "data-y-value-step" },
            { "yAxisUnits", "data-y-units" },
            { "serieName", "data-serie-name" },
            { "color", "data-color" }
        };

        
        public static string Selector
        {
            get
            {
                return "torvonix-core-controls-realTimeChart";
            }
        }

        public bool HasChart
        {
            get
            {
                return RootElement.FindElements(By.CssSelector(string.Format(".{0}", Classes["chart"]))).Count > 0;
            }
        }

        public bool HasCaption
        {
            get
            {
                return RootElement.FindElements(By.CssSelector(string.Format(".{0}", Classes["serieCaption"]))).Count > 0;
            }
        }

        public bool HasAxisLabels
        {
            get
            {
                // Counts text nodes inside the x axis, so an axis drawn without labels reports
                // false.
                return RootElement.FindElements(By.CssSelector(string.Format(".{0} text", Classes["xAxis"]))).Count > 0;
            }
        }

        public int SeriesCount
        {
            get
            {
                // A class selector matches a whole class token, so .line counts elements with the
                // class line and not the lines container.
                return RootElement.FindElements(By.CssSelector(string.Format(".{0}", Classes["line"]))).Count;
            }
        }

        /// <summary>
        /// Each call reads the chart, x axis and y axis elements again, and FindElement throws if
        /// any of them is absent. The bool, int and double parses throw when an attribute is
        /// missing or malformed. double.Parse follows the current thread culture, so "0.5" only
        /// parses where the decimal separator is a dot.
        /// </summary>
        public RealTimeChartDefinition Definition
        {
            get
            {
                IWebElement el = RootElement.FindElement(By.CssSelector(string.Format(".{0}", Classes["chart"])));
                IWebElement xAxis = RootElement.FindElement(By.CssSelector(string.Format(".{0}", Classes["xAxis"])));
                IWebElement yAxis = RootElement.FindElement(By.CssSelector(string.Format(".{0}", Classes["yAxis"])));

                return new RealTimeChartDefinition
                {
                    showCaption = bool.Parse(el.GetAttribute(Attrs["showCaption"])),
                    showAxesLabels = bool.Parse(el.GetAttribute(Attrs["showAxesLabels"])),
                    xAxisRangeInMillis = int.Parse(xAxis.GetAttribute(Attrs["xAxisRangeInMillis"])),
                    xAxisStepCount = int.Parse(xAxis.GetAttribute(Attrs["xAxisStepCount"])),
                    xAxisTimeStepInMillis = int.Parse(xAxis.GetAttribute(Attrs["xAxisTimeStepInMillis"])),
                    xAxisTickInterval = int.Parse(xAxis.GetAttribute(Attrs["xAxisTickInterval"])),
                    xAxisTicks = int.Parse(xAxis.GetAttribute(Attrs["xAxisTicks"])),
                    xAxisDateTimeFormat = xAxis.GetAttribute(Attrs["xAxisDateTimeFormat"]),
                    yAxisMin = double.Parse(yAxis.GetAttribute(Attrs["yAxisMin"])),
                    yAxisMax = double.Parse(yAxis.GetAttribute(Attrs["yAxisMax"])),
                    yAxisStepCount = int.Parse(yAxis.GetAttribute(Attrs["yAxisStepCount"])),
                    yAxisValueStep = double.Parse(yAxis.GetAttribute(Attrs["yAxisValueStep"])),
                    yAxisUnits = yAxis.GetAttribute(Attrs["yAxisUnits"])
                };
            }
        }

        /// <summary>
        /// Builds a fresh dictionary on every access, keyed by each .lastValue element's
        /// data-serie-name. It is empty when no such element exists, and Dictionary.Add throws if
        /// two series share a name.
        /// </summary>
        public Dictionary<string, RealTimeChartSerieDetail> Series {
            get
            {
                var series = new Dictionary<string, RealTimeChartSerieDetail>();
                ReadOnlyCollection<IWebElement> els = RootElement.FindElements(By.CssSelector(string.Format(".{0}", Classes["serieLastValue"])));
                if (els != null && els.Count > 0)
                {
                    foreach (IWebElement el in els)
                    {
                        var serieDetail = new RealTimeChartSerieDetail {
                            color = el.GetAttribute(Attrs["color"]),
                        };
                        // lastValue is parsed from the nested div.color text only when that
                        // element is present; otherwise it keeps its default of 0.
                        IWebElement colorEl = FunctionUtil.GetElementOrNull(el, By.CssSelector("div.color"));
                        if (colorEl != null)
                        {
                            serieDetail.lastValue = double.Parse(colorEl.Text);
                        }
                        series.Add(el.GetAttribute(Attrs["serieName"]), serieDetail);
                    }
                }
                return series;
            }
        }
    }

    /// <summary>
    /// Per-series result: the color from data-color and the last shown value, which is 0 when none
    /// was rendered.
    /// </summary>
    public class RealTimeChartSerieDetail
    {
        public double lastValue;
        public string color;
    }

    /// <summary>
    /// Field-by-field copy of the chart, x axis and y axis data attributes as read by
    /// RealTimeChart.Definition.
    /// </summary>
    public class RealTimeChartDefinition
    {
        public bool showCaption;
        public bool showAxesLabels;
        public int xAxisRangeInMillis;
        public int xAxisStepCount;
        public int xAxisTimeStepInMillis;
        public int xAxisTickInterval;
        public int xAxisTicks;
        public string xAxisDateTimeFormat;
        public double yAxisMin;
        public double yAxisMax;
        public int yAxisStepCount;
        public double yAxisValueStep;
        public string yAxisUnits;

        /// <summary>
        /// Compares all thirteen fields, doubles exactly and strings by value, and a null argument
        /// throws. It overloads object.Equals rather than overriding it, so code that calls
        /// object.Equals or relies on default collection equality still compares references.
        /// </summary>
        public bool Equals(RealTimeChartDefinition a)
        {
            return
                a.showCaption == showCaption &&
                a.showAxesLabels == showAxesLabels &&
                a.xAxisRangeInMillis == xAxisRangeInMillis &&
                a.xAxisStepCount == xAxisStepCount &&
                a.xAxisTimeStepInMillis == xAxisTimeStepInMillis &&
                a.xAxisTickInterval == xAxisTickInterval &&
                a.xAxisTicks == xAxisTicks &&
                a.xAxisDateTimeFormat == xAxisDateTimeFormat &&
                a.yAxisMin == yAxisMin &&
                a.yAxisMax == yAxisMax &&
                a.yAxisStepCount == yAxisStepCount &&
                a.yAxisValueStep == yAxisValueStep &&
                a.yAxisUnits == yAxisUnits;
        }
    }

}
