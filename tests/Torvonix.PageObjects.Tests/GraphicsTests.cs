/*
 * Drives the graphics page objects against graphics.html through a shared Browser fixture. It
 * covers node editor drags, links and menus; diagram moves, new links and link editing; canvas
 * pointer records; calendar events; chart and gauge readings; and matrix structure and row
 * options. Each test builds its page objects from browser.Context with a component's selector and
 * acts through them. It then checks the result both with the page objects' own readers and with
 * raw CSS queries through the small helpers.
 */
namespace Torvonix.PageObjects.Tests
{
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Linq;
    using OpenQA.Selenium;
    using OpenQA.Selenium.Interactions;
    using Torvonix.Core.Controls.PageObjects.Components;
    using Xunit;

    /// <summary>
    /// xUnit creates a new instance for each test and runs the tests of the "browser" collection
    /// one at a time on the same Browser fixture, so the constructor opens the page before every
    /// test.
    /// </summary>
    [Collection("browser")]
    public class GraphicsTests
    {
        private readonly Browser browser;

        public GraphicsTests(Browser browser)
        {
            this.browser = browser;
            // The tests rely on a freshly opened page: one removes the link n1.out-n2.in that
            // another expects to find, and the page starts with exactly that one link circle.
            browser.Open("graphics.html");
        }

        /// <summary>
        /// Counts matches in the whole document, not within a component, so a zero count means the
        /// element is gone everywhere.
        /// </summary>
        private int Count(string css) => browser.Driver.FindElements(By.CssSelector(css)).Count;

        /// <summary>
        /// Selenium's FindElement throws NoSuchElementException when nothing matches and otherwise
        /// returns the first match.
        /// </summary>
        private IWebElement Find(string css) => browser.Driver.FindElement(By.CssSelector(css));

        /// <summary>
        /// Text of the newest canvas log entry; Last throws on an empty log, so it is read only
        /// after a canvas action.
        /// </summary>
        private string LastCanvasRecord => browser.Driver.FindElements(By.CssSelector("#canvas-log li")).Last().Text;

        [Fact]
        public void DragsANodeLinksTwoPortsAndRemovesANodeFromItsMenu()
        {
            var editor = new NodeEditor<SimpleGraphNode>(browser.Context(NodeEditor<SimpleGraphNode>.Selector));
            SimpleGraphNode sink = editor.GetNode("n3");
            // The same sink object is read again after the drag, so GetLocation must report the
            // moved node: a 40, 30 drag from (100, 50) is expected at (140, 80).
            Point before = sink.GetLocation();

            editor.DragNode("n3", 40, 30);
            editor.CreateLink("n1", "out", "n3", "in");

            Assert.Equal(new Point(before.X + 40, before.Y + 30), sink.GetLocation());
            // Link ids have the form source.port-target.port, so n1.out to n3.in is n1.out-n3.in.
            Assert.Equal(1, Count("circle[data-link-id='n1.out-n3.in']"));

            // Removing the node through its own menu must also remove the link attached to it.
            sink.ClickMenuOption(MenuOption.Remove);

            Assert.False(editor.NodeExists("n3"));
            Assert.Equal(0, Count("circle[data-link-id='n1.out-n3.in']"));
        }

        [Fact]
        public void TellsMissingNodesAndClicksLinkOptionsByIndexAndById()
        {
            var editor = new NodeEditor<SimpleGraphNode>(browser.Context(NodeEditor<SimpleGraphNode>.Selector));

            Assert.False(editor.NodeExists("n9"));
            Assert.True(editor.NodeExists("n2"));
            // Ports come back in page order, in before out, read by their port-id attribute.
            Assert.Equal(new[] { "in", "out" }, editor.GetNode("n2").Ports.Select(port => port.GetAttribute("port-id")));

            // Option index 1 of the link menu makes the link dashed; Find reads the first
            // svg.links line, which is this link since the page holds only one.
            editor.ClickLinkOption("n1.out-n2.in", 1);
            Assert.Equal("6 3", Find("svg.links line").GetAttribute("stroke-dasharray"));

            editor.RemoveLink("n1.out-n2.in");
            Assert.Equal(0, Count("circle[data-link-id]"));
        }

        [Fact]
        public void ClickingTheNodeEditorClosesTheOpenLinkMenu()
        {
            var editor = new NodeEditor<SimpleGraphNode>(browser.Context(NodeEditor<SimpleGraphNode>.Selector));
            new Actions(browser.Driver).ContextClick(Find("circle[data-link-id='n1.out-n2.in']")).Perform();
            Assert.True(Find(".link-menu").Displayed);

            // Click returns the element it clicked, here the editor root; the link itself must
            // survive the click.
            Assert.Equal(editor.RootElement, editor.Click());

            Assert.False(Find(".link-menu").Displayed);
            Assert.Equal(1, Count("circle[data-link-id]"));
        }

