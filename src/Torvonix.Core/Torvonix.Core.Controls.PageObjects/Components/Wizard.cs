/*
 * Drives a multi-step wizard through Selenium. Footer buttons are found by their data-action
 * attribute, and child page objects (header, step lists, panel bar, comment) are created on first
 * read and cached. After finishing, the outcome is checked through a toast, result-message
 * elements, footer error popovers or a URL change. ClickFinishButtonAndWaitForResult first runs
 * ClickFinishButton, which may press next from LastCreateEditStep before finish. It then runs
 * AfterClickFinish, which picks the check by ResultType. Most waits catch their exceptions and
 * return false or null instead of throwing, so callers must test the returned value.
 */
namespace Torvonix.Core.Controls.PageObjects.Components
{
    using Torvonix.Core.PageObjects;
    using Torvonix.Core.Shell.PageObjects.Components;
    using OpenQA.Selenium;
    using OpenQA.Selenium.Support.UI;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Represents a wizard.
    /// </summary>
    /// <seealso cref="Torvonix.Core.PageObjects.BasePageObject" />
    public class Wizard : BasePageObject
    {
        /// <summary>
        /// Cached only on the desktop path; the mobile path never stores into this field.
        /// </summary>
        private Comment comment;

        /// <summary>
        /// Step-id value set by the caller. When it is not null, ClickFinishButton presses next
        /// before finish if that step is displayed within 5 seconds and the footer next button is
        /// visible.
        /// </summary>
        public string LastCreateEditStep;

        /// <summary>
        /// Gets the selector.
        /// </summary>
        public static string Selector => "torvonix-core-controls-wizard";

