/*
 * Drives the chrome components on chrome.html through their page objects on the shared browser:
 * action bar, overlay buttons, page and widget headers, tools, side bar, info slider, page
 * sections, panels and splitter. The constructor reopens the page before every test, so no state
 * carries over between them. Each page object is built from a context on its class's static
 * Selector, with an index for a later match. Checks read both the objects and the page's #log
 * element, where each action that takes effect adds one line. Values that a later step would
 * change are captured in locals first.
 */
namespace Torvonix.PageObjects.Tests
{
    using System.Linq;
    using OpenQA.Selenium;
    using Torvonix.Core.Controls.PageObjects.Components;
    using Torvonix.Core.PageObjects;
    using Xunit;

    [Collection("browser")]
    public class ChromeTests
    {
        private readonly Browser browser;

        public ChromeTests(Browser browser)
        {
            this.browser = browser;
            browser.Open("chrome.html");
        }

        /// <summary>
        /// Read anew on each use, so it holds every line logged since the constructor opened the
        /// page.
        /// </summary>
        private string Log => browser.Driver.FindElement(By.Id("log")).Text;

        /// <summary>
        /// The args reach the script as its arguments array, which TopInSections relies on.
        /// </summary>
        private object Script(string script, params object[] args) => ((IJavaScriptExecutor)browser.Driver).ExecuteScript(script, args);

        /// <summary>
        /// Builds a fresh ActionBar on each call; the index picks the nth action bar, so Bar(1) is
        /// the second.
        /// </summary>
        private ActionBar Bar(int index = 0) => new ActionBar(browser.Context(ActionBar.Selector, index));

        [Fact]
        public void ActionBarClicksButtonsSplitButtonsMoreActionsAndHidesLabelsFromItsRightClickMenu()
        {
            ActionBar bar = Bar();

            bar.Buttons["save"].Click();
            bar.ButtonGroups["export"].Click();
            bar.ButtonGroups["export"].Buttons["export-pdf"].Click();
            DropdownMenu more = bar.MoreActionsDropdownMenu;
            more.OpenMenu();
            more.ClickByItemName("Print");
            bar.OpenContextMenu().ClickShowHideActionLabels();

            // The group's own click and the label toggle add no line, while the export-pdf button
            // inside the group and the Print item each add one.
            Assert.Equal("click:save\nclick:export-pdf\nmore:Print", Log);
            Assert.Equal(new[] { "edit", "view" }, bar.ActionGroups.Keys.OrderBy(key => key));
            Assert.False(more.IsOpen);
            // Hiding action labels empties the save button's label but leaves the group label,
            // which the group-labels toggle hides in another test.
            Assert.Equal("", bar.Buttons["save"].Label);
            Assert.Equal("Edit", bar.ActionGroups["edit"].Label);
        }

        [Fact]
        public void DisabledButtonsItemsAndOverlayButtonsAreToldApartAndDoNothing()
        {
            ActionBar bar = Bar();
            ActionGroup edit = bar.ActionGroups["edit"];
            ActionButtonGroup export = bar.ButtonGroups["export"];
            var overlay = new OverlayButton(browser.Context(OverlayButton.Selector));
            var disabledOverlay = new OverlayButton(browser.Context(OverlayButton.Selector, 1));

            bar.Buttons["delete"].Click();
            disabledOverlay.Click();
            overlay.Click();

            // Only the enabled overlay logs; the disabled delete button and the disabled second
            // overlay are clicked without effect.
            Assert.Equal("overlay:new", Log);
            Assert.False(bar.Buttons["delete"].IsEnabled);
            Assert.True(bar.Buttons["save"].IsEnabled);
            Assert.True(export.IsEnabled);
            Assert.Equal("Export", export.Label);
            Assert.False(export.Buttons["export-csv"].IsEnabled);
            Assert.True(export.Buttons["export-pdf"].IsEnabled);
            Assert.True(overlay.IsEnabled);
            Assert.False(disabledOverlay.IsEnabled);
            // The edit group has four buttons, one of them not visible. The default
            // GetOrLoadActionButtons call leaves delete out, while forceLoad with
            // onlyVisibleButtons false brings it in.
            Assert.Equal((4, 3), (edit.NumberOfButtons, edit.NumberOfVisibleButtons));
            Assert.DoesNotContain("delete", edit.GetOrLoadActionButtons().Keys);
            Assert.Contains("save", edit.GetOrLoadActionButtons().Keys);
            Assert.Contains("delete", edit.GetOrLoadActionButtons(forceLoad: true, onlyVisibleButtons: false).Keys);
            Assert.Equal(new[] { "export" }, edit.GetOrLoadActionButtonGroups().Keys);
            // Of the two more-actions items, one is active and one inactive.
            Assert.Equal((2, 1, 1), (bar.MoreActionsDropdownMenu.NumberOfItems, bar.MoreActionsDropdownMenu.NumberOfActiveItems, bar.MoreActionsDropdownMenu.NumberOfInactiveItems));
        }