        [Fact]
        public void MovesNodesDrawsLinksAndRemovesANodeOfTheDiagram()
        {
            var diagram = new Diagram(browser.Context(Diagram.Selector));
            IWebElement end = Find("g[model-id='d3']");
            Point before = end.Location;

            diagram.MoveNode("d3", 60, 20);
            // One new link ends on node d3 and carries data-target; the other ends 150 pixels
            // below d2 on empty space and carries data-point instead.
            diagram.DragNewLinkToTargetNode("d1", "d3");
            diagram.DragNewLinkByOffset("d2", 0, 150);

            Assert.Equal(new Point(before.X + 60, before.Y + 20), end.Location);
            Assert.Equal(1, Count("g[data-source='d1'][data-target='d3']"));
            Assert.Equal(1, Count("g[data-source='d2'][data-point]"));

            diagram.RemoveNode("d1");
            // The union selector covers the node's SVG group, its HTML element and any link
            // starting at it, so all three must be gone.
            Assert.Equal(0, Count("g[model-id='d1'], div[id='d1'], g[data-source='d1']"));
        }

        [Fact]
        public void EditsTheLinkPropertiesThroughTheLinkEditor()
        {
            var diagram = new Diagram(browser.Context(Diagram.Selector));

            // Dashed maps to a stroke-dasharray of 6 3 and Circle to marker-start url(#m-Circle);
            // None leaves marker-end unset, which GetAttribute returns as null.
            diagram.EditLinkProperties("L1", new Diagram.LinkProperties
            {
                label = "approved",
                width = 4,
                dashed = true,
                smooth = true,
                sourceMarker = Diagram.MarkerType.Circle,
                targetMarker = Diagram.MarkerType.None
            });

            IWebElement link = Find("g[model-id='L1']"), path = link.FindElement(By.TagName("path"));
            Assert.Equal("approved", link.FindElement(By.TagName("text")).Text);
            Assert.Equal("4", path.GetAttribute("stroke-width"));
            Assert.Equal("6 3", path.GetAttribute("stroke-dasharray"));
            Assert.Equal("true", link.GetAttribute("data-smooth"));
            Assert.Equal("url(#m-Circle)", path.GetAttribute("marker-start"));
            Assert.Null(path.GetAttribute("marker-end"));
            Assert.False(Find(".link-editor").Displayed);
        }

        [Fact]
        public void DragsAndClicksAtCanvasPointsAndSelectsAndOpensCalendarEvents()
        {
            var canvas = new Canvas(browser.Context(Canvas.SelectorById("sketch")));
            var calendar = new Calendar(browser.Context(Calendar.Selector));

            // Points are fractions of the canvas size. The records agree with a 300 by 200 area,
            // so (0.1, 0.2) becomes 30,40 and (0.5, 0.6) becomes 150,120, with the held Shift
            // noted at both ends.
            canvas.DragBetweenTwoPoints(0.1f, 0.2f, 0.5f, 0.6f, Keys.Shift);
            Assert.Equal("drag 30,40 shift to 150,120 shift", LastCanvasRecord);
            canvas.ClickAtPoint(0.25f, 0.5f, null, false);
            Assert.Equal("click 75,100", LastCanvasRecord);
            // Fractions outside 0..1 are expected to be held at the edges, -1 to 0 and 2 to 199.
            // The final true turns the click into a double click, with Ctrl recorded.
            canvas.ClickAtPoint(-1f, 2f, Keys.Control, true);
            Assert.Equal("dblclick 0,199 ctrl", LastCanvasRecord);

            // Events are picked by index: 1 selects Planning and 2 opens Review.
            calendar.SelectEvent(1);
            Assert.Equal(new[] { "Planning" }, browser.Driver.FindElements(By.CssSelector(".fc-event.selected .fc-title")).Select(e => e.Text));
            calendar.OpenEvent(2);
            Assert.Equal("Review", Find(".event-dialog").Text);
        }

        [Fact]
        public void ReadsChartSeriesAndAxesAndVisualDataValues()
        {
            var chart = new RealTimeChart(browser.Context(RealTimeChart.Selector));
            var series = new DataSeriesChart(browser.Context(DataSeriesChart.Selector));
            var gauge = new VisualData(browser.Context("#gauge"));

            Assert.True(chart.HasChart && chart.HasCaption && chart.HasAxisLabels);
            Assert.Equal(2, chart.SeriesCount);
            RealTimeChartDefinition definition = chart.Definition;
            // Equality goes through the definition type's own Equals. The expected axes are
            // consistent: 60000 ms in 6 steps of 10000 ms, and 0 to 100 in 5 steps of 20.
            Assert.True(definition.Equals(new RealTimeChartDefinition
            {
                showCaption = true, showAxesLabels = true, xAxisRangeInMillis = 60000, xAxisStepCount = 6, xAxisTimeStepInMillis = 10000,
                xAxisTickInterval = 2, xAxisTicks = 3, xAxisDateTimeFormat = "HH:mm:ss", yAxisMin = 0, yAxisMax = 100, yAxisStepCount = 5, yAxisValueStep = 20, yAxisUnits = "%"
            }));
            Assert.Equal(new[] { "CPU", "Memory" }, chart.Series.Keys);
            Assert.Equal(42.5, chart.Series["CPU"].lastValue);
            Assert.Equal("#14a9fa", chart.Series["Memory"].color);

            Assert.True(series.HasChart && series.HasCategory);
            Assert.Equal((3, "Month", 0, 500, "kWh", "Energy"), (series.NumberOfSeries, series.Category, series.Min, series.Max, series.Units, series.Title));

            // The delta numbers agree with a fall from 77 to 73: -4 / 77 is about -5.19 percent,
            // shown as -5.2.
            Assert.Equal((73.0, 73.0, -4.0, -5.2), (gauge.GetValue(), gauge.GetPercentage(), gauge.GetDelta(), gauge.GetDeltaPercentage()));
            Assert.Equal(VisualData.YELLOW_COLOR_DEFAULT, gauge.GetCurrentColor());
            Assert.True(gauge.HasPrimaryLabel() && gauge.HasSecondaryLabel());
        }

