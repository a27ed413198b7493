namespace Torvonix.Core.Controls.PageObjects.Components
{
    using Torvonix.Core.PageObjects;
    using Torvonix.Core.Shell.PageObjects.Components;
    using OpenQA.Selenium;
    using OpenQA.Selenium.Support.UI;
    using System;

    /// <summary>
    /// Represents the Execution View objects of the execution views.
    /// </summary>
    /// <seealso cref="Torvonix.Core.PageObjects.BasePageObject" />
    public class ExecutionView : BasePageObject
    {
        /// <summary>
        /// Cached after first use by TabsList. It is never reset for the life of this object.
        /// </summary>
        private SelectList tabsList { get; set; }

        private Comment comment;

        private static readonly string HEADER_SELECTOR = "torvonix-core-controls-execution-view-header";

        private static readonly string FOOTER_SELECTOR = "torvonix-core-controls-execution-view-footer";

        /// <summary>
        /// Gets the comment.
        /// </summary>
        public Comment Comment
        {
            get
            {
                // On mobile, every read clicks the comment button and returns a new CommentModal.
                // Reading Comment twice therefore clicks twice.
                if (IsMobile)
                {
                    ClickButtonByAction("comment");
                    return CreatePageObject<CommentModal>();
                }
                else
                {
                    // The desktop Comment is created once under this view's root and reused
                    // afterwards.
                    if (this.comment == null)
                    {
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
        public bool IsMobile => ElementExistsInDom(By.CssSelector($"{FOOTER_SELECTOR} div.execution-view-footer-on-portrait"));

        /// <summary>
        /// Gets the tabs list.
        /// </summary>
        public SelectList TabsList
        {
            get
            {
                if (this.tabsList == null)
                {
                    // The SelectList is looked up under the header, so lists elsewhere in the view
                    // are not picked up.
                    this.tabsList = CreatePageObject<SelectList>($"{HEADER_SELECTOR} {SelectList.Selector}");
                }

                return this.tabsList;
            }
        }

        /// <summary>
        /// Gets the result messages.
        /// </summary>
        public PopOver resultMessagesPopOver => CreatePageObject<PopOver>();

        /// <summary>
        /// Gets the result messages.
        /// </summary>
        public PopOverResultMessage ResultMessages => CreatePageObject<PopOverResultMessage>();

        /// <summary>
        /// Gets the selector.
        /// </summary>
        public static string Selector => "torvonix-core-controls-execution-view";

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutionView" /> class.
        /// </summary>
        /// <param name="context">The page context.</param>
        public ExecutionView(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Gets the result messages by index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public PopOver getResultMessagesPopOver(int index = 0) => CreatePageObject<PopOver>(index);

        /// <summary>
        /// Clicks the button.
        /// </summary>
        /// <param name="buttonType">Type of the button.</param>
        /// <param name="waitForResult">if set to <c>true</c> [wait for result].</param>
        /// <param name="success">if set to <c>true</c> [success].</param>
        /// <returns><c>True</c> if operation succeded <c>false</c> otherwise.</returns>
        public virtual bool ClickButton(ButtonType buttonType = ButtonType.SaveClose, bool waitForResult = true, bool success = true, bool waitToToastDisappear = false, bool waitForLoading = true) => ClickButtonExecution(buttonType, waitForLoading) && CheckClickResult(waitForResult, success, waitToToastDisappear, waitForLoading);

        /// <summary>
        /// Clicks the extra execution views buttons.
        /// </summary>
        /// <param name="action">The action data atribute.</param>
        public void ClickButtonByAction(string action)
        {
            Click(By.CssSelector($"{FOOTER_SELECTOR} *[data-action='{action}']"));
            // Waits for loading so that callers see the result of the action and not a half-loaded
            // view.
            WaitForLoadingStop();
        }

        /// <summary>
        /// Waits if error messages is displayed.
        /// </summary>
        /// <param name="timeout">The timeout value to be waited.</param>
        /// <returns><c>True</c> if operation succeded <c>false</c> otherwise.</returns>
        public bool WaitForErrorMessageToLoad(TimeSpan timeout)
        {
            try
            {
                // Any exception from WaitForError, including a timeout, is turned into false.
                ResultMessages.WaitForError(timeout);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Clicks the button.
        /// </summary>
        /// <param name="buttonType">Type of the button.</param>
        /// <param name="waitForLoading">if set to <c>true</c> [wait for loading].</param>
        /// <returns><c>True</c> if operation succeded <c>false</c> otherwise.</returns>
        protected bool ClickButtonExecution(ButtonType buttonType = ButtonType.SaveClose, bool waitForLoading = true)
        {
            // SaveClose and Close both send "perform". Any other ButtonType value returns false
            // without clicking anything.
            string action = "";
            switch (buttonType)
            {
                case ButtonType.Save:
                    action = "save";
                    break;

                case ButtonType.SaveClose:
                    action = "perform";
                    break;

                case ButtonType.Cancel:
                    action = "cancel";
                    break;

                case ButtonType.Close:
                    action = "perform";
                    break;

                default:
                    return false;
            }

            // The wait happens before the click so the footer button is not clicked while a load
            // is still running.
            if (waitForLoading)
            {
                WaitForLoadingStop();
            }

            Click(By.CssSelector($"{FOOTER_SELECTOR} *[data-action='{action}']"));
            return true;
        }

        /// <summary>
        /// Checks the result of the click in the Save and Close button.
        /// </summary>
        /// <param name="waitForResult">Indicates if should wait for result tab.</param>
        /// <param name="success">Inidcates if the result should be a success.</param>
        /// <param name="waitToToastDisappear">Indicates if should wait for the result tab to disappear. </param>
        /// <returns><c>True</c> if operation succeded <c>false</c> otherwise.</returns>
        protected bool CheckClickResult(bool waitForResult = true, bool success = true, bool waitToToastDisappear = false, bool waitForLoading = true)
        {
            // This second wait follows the click, so a normal ClickButton call can wait for
            // loading twice.
            if (waitForLoading)
            {
                WaitForLoadingStop();
            }

            // With waitForResult false the method returns true without looking at any outcome.
            if (waitForResult)
            {
                // The toast is searched from the driver, not from this view, and with NoWait
                // because it may not exist yet.
                var toast = CreatePageObject<Toast>(Toast.Selector, Driver, null, WaitMode.NoWait);

                if (success)
                {
                    return toast.TryWaitFor(ToastType.Success, waitToToastDisappear);
                }
                else
                {
                    // A failure counts as shown when either an error toast appears or the result
                    // messages report an error. The check is repeated by WaitFor.
                    return WaitFor((IWebDriver _) =>
                    {
                        return toast.TryWaitFor(ToastType.Error, waitToToastDisappear, DefaultTimeout) || WaitForErrorMessageToLoad(DefaultTimeout);
                    });
                }
            }

            return true;
        }
    }
}