        [Fact]
        public void ButtonsAndGroupsFoundByDataTagWorkAndHiddenGroupsAreLeftOut()
        {
            ActionBar bar = Bar();

            bar.Buttons["refresh"].Click();
            bar.OpenContextMenu().ClickShowHideActionGroupLabels();

            Assert.Equal("click:refresh", Log);
            Assert.Equal("", bar.ActionGroups["view"].Label);
            Assert.Equal("Refresh", bar.Buttons["refresh"].Label);
            // CheckIfActionGroupExists finds admin in the page, though ActionGroups leaves that
            // hidden group out.
            Assert.True(bar.CheckIfActionGroupExists("admin"));
            Assert.False(bar.ActionGroups.ContainsKey("admin"));
            Assert.True(bar.CheckIfButtonExists("delete"));
            Assert.False(bar.CheckIfButtonExists("print"));
            // The second action bar is expected to offer no context menu, so OpenContextMenu gives
            // null.
            Assert.Null(Bar(1).OpenContextMenu());
        }

        [Fact]
        public void BasePageAndWidgetShowTheirTitlesAndFoldTheirActionBars()
        {
            var page = new BasePage(browser.Context(BasePage.Selector));
            var area = new WidgetsArea(browser.Context(WidgetsArea.Selector));
            // Passing the area's root element as Parent makes FindRootElement search inside the
            // widgets area instead of the whole page.
            var widget = new BaseWidget(new PageContext(browser.Driver, By.CssSelector(BaseWidget.Selector), area.RootElement));

            // A second collapse is expected to leave the bar collapsed. The state is saved before
            // ExpandActionBar changes it.
            page.CollapseActionBar();
            page.CollapseActionBar();
            bool pageCollapsed = page.IsActionBarCollapsed;
            page.ExpandActionBar();
            widget.CollapseActionBar();
            bool widgetCollapsed = widget.IsActionBarCollapsed();
            widget.ExpandActionBar();
            bool widgetExpanded = !widget.IsActionBarCollapsed();
            // Choosing Collapse panel from the widget's options collapses its action bar again,
            // which the final IsActionBarCollapsed check expects.
            widget.MoreOptions.Select("Collapse panel");

            Assert.Equal(("icon-core-orders", "Orders", "All open orders"), (page.PageIcon, page.PageLabel, page.PageSublabel));
            Assert.Equal(("icon-core-chart", "Sales", "This week"), (widget.IconClass, widget.Title, widget.Subtitle));
            Assert.True(pageCollapsed);
            Assert.False(page.IsActionBarCollapsed);
            Assert.True(widgetCollapsed);
            Assert.True(widgetExpanded);
            Assert.True(widget.IsActionBarCollapsed());
            Assert.True(page.ActionBar.Buttons.ContainsKey("save"));
            // Only the widget's own button is expected here, although the page's action bar holds
            // save.
            Assert.Equal(new[] { "sales-export" }, widget.Elements<ActionButton>(ActionButton.Selector).Select(button => button.ButtonId));
        }

