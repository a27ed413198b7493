/*
 * Covers the workflow components on the flows page: the wizard with its steps, finish, cancel and
 * comment, the execution view with its tabs and buttons, confirmation dialogs, toasts, result
 * messages and popovers. Clicking #fail before an action switches the page to its error path, so
 * the same calls end in error popovers or error messages instead of success results. Methods such
 * as ClickFinishButtonAndWaitForResult return true once the expected outcome arrives, and the
 * tests then check whether the root element is still displayed. A context index picks the second
 * match of a selector where the page holds two such components.
 */
namespace Torvonix.PageObjects.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using OpenQA.Selenium;
    using Torvonix.Core.Controls.PageObjects.Components;
    using Torvonix.Core.PageObjects;
    using Torvonix.Core.Shell.PageObjects.Components;
    using Xunit;

    [Collection("browser")]
    public class FlowTests
    {
        private readonly Browser browser;

        public FlowTests(Browser browser)
        {
            this.browser = browser;
            browser.Open("flows.html");
        }

        private IWebElement Find(string selector) => browser.Driver.FindElement(By.CssSelector(selector));

        /// <summary>
        /// Counts elements matching the Dialog selector; zero means no confirmation or comment
        /// dialog was left open.
        /// </summary>
        private int OpenDialogs => browser.Driver.FindElements(By.CssSelector(Dialog.Selector)).Count;

        /// <summary>
        /// Must run before the action under test, so that this action takes the error path.
        /// </summary>
        private void ChooseTheErrorPath() => Find("#fail").Click();

        [Fact]
        public void WizardMovesThroughItsStepsAndFinishesWithASuccessToast()
        {
            var wizard = new Wizard(browser.Context(Wizard.Selector));

            wizard.ClickNextButton();
            wizard.ClickNextButton();
            // Next, Next, Back leaves the wizard on step two: the first step is DONE, the second
            // SELECTED and the third NOTDONE.
            wizard.ClickBackButton();

            Assert.Equal("Create a station", wizard.WizardHeader.Title);
            Assert.Equal(new[] { StateType.DONE, StateType.SELECTED, StateType.NOTDONE }, wizard.Steps.Items.Select(item => item.State));
            Assert.NotNull(wizard.GetStepByAttr("step-id", "details"));
            wizard.PanelBar.Open();
            Assert.True(wizard.WaitForExpanderToOpen());
            Assert.NotNull(wizard.IsStepDisplayed("details"));
            Assert.Null(wizard.IsStepDisplayed("summary", 1));

            wizard.LastCreateEditStep = "details";
            Assert.True(wizard.ClickFinishButtonAndWaitForResult());
            Assert.False(wizard.RootElement.Displayed);
            // After finishing, the earlier two steps read DONE and the last one SELECTED, even
            // though the wizard root is now hidden.
            Assert.Equal(new[] { StateType.DONE, StateType.DONE, StateType.SELECTED }, wizard.Steps.Items.Select(item => item.State));
        }

        [Fact]
        public void WizardFinishShowsTheResultInTheResultArea()
        {
            // Index 1 binds the second wizard on the page, which reports its result in a result
            // area.
            var wizard = new Wizard(browser.Context(Wizard.Selector, 1));

            Assert.True(wizard.ClickOptions());
            Assert.True(Find(".pageGrid-options").Displayed);
            Assert.True(wizard.ClickFinishButtonAndWaitForResult(ResultType.OpenNewTab));
            Assert.Equal("Report R-1 created", wizard.GetResultMessage());
            wizard.ClickCloseButton();
            Assert.False(wizard.RootElement.Displayed);

            // Reopening the page discards the earlier elements, so the error path is chosen and
            // the wizard is rebuilt from a new context before it finishes again.
            browser.Open("flows.html");
            ChooseTheErrorPath();
            wizard = new Wizard(browser.Context(Wizard.Selector, 1));

            Assert.True(wizard.ClickFinishButtonAndWaitForResult(ResultType.OpenNewTab, Result.Error));
            Assert.Equal(new List<string> { "Report R-1 has no data." }, wizard.GetResultMessages(Result.Error));
        }

        [Fact]
        public void WizardFinishOnAnErrorStaysWithTheErrorPopOverUntilItIsClosed()
        {
            ChooseTheErrorPath();
            var wizard = new Wizard(browser.Context(Wizard.Selector));
            // Found before finishing. After the popups close, the same element is still present
            // but no longer displayed.
            IWebElement body = Find(".torvonix-core-controls-popover-body[data-id=station-messages]");

            Assert.True(wizard.ClickFinishButtonAndWaitForResult(ResultType.StayInSameTab, Result.Error));
            Assert.True(wizard.RootElement.Displayed);
            Assert.Contains("Name S-1 is already taken.", body.Text);

            wizard.CloseErrorPopups();
            Assert.False(body.Displayed);
        }

        [Fact]
        public void WizardCancelAsksForConfirmationAndLeavesOnlyOnOk()
        {
            var wizard = new Wizard(browser.Context(Wizard.Selector));

            // With stay: true the wizard remains and no dialog is left open; the plain call that
            // follows closes the wizard.
            wizard.ClickCancelButton(stay: true);
            Assert.True(wizard.RootElement.Displayed);
            Assert.Equal(0, OpenDialogs);

            wizard.ClickCancelButton();
            Assert.False(wizard.RootElement.Displayed);
        }

        [Fact]
        public void ExecutionViewSwitchesTabsSavesWithASuccessToastAndCancels()
        {
            var view = new ExecutionView(browser.Context(ExecutionView.Selector));

            Assert.True(view.TabsList.SelectByIndex(1));
            Assert.Equal("Schedule", view.TabsList.SelectedItem.Text);
            Assert.True(Find("[data-tab=schedule]").Displayed);
            Assert.True(view.ClickButton(ButtonType.Save));
            Assert.True(view.RootElement.Displayed);

            Assert.True(view.ClickButton(ButtonType.Cancel, waitForResult: false));
            Assert.False(view.RootElement.Displayed);
        }

        [Fact]
        public void ExecutionViewSaveOnAnErrorShowsTheErrorPopOver()
        {
            ChooseTheErrorPath();
            var view = new ExecutionView(browser.Context(ExecutionView.Selector));

            // Save is clicked without waiting for its result; the error popover is then waited for
            // up to two seconds.
            Assert.True(view.ClickButton(ButtonType.Save, waitForResult: false));
            Assert.True(view.WaitForErrorMessageToLoad(TimeSpan.FromSeconds(2)));
            Assert.True(view.ResultMessages.PopOver.IsPopOverOpen);
            Assert.Contains("Line L-2 is locked.", view.ResultMessages.PopOver.Body.Text);
        }

        [Fact]
        public void WizardCommentIsWrittenAndReadBackInItsPanel()
        {
            var wizard = new Wizard(browser.Context(Wizard.Selector));

            wizard.Comment.Text = "Pallet 4 recounted";
            // The second write replaces the first text, and the comment area is closed again after
            // writing.
            wizard.Comment.Text = "Checked by the night shift";

            Assert.False(wizard.Comment.IsCommentAreaOpen());
            Assert.Equal("Checked by the night shift", wizard.Comment.Text);
        }

        [Fact]
        public void OnAPortraitScreenTheCommentIsWrittenAndReadBackInTheCommentDialog()
        {
            var view = new ExecutionView(browser.Context(ExecutionView.Selector));

            view.Comment.Text = "Pallet 4 recounted";
            view.Comment.Text = "Run after the update";
            // On a portrait screen the comment goes through the comment dialog, which is closed
            // again after both writing and reading.
            Assert.Equal(0, OpenDialogs);

            Assert.Equal("Run after the update", view.Comment.Text);
            Assert.Equal(0, OpenDialogs);
        }

        [Fact]
        public void DialogShowsItsMessageAndTakesOk_AndTheDialogViewerCloses()
        {
            Find("#delete-report").Click();
            var dialog = new Dialog(browser.Context(Dialog.Selector));

            Assert.Equal("Delete report R-1?", dialog.Message.Text);
            Assert.Equal("It is removed for all users.", dialog.SubMessage.Text);
            Assert.True(dialog.CheckIfPrimaryButtonIsAvailable());
            Assert.True(dialog.ClickOkButton());
            Assert.Equal("deleted", Find("#outcome").Text);

            Find("#show-log").Click();
            // The viewer opened by #show-log is closed through its page object and then checked
            // through its raw selector.
            new InBrowserDialogViewer(browser.Context(InBrowserDialogViewer.Selector)).CloseDialog();
            Assert.False(Find(InBrowserDialogViewer.Selector).Displayed);
        }

        [Fact]
        public void DialogClicksTheButtonWithTheTextGivenInsideTheDialog()
        {
            Find("#delete-report").Click();
            var dialog = new Dialog(browser.Context(Dialog.Selector));

            // Clicks the dialog button whose text is Cancel; the page records "kept" and no dialog
            // remains open.
            Assert.True(dialog.ClickElement("Cancel"));

            Assert.Equal("kept", Find("#outcome").Text);
            Assert.Equal(0, OpenDialogs);
        }

        [Fact]
        public void ToastOfATypeIsWaitedForAndRead_AndTheResultMessageGivesItsTypeAndText()
        {
            var message = new ResultMessage(browser.Context(ResultMessage.Selector));
            Assert.Equal(ResultMessage.AlertType.INFO, message.Type);
            Assert.Equal("Runs are queued for the night shift.", message.Message);

            Find("[data-action=save]").Click();
            var toast = new Toast(browser.Context(Toast.Selector));

            Assert.True(toast.TryWaitFor(ToastType.Success));
            // The toast's title and body come back joined by a newline.
            Assert.Equal("Saved\nRun plan for L-2 saved.", toast.GetMessage());
            // Waiting with waitToDisappear returns once the toast is gone, after which no messages
            // remain.
            Assert.True(toast.TryWaitFor(ToastType.Success, waitToDisappear: true));
            Assert.False(toast.HasMessages());
        }

        [Fact]
        public void AToastThatDoesNotComeWithinItsTimeoutIsReportedMissing()
        {
            var toast = new Toast(new PageContext(browser.Driver, By.CssSelector(Toast.Selector), waitMode: WaitMode.NoWait));

            // Before any save, no success toast arrives within one second, so TryWaitFor returns
            // false rather than throwing.
            Assert.False(toast.TryWaitFor(ToastType.Success, timeout: TimeSpan.FromSeconds(1)));

            Find("[data-action=save]").Click();
            // After the save only a success toast appears: waiting for an error toast fails, while
            // waiting two seconds for success succeeds.
            Assert.False(toast.TryWaitFor(ToastType.Error, timeout: TimeSpan.FromSeconds(1)));
            Assert.True(toast.TryWaitFor(ToastType.Success, timeout: TimeSpan.FromSeconds(2)));
        }

        [Fact]
        public void PopOverOpensShowsItsTitleAndCloses_AndTheResultPopOverTellsItsKind()
        {
            var info = new PopOverInfo(browser.Context(PopOverInfo.Selector));

            info.PopOver.Click();
            Assert.True(info.IsPopOverOpen);
            Assert.Equal("About stations", info.PopOver.Title);
            Assert.Contains("icon-info", info.IconClass);
            info.PopOver.CloseBody();
            Assert.False(info.IsPopOverOpen);

            // Index 1 picks the second result popover on the page, which reports information, no
            // errors and the mobile layout.
            var messages = new PopOverResultMessage(new PageContext<BasePageObject>(browser.Driver, By.CssSelector(PopOverResultMessage.Selector), index: 1));
            messages.OpenPopup();
            Assert.True(messages.PopOver.IsPopOverOpen);
            Assert.True(messages.HasInformation());
            Assert.False(messages.HasErrors());
            Assert.True(messages.IsMobile);

            var help = new PopOver(browser.Context("#report-wizard " + PopOver.Selector));
            // Reading Title of this popover ends in a WebDriverTimeoutException instead of
            // returning text.
            Assert.Throws<WebDriverTimeoutException>(() => help.Title);
        }
    }
}