        [Fact]
        public void ReadsVisualDataByItsDataTypeAndWaitsForAChangedValue()
        {
            var kpi = new VisualData(browser.Context("#kpi"));
            var gauge = new VisualData(browser.Context("#gauge"));
            var ring = new VisualData(browser.Context("#ring"));

            Assert.Equal(VisualDataType.NumberDelta, kpi.GetVisualDataType());
            Assert.Equal(VisualDataType.RadialGauge, gauge.GetVisualDataType());
            Assert.Equal(VisualDataType.FullCircle, ring.GetVisualDataType());
            // A value of 9 at 90 percent agrees with a ring whose full scale is 10.
            Assert.Equal((9.0, 90.0), (ring.GetValue(), ring.GetPercentage()));
            Assert.False(ring.HasPrimaryLabel());

            // The wait flags make GetValue hold until the KPI reads 57.5 instead of returning the
            // first reading.
            Assert.Equal(57.5, kpi.GetValue(forceWaitForChange: true, expectedValueToWait: 57.5));
            Assert.Equal((15.5, VisualData.YELLOW_COLOR_DEFAULT), (kpi.GetDelta(), kpi.GetCurrentColor()));
        }

        [Fact]
        public void ReadsTheMatrixTitleColumnGroupsRowsAndCells()
        {
            var matrix = new Matrix(browser.Context(Matrix.Selector));

            Assert.Equal("Skills", matrix.Title);
            // Columns maps each group title to its child columns; the ungrouped Avg column has an
            // empty title, hence :Avg.
            Assert.Equal(new[] { "2023:H1,H2", "2024:H1", ":Avg" }, matrix.Columns.Select(group => group.Key + ":" + string.Join(",", group.Value)));
            Assert.Equal(new[] { "2023:H1,H2", "2024:H1", ":Avg" }, matrix.GetMatrixColumnGroups().Select(group => group.Title + ":" + string.Join(",", group.ChildColumns)));
            // GetMatrixRows returns labels as string[] when onlyGetLabels is true and row elements
            // as ReadOnlyCollection<IWebElement> otherwise, so each call is cast.
            Assert.Equal(new[] { "Ann", "Bob", "Cid" }, (string[])matrix.GetMatrixRows(onlyGetLabels: true));
            Assert.Equal(3, ((ReadOnlyCollection<IWebElement>)matrix.GetMatrixRows()).Count);
            Assert.Equal(new[] { "Team A:Ann,Bob", "Team B:Cid" }, matrix.GetMatrixRowGroups().Select(group => group.Title + ":" + string.Join(",", group.ChildRows)));
            Assert.Equal(2, matrix.GetMatrixMainRows().Count);
            // Each row's cell texts are joined, so 3454 is Ann's four cells 3, 4, 5 and 4 under
            // H1, H2, H1 and Avg.
            Assert.Equal(new[] { "3454", "2232", "5444" }, matrix.GetMatrixCells().Select(row => string.Concat(row.Select(cell => cell.Text))));
        }

        [Fact]
        public void GivesTheOptionsOfAMatrixRowOrRowGroupOnlyWithinRange()
        {
            var matrix = new Matrix(browser.Context(Matrix.Selector));

            // With three rows and two row groups, row indexes -1 and 3 and group index 2 fall
            // outside and yield null instead of an options object.
            Assert.Null(matrix.GetRowMoreOptions(-1));
            Assert.Null(matrix.GetRowMoreOptions(3));
            Assert.Null(matrix.GetRowGroupMoreOptions(2));

            // Row index 1 is Bob, so deleting it leaves Ann and Cid and drops the 2232 row of
            // cells.
            matrix.GetRowMoreOptions(1).Select("Delete");
            Assert.Equal(new[] { "Ann", "Cid" }, (string[])matrix.GetMatrixRows(onlyGetLabels: true));
            Assert.Equal(new[] { "3454", "5444" }, matrix.GetMatrixCells().Select(row => string.Concat(row.Select(cell => cell.Text))));

            matrix.GetRowGroupMoreOptions(0).Select("Collapse");
            Assert.False(Find(".matrix-collapsible-rows-container").Displayed);
        }
    }
}