        [Fact]
        public void ToolsWidgetPicksToolsByActionAndIndexAndSaysWhenThereIsNone()
        {
            var tools = new ToolsWidget(browser.Context(ToolsWidget.Selector));

            // SelectByIndex gives false for an index with no tool and logs nothing, so the log
            // holds just Clear and Group.
            Assert.True(tools.SelectByAction(ToolsWidgetAction.Clear));
            Assert.True(tools.SelectByIndex(2));
            Assert.False(tools.SelectByIndex(3));
            Assert.Equal("tool:Clear\ntool:Group", Log);
            // GetItem with no argument is expected to give the Add tool.
            Assert.Equal("Add", tools.GetItem().Id);
        }

        [Fact]
        public void SideBarItemsAndInfoSliderReactToClicks()
        {
            var dashboards = new SideBarItem(browser.Context(SideBarItem.Selector));
            var reports = new SideBarItem(browser.Context(SideBarItem.Selector, 1));
            var slider = new InfoSlider(browser.Context(InfoSlider.Selector));

            // The logged line carries both the option chosen and the item's name.
            reports.MoreOptions.Select("Open");
            // The titles after one step forward are kept before the steps back change them.
            slider.GoForward();
            (string, string) forward = (slider.MainTitle, slider.SubTitle);
            // Two steps back from Stock land on Alerts, and TriggerAction logs the title showing
            // then.
            slider.GoBackward();
            slider.GoBackward();
            slider.TriggerAction();

            Assert.Equal(("Dashboards", true), (dashboards.Name, dashboards.IsToOpenOnStartUp));
            Assert.Equal(("Reports", false), (reports.Name, reports.IsToOpenOnStartUp));
            Assert.Equal(("Stock", "3 low"), forward);
            Assert.Equal(("Alerts", "none"), (slider.MainTitle, slider.SubTitle));
            Assert.Equal("option:Open:Reports\nslider:Alerts", Log);
        }

        /// <summary>
        /// Gives the section's top minus the sections container's top, rounded to whole pixels, so
        /// 0 means the section sits at the container's top edge. The id goes unquoted into the
        /// attribute selector, so it must be a plain identifier such as sharing. ExecuteScript
        /// hands the whole number back as a long.
        /// </summary>
        private long TopInSections(string sectionId) => (long)Script(
            "var s = document.querySelector('torvonix-core-controls-page-sections');" +
            "return Math.round(s.querySelector('[section-id=' + arguments[0] + ']').getBoundingClientRect().top - s.getBoundingClientRect().top);", sectionId);

        [Fact]
        public void PageSectionsScrollToASectionFromTheScrollSpyOrTheSection()
        {
            var sections = new PageSections(browser.Context(PageSections.Selector));

            // Clicking the Sharing label in the scroll spy should bring the sharing section to the
            // top. Its offset is read before the next scroll moves it.
            sections.ClickScrollSpySection("Sharing");
            long sharingTop = TopInSections("sharing");
            sections.GetSection("security").ScrollToSection();

            Assert.Equal(new[] { "General", "Security", "Sharing", "Notes" }, sections.ScrollSpySections);
            Assert.Equal(0, sharingTop);
            Assert.Equal(0, TopInSections("security"));
            Assert.Equal("Security", sections.GetSection("security").Title);
        }

        [Fact]
        public void SectionsCollapseAndExpandAgainAndShowTheirPlaceholder()
        {
            var sections = new PageSections(browser.Context(PageSections.Selector));
            PageSection general = sections.GetSection("general");
            PageSection notes = sections.GetSection("notes");

            general.Collapse();
            bool collapsed = !general.Expanded;
            general.Expand();
            // Expanding a section that is already expanded must leave it expanded.
            general.Expand();

            Assert.True(collapsed);
            Assert.True(general.Expanded);
            // Only the collapsed notes section is expected to show its placeholder.
            Assert.False(general.PlaceholderVisible);
            Assert.True(notes.PlaceholderVisible);
            Assert.False(notes.Expanded);
            // An unknown id gives null rather than throwing.
            Assert.Null(sections.GetSection("missing"));
            Assert.Equal(4, sections.InnerSections.Count);
        }