        /// <summary>
        /// Gets the comment.
        /// </summary>
        public Comment Comment
        {
            get
            {
                // IsMobile runs a DOM query on every read, so the branch can change between calls.
                if (IsMobile)
                {
                    // On mobile every read clicks the footer comment button again and returns a
                    // new CommentModal, so reading Comment twice opens the modal twice.
                    ClickButton("comment");
                    return CreatePageObject<CommentModal>();
                }
                else
                {
                    if (this.comment == null)
                    {
                        // Scoped to RootElement and kept for the life of this wizard object; later
                        // reads return the same instance without a new lookup.
                        this.comment = CreatePageObject<Comment>(Comment.Selector, RootElement);
                    }

                    return this.comment;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is mobile.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is mobile; otherwise, <c>false</c>.
        /// </value>
        public bool IsMobile => ElementExistsInDom(By.CssSelector("footer>div.wizard-footer-on-portrait"));

        /// <summary>
        /// Filled on the first read of WizardHeader and reused afterwards.
        /// </summary>
        private WizardHeader wizardHeader;

        /// <summary>
        /// Gets the wizard header.
        /// </summary>
        public WizardHeader WizardHeader
        {
            get
            {
                if (this.wizardHeader == null)
                {
                    this.wizardHeader = CreatePageObject<WizardHeader>();
                }

                return this.wizardHeader;
            }
        }

        /// <summary>
        /// Backs Steps, which creates its list with the parameterless CreatePageObject; this is a
        /// separate cache from horizontalStepListSteps.
        /// </summary>
        private HorizontalStepList steps;

        /// <summary>
        /// Gets the steps.
        /// </summary>
        public HorizontalStepList Steps
        {
            get
            {
                if (this.steps == null)
                {
                    this.steps = CreatePageObject<HorizontalStepList>();
                }

                return this.steps;
            }
        }

        /// <summary>
        /// Filled on first read of PanelBar; WaitForExpanderToOpen goes through this cached
        /// instance.
        /// </summary>
        private PanelBar panelBar;

        /// <summary>
        /// Gets the panel bar.
        /// </summary>
        public PanelBar PanelBar
        {
            get
            {
                if (this.panelBar == null)
                {
                    this.panelBar = CreatePageObject<PanelBar>();
                }

                return this.panelBar;
            }
        }

        /// <summary>
        /// Backs HorizontalStepListSteps, which looks the list up by HorizontalStepList.Selector
        /// under RootElement instead of the parameterless lookup used by Steps.
        /// </summary>
        private HorizontalStepList horizontalStepListSteps;

        /// <summary>
        /// Gets the horizontal step list steps.
        /// </summary>
        public HorizontalStepList HorizontalStepListSteps
        {
            get
            {
                if (this.horizontalStepListSteps == null)
                {
                    this.horizontalStepListSteps = CreatePageObject<HorizontalStepList>(HorizontalStepList.Selector, RootElement);
                }

                return this.horizontalStepListSteps;
            }
        }

        /// <summary>
        /// Re-evaluated through WaitFor on every access, so each use waits for the footer and finds
        /// it again. It is the scope for the PopOverResultMessage lookups below.
        /// </summary>
        private IWebElement Footer => WaitFor(By.CssSelector("torvonix-core-controls-wizard-footer"));

        public PopOver resultMessagesPopOver { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Wizard" /> class.
        /// </summary>
        /// <param name="context">The page context.</param>
        public Wizard(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Clicks the next button.
        /// </summary>
        public void ClickNextButton()
        {
            // ClickButton already waits for loading to stop; the extra fixed 250 ms pause follows
            // before the caller acts on the next step.
            ClickButton("next");
            Thread.Sleep(250);
        }

        /// <summary>
        /// Clicks the back/previous button.
        /// </summary>
        public void ClickBackButton()
        {
            ClickButton("back");
        }

        /// <summary>
        /// Clicks the close button.
        /// </summary>
        public void ClickCloseButton()
        {
            ClickButton("close");
        }

        /// <summary>
        /// Clicks the cancel button.
        /// </summary>
        public void ClickCancelButton(bool stay = false)
        {
            // Cancel shows a confirmation dialog, which is found from Driver (the whole page), not
            // under the wizard root.
            ClickButton("cancel");

            Dialog dialog = CreatePageObject<Dialog>(Driver);
            // stay = true dismisses the dialog with its Cancel button and keeps the wizard open;
            // the default confirms with OK.
            if (stay)
            {
                dialog.ClickCancelButton();
            }
            else
            {
                dialog.ClickOkButton();
            }
        }

        /// <summary>
        /// Clicks the finish button.
        /// </summary>
        public virtual void ClickFinishButton()
        {
            // Without LastCreateEditStep the finish button is clicked directly.
            if (LastCreateEditStep != null)
            {
                // GetElementOrNull together with ?.Displayed == true makes a missing next button
                // count as false instead of throwing. Both conditions must hold before next is
                // pressed.
                if (IsStepDisplayed(LastCreateEditStep, 5) != null && FunctionUtil.GetElementOrNull(RootElement, By.CssSelector("torvonix-core-controls-wizard-footer *[data-action='next']"))?.Displayed == true)
                {
                    ClickNextButton();
                }
            }

            ClickButton("finish");
        }

        /// <summary>
        /// Clicks the finish button and awaits for the expected result from it.
        /// </summary>
        /// <param name="resultType">Type of the result expected.</param>
        /// <param name="result">The result expected</param>
        /// <returns>True if sucessfuly awaited, False otherwise.</returns>
        public virtual bool ClickFinishButtonAndWaitForResult(ResultType resultType = ResultType.Close, Result result = Result.Success)
        {
            // With the defaults (Close, Success) this returns true only if a success toast appears
            // after finish.
            ClickFinishButton();
            return AfterClickFinish(resultType, result);
        }

        /// <summary>
        /// Clicks the button.
        /// </summary>
        /// <param name="action">The action to click.</param>
        public void ClickButton(string action)
        {
            // Retries the click until it stops throwing, for example while the button is not
            // rendered yet; any exception counts as "not yet".
            WaitFor(_ =>
            {
                try
                {
                    // The action is inserted into a single-quoted attribute selector, so
                    // ClickButton("next") matches the footer element with data-action='next'.
                    Click(By.CssSelector($"torvonix-core-controls-wizard-footer *[data-action='{action}']"));
                    return true;
                }
                catch
                {
                    return false;
                }
            });

            // Runs after the click succeeds, so callers continue only once the loading indicator
            // has stopped.
            WaitForLoadingStop();
        }

        /// <summary>
        /// Does some actions after clicking finish.
        /// </summary>
        /// <param name="resultType">Type of the result expected.</param>
        /// <param name="result">The result expected</param>
        /// <param name="url">If a url is given it will wait for redirect before checking the result.</param>
        /// <returns>True if sucessfuly awaited, False otherwise.</returns>
        protected bool AfterClickFinish(ResultType resultType = ResultType.Close, Result result = Result.Success, string url = null)
        {
            // Lets loading finish before any result check, so the toast or message waits start
            // after the post-finish load.
            WaitForLoadingStop();

            switch (resultType)
            {
                case ResultType.Close:
                    // NoWait means the toast object is created without waiting; the actual waiting
                    // happens in TryWaitFor. Result.Warning reaches the default case and throws
                    // NotImplementedException.
                    Toast toast = CreatePageObject<Toast>(Toast.Selector, Driver, null, WaitMode.NoWait);
                    switch (result)
                    {
                        case Result.Success:
                            return toast.TryWaitFor(ToastType.Success);

                        case Result.Error:
                            return toast.TryWaitFor(ToastType.Error);

                        case Result.Info:
                            return toast.TryWaitFor(ToastType.Info);

                        default:
                            throw new NotImplementedException();
                    }

                case ResultType.OpenNewTab:
                    return WaitForResultsTabToLoad(result);

                case ResultType.StayInSameTab:
                    // Only Result.Error can succeed here; WaitForErrorMessageToLoad returns false
                    // for any other value.
                    return WaitForErrorMessageToLoad(result);

                case ResultType.ChangeUrl:
                    // A failing WaitForPageChange turns into false rather than an exception.
                    try
                    {
                        WaitForPageChange(url);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gets the step.
        /// </summary>
        /// <param name="attr">The attributte.</param>
        /// <param name="attrValue">The attributte value.</param>
        /// <returns></returns>
        public IWebElement GetStepByAttr(string attr, string attrValue)
        {
            try
            {
                // Example: GetStepByAttr("step-id", "summary") builds
                // torvonix-core-controls-wizard-step[step-id='summary'].
                By locator = By.CssSelector($"torvonix-core-controls-wizard-step[{attr}='{attrValue}']");
                // The visibility wait runs against the whole page through Driver, but the element
                // is then found under RootElement. A timeout or a failed lookup returns null.
                new WebDriverWait(this.Driver, DefaultTimeout).Until(ExpectedConditions.ElementIsVisible(locator));
                return RootElement.FindElement(locator);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Checks if step is displayed.
        /// </summary>
        /// <param name="attrValue">The step data type.</param>
        /// <param name="seconds">The time to wait.</param>
        /// <returns></returns>
        public IWebElement IsStepDisplayed(string attrValue, int seconds = -1)
        {
            try
            {
                By locator = By.CssSelector($"torvonix-core-controls-wizard-step[step-id='{attrValue}']");
                // seconds = -1 selects DefaultTimeout; seconds = 5 becomes new TimeSpan(0, 0, 5).
                // The wait only requires existence, so a step that exists but is hidden returns
                // null at once rather than being waited on until visible.
                new WebDriverWait(Driver, seconds != -1 ? new TimeSpan(0, 0, seconds) : DefaultTimeout).Until(ExpectedConditions.ElementExists(locator));
                var element = RootElement.FindElement(locator);
                if (!element.Displayed)
                {
                    return null;
                }

                return element;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Waits until the panel bar is expanded.
        /// </summary>
        /// <returns><c>True</c> if operation succeded <c>false</c> otherwise.</returns>
        public bool WaitForExpanderToOpen()
        {
            try
            {
                // Any exception from PanelBar.WaitForOpen is reported as false.
                return this.PanelBar.WaitForOpen();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Waits for the results tabs to load.
        /// </summary>
        /// <param name="result">The result to be shown in the result page.</param>
        /// <returns><c>True</c> if operation succeded <c>false</c> otherwise.</returns>
        public bool WaitForResultsTabToLoad(Result result = Result.Success)
        {
            try
            {
                // Each case waits until its element is found under RootElement; a timeout lands in
                // the catch and gives false.
                var wait = new WebDriverWait(Driver, this.DefaultTimeout);
                switch (result)
                {
                    case Result.Success:
                        // Success is recognised by the entity-link block area, while the other
                        // results look for alert-danger, alert-info or alert-warning inside the
                        // result message control.
                        wait.Until(_ => RootElement.FindElement((By.CssSelector("torvonix-core-business-controls-resultmessageentitylink .block-area"))));
                        break;

                    case Result.Error:
                        wait.Until(_ => RootElement.FindElement((By.CssSelector("torvonix-core-controls-result-message .alert-danger"))));
                        break;

                    case Result.Info:
                        wait.Until(_ => RootElement.FindElement((By.CssSelector("torvonix-core-controls-result-message .alert-info"))));
                        break;

                    case Result.Warning:
                        wait.Until(_ => RootElement.FindElement((By.CssSelector("torvonix-core-controls-result-message .alert-warning"))));
                        break;

                    // Any other Result value returns true without waiting for anything.
                    default:
                        break;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the result message.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public string GetResultMessage(Result result = Result.Success)
        {
            try
            {
                // Waits for the element for the requested result, then returns the Text of the
                // first match. A timeout, a failed lookup or an unhandled Result gives null.
                var wait = new WebDriverWait(Driver, this.DefaultTimeout);

                switch (result)
                {
                    case Result.Success:
                        wait.Until(_ => RootElement.FindElement(By.CssSelector("torvonix-core-business-controls-resultmessageentitylink .block-area")));
                        return RootElement.FindElement(By.CssSelector("torvonix-core-business-controls-resultmessageentitylink .block-area")).Text;

                    case Result.Error:
                        wait.Until(_ => RootElement.FindElement(By.CssSelector("torvonix-core-controls-result-message .alert-danger")));
                        return RootElement.FindElement(By.CssSelector("torvonix-core-controls-result-message .alert-danger")).Text;

                    case Result.Info:
                        wait.Until(_ => RootElement.FindElement(By.CssSelector("torvonix-core-controls-result-message .alert-info")));
                        return RootElement.FindElement(By.CssSelector("torvonix-core-controls-result-message .alert-info")).Text;

                    case Result.Warning:
                        wait.Until(_ => RootElement.FindElement(By.CssSelector("torvonix-core-controls-result-message .alert-warning")));
                        return RootElement.FindElement(By.CssSelector("torvonix-core-controls-result-message .alert-warning")).Text;

                    default:
                        return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the result messages.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public List<string> GetResultMessages(Result result = Result.Success)
        {
            try
            {
                var wait = new WebDriverWait(Driver, this.DefaultTimeout);
                // Filled only after the wait has found at least one matching element.
                List<string> resultMessages = new List<string>();
                switch (result)
                {
                    case Result.Success:
                        wait.Until(_ => RootElement.FindElement(By.CssSelector("torvonix-core-business-controls-resultmessageentitylink .block-area")));
                        // After the wait, every match under RootElement is collected, and its text
                        // is added in the order FindElements returns.
                        var success = RootElement.FindElements(By.CssSelector("torvonix-core-business-controls-resultmessageentitylink .block-area"));
                        for (int i = 0; i < success.Count; i++)
                        {
                            resultMessages.Add(success[i].Text);
                        }

                        return resultMessages;

                    case Result.Error:
                        wait.Until(_ => RootElement.FindElement(By.CssSelector("torvonix-core-controls-result-message .alert-danger")));
                        var danger = RootElement.FindElements(By.CssSelector("torvonix-core-controls-result-message .alert-danger"));

                        for (int i = 0; i < danger.Count; i++)
                        {
                            resultMessages.Add(danger[i].Text);
                        }

                        return resultMessages;

                    case Result.Info:
                        wait.Until(_ => RootElement.FindElement(By.CssSelector("torvonix-core-controls-result-message .alert-info")));
                        var info = RootElement.FindElements(By.CssSelector("torvonix-core-controls-result-message .alert-info"));
                        for (int i = 0; i < info.Count; i++)
                        {
                            resultMessages.Add(info[i].Text);
                        }

                        return resultMessages;

                    case Result.Warning:
                        wait.Until(_ => RootElement.FindElement(By.CssSelector("torvonix-core-controls-result-message .alert-warning")));
                        var warning = RootElement.FindElements(By.CssSelector("torvonix-core-controls-result-message .alert-warning"));
                        for (int i = 0; i < warning.Count; i++)
                        {
                            resultMessages.Add(warning[i].Text);
                        }

                        return resultMessages;

                    // Other Result values return null rather than an empty list; a wait timeout
                    // also returns null.
                    default:
                        return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Waits if error messages is displayed.
        /// </summary>
        /// <returns><c>True</c> if operation succeded <c>false</c> otherwise.</returns>
        public bool WaitForErrorMessageToLoad(Result result = Result.Error)
        {
            // Only Result.Error is checked; the popover is looked up within Footer, and a
            // WaitForError that throws means false.
            switch (result)
            {
                case Result.Error:
                    try
                    {
                        CreatePageObject<PopOverResultMessage>(Footer).WaitForError();
                        return true;
                    }
                    catch
                    {
                        return false;
                    }

                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines whether waning message is available.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if is warning message available; otherwise, <c>false</c>.
        /// </returns>
        public bool IsWarningMessageAvailable()
        {
            try
            {
                // True when WaitForError on the footer's result popover completes without
                // throwing; any exception, including one from the Footer wait, gives false.
                CreatePageObject<PopOverResultMessage>(Footer).WaitForError();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Closes the error popups.
        /// </summary>
        public void CloseErrorPopups()
        {
            // Materialised with ToList before the loop; only popovers whose root element is
            // currently displayed have their body closed, and hidden ones are left as they are.
            CreatePageObjects<PopOverResultMessage>(Footer).ToList().ForEach(item =>
            {
                if (item.RootElement.Displayed)
                {
                    item.PopOver.CloseBody();
                }
            });
        }

        /// <summary>
        /// Clicks the options.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public bool ClickOptions(int index = 0)
        {
            // Captured by the WaitFor lambda and returned after the wait ends, so the result is
            // whatever the last attempt set.
            IWebElement optButton = null;
            bool executeOpt = false;
            WaitFor(_ =>
            {
                try
                {
                    // index picks the nth .pageGrid-top under RootElement; an index past the end
                    // throws inside the lambda, which counts as a failed attempt and is retried.
                    optButton = RootElement.FindElements(By.CssSelector(".pageGrid-top"))[index];
                    if (optButton != null)
                    {
                        // The same index picks the matching header button, so both lists must be
                        // in step; with index 1 the second grid's second header button is clicked.
                        RootElement.FindElements(By.CssSelector("div[class*='pageGrid-top-button-header']"))[index].Click();
                        executeOpt = true;
                    }

                    return executeOpt;
                }
                catch
                {
                    return false;
                }
            });

            return executeOpt;
        }
    }
}