        [Fact]
        public void PanelBarMenuAndExpanderOpenAndCollapseTheirPanels()
        {
            var panel = new PanelBar(browser.Context(PanelBar.Selector));
            var menu = new CollapsiblePanelsMenu(browser.Context(CollapsiblePanelsMenu.Selector));
            var expander = new OptionsExpander(browser.Context(OptionsExpander.Selector));

            // Reading the items does not leave the panel open; OpenSubMenu then opens it and logs
            // the submenu id.
            string[] items = panel.GetItems();
            bool openAfterItems = panel.IsOpen;
            panel.OpenSubMenu("advanced");
            menu.ExpandSection("columns");
            menu.CollsapseSection("filters");
            expander.Click();

            Assert.Equal(("settings", "Settings"), (panel.PanelHeaderID, panel.PanelHeaderTitle));
            Assert.Equal(new[] { "General", "Advanced" }, items);
            Assert.False(openAfterItems);
            Assert.True(panel.IsOpen);
            Assert.Equal("panel:advanced", Log);
            Assert.Equal(new[] { "filters", "columns" }, menu.GetSectionIds());
            Assert.True(menu.IsExpanded("columns"));
            Assert.False(menu.IsExpanded("filters"));
            // A single expander click shows the content; the next test clicks twice and finds it
            // hidden again.
            Assert.True(browser.Driver.FindElement(By.CssSelector("torvonix-core-controls-optionsExpander div.content")).Displayed);
        }

        [Fact]
        public void PanelsLeftInTheStateAskedForStayThereAndTheirButtonsToggle()
        {
            var panel = new PanelBar(browser.Context(PanelBar.Selector));
            var menu = new CollapsiblePanelsMenu(browser.Context(CollapsiblePanelsMenu.Selector));
            var expander = new OptionsExpander(browser.Context(OptionsExpander.Selector));

            // Opening twice must leave the panel open. The wait's result is kept before the
            // following clicks.
            panel.Open();
            panel.Open();
            bool open = panel.WaitForOpen();
            panel.actionClick();
            // The action click only logs, while ExpanderClick closes the open panel, as the final
            // IsOpen check expects.
            panel.ExpanderClick();
            // These calls reverse the states set in the previous test, which works because each
            // test reopens the page.
            menu.ExpandSection("filters");
            menu.CollsapseSection("columns");
            expander.Click();
            expander.Click();

            Assert.True(open);
            Assert.False(panel.IsOpen);
            Assert.Equal("panel-action:settings", Log);
            Assert.True(menu.IsExpanded("filters"));
            Assert.False(menu.IsExpanded("columns"));
            Assert.False(browser.Driver.FindElement(By.CssSelector("torvonix-core-controls-optionsExpander div.content")).Displayed);
        }

        [Fact]
        public void DraggingTheSplitBarMovesWidthFromOnePaneToTheOther()
        {
            var splitter = new PageSplitter(browser.Context(PageSplitter.Selector));
            int left = splitter.GetPane("left").Width;
            int right = splitter.GetPane("right").Width;

            // Dragging the split bar 60 pixels moves exactly 60 pixels of width from the right
            // pane to the left one.
            splitter.MoveSplitBar(0, 60, 0);

            Assert.Equal(left + 60, splitter.GetPane("left").Width);
            Assert.Equal(right - 60, splitter.GetPane("right").Width);
            // The right pane holds an info slider whose title is expected to be Orders.
            Assert.Equal("Orders", splitter.GetPane("right").GetContent<InfoSlider>().MainTitle);
        }

        [Fact]
        public void ACollapsedPaneExpandsAgainToItsWidth()
        {
            var splitter = new PageSplitter(browser.Context(PageSplitter.Selector));
            PageSplitterPane pane = splitter.GetPane("left");
            int width = pane.Width;

            // Collapsed state, body visibility and shrinking are captured before the expand undoes
            // them.
            pane.ClickCollapseButton();
            (bool, bool, bool) collapsed = (pane.IsCollapsed, pane.ContentBody.Displayed, pane.Width < width);
            pane.ClickExpandButton();

            Assert.Equal((true, false, true), collapsed);
            Assert.False(pane.IsCollapsed);
            Assert.True(pane.ContentBody.Displayed);
            Assert.False(pane.CollapsedBody.Displayed);
            // Expanding restores the exact width the pane had before collapsing.
            Assert.Equal(width, pane.Width);
            // An unknown pane name gives null.
            Assert.Null(splitter.GetPane("top"));
        }
    }
}
