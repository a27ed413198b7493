using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using System;
using System.Threading;
using System.Linq;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// PageObject for RichText. For a working example please refer to the following test :
    /// <see cref="Page_PageComponents.Page_Controls.Controls.RichText"/>
    /// </summary>
    public class RichText : BasePageObject, IInput<string>
    {
        /// <summary>
        /// CSS selector used to detect if current page contains a RichText control.
        /// </summary>
        public static string Selector
        {
            get { return $"torvonix-core-controls-richText";}
        }
        /// <summary>
        /// Flag to identify if the cursor is focused in the editable element.
        /// </summary>
        private bool editableElementFocused;

        /// <summary>
        /// Get or set the text with any HTML markup inserted in the RichTextEditor.
        /// </summary>
        /// <example>
        /// <code>
        /// richText.Value = "Hello World"
        /// Console.writeLine(richText.Value);
        /// </code>
        /// </example>
        public string Value
        {
            get
            {
                // Text returns the body's rendered text; the markup itself comes from HTMLValue.
                string value = GetRichTextEditableElement().Text;
                // Every read and write leaves the iframe again, so the driver is back on the main
                // document afterwards. Each call also pays the fixed 500 ms pause in
                // UnfocusEditableElement.
                UnfocusEditableElement();

                return value;
            }
            set
            {
                var element = GetRichTextEditableElement();
                // Clear followed by SendKeys replaces the whole content. The keys land because
                // GetRichTextEditableElement has just focused the body.
                element.Clear();
                element.SendKeys(value);
                UnfocusEditableElement();
            }
        }

        /// <summary>
        /// Gets the HTML raw value from the RichTextEditor. Cannot be set using this property, refer to <c>Value</c>
        /// </summary>
        /// <example>
        /// <code>
        /// richText.Value = "<span>Hello World</span>";
        /// Console.writeLine(richText.HTMLValue);
        /// </code>
        /// </example>
        public string HTMLValue
        {
            get
            {
                // Unlike Value, this does not unfocus. The driver stays inside the iframe with the
                // flag set until the next call that unfocuses.
                return GetRichTextEditableElement().GetAttribute("innerHTML");
            }
        }

        /// <summary>
        /// Checks if the toolbar contains the overflow tools (anchor) button.
        /// </summary>
        public bool AnchorButtonExists
        {
            get
            {
                // Waits for the toolbar buttons first, so a missing overflow button does not just
                // mean a toolbar that has not rendered yet.
                WaitFor(By.ClassName("k-tool"), RootElement);
                try
                {
                    // FindElement throws instead of returning null when nothing matches. The catch
                    // turns that, or any other failure, into false.
                    return RootElement.FindElement(By.ClassName("k-overflow-tools")) != null;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the HTML raw value from the RichTextEditor. Cannot be set using this property, refer to <c>Value</c>
        /// </summary>
        /// <example>
        /// <code>
        /// richText.Value = "Hello World";
        /// richText.RichTextButtonList[1].SelectRichTextButton();
        /// Console.writeLine(richText.RawHtmlValue);
        /// </code>
        /// </example>
        public string RawHtmlValue
        {
            get
            {
                // currentRawDataDiv is searched under RootElement in the main document, so the
                // iframe must be left first.
                UnfocusEditableElement();

                WaitFor(By.Id("currentRawDataDiv"));
                Thread.Sleep(500);
                return RootElement.FindElement(By.Id("currentRawDataDiv")).Text;
            }
        }

        /// <summary>
        /// Select the button with the specified index
        /// </summary>
        /// <example>
        /// <code>
        /// richText.SelectRichTextButton(1);
        /// </code>
        /// </example>
        /// <param name="index">Index of the button to select</param>
        public void SelectRichTextButton(int index)
        {
            var button = GetRichTextButton(index);

            // Clicking toggles the button, so a button that already has k-state-selected is left
            // alone to keep it selected.
            if (!button.GetAttribute("class").Contains("k-state-selected"))
            {
                button.Click();
            }
        }
 
        /// <summary>
        /// Unselect the button with the specified index
        /// </summary>
        /// <example>
        /// <code>
        /// richText.UnselectRichTextButton(1);
        /// </code>
        /// </example>
        /// <param name="index">Index of the button to unselect</param>
        public void UnselectRichTextButton(int index)
        {
            var button = GetRichTextButton(index);

            // Only a selected button is clicked, so calling this on an unselected one changes
            // nothing.
            if (button.GetAttribute("class").Contains("k-state-selected"))
            {
                button.Click();
            }
        }

        /// <summary>
        /// Modify the dropdownlist with the specified index
        /// </summary>
        /// <example>
        /// <code>
        /// richText.SelectRichTextDropdownOption(1);
        /// </code>
        /// </example>
        /// <param name="dropdownIndex">Index of the dropdown to use</param>
        public void SelectRichTextDropdownOption(int dropdownIndex)
        {
            // The dropdowns sit in the toolbar outside the iframe, so the driver leaves the frame
            // before searching.
            UnfocusEditableElement();
            WaitFor(By.ClassName("k-select"));

            var listDropdown = RootElement.FindElements(By.ClassName("k-select"));

            // An index at or past the count throws here; a negative index fails in ElementAt.
            if (dropdownIndex >= listDropdown.Count)
            {
                throw new ArgumentOutOfRangeException(string.Format("{0} is out of range, there are only {1} available", nameof(dropdownIndex), listDropdown.Count));
            }
            else
            {
                listDropdown.ElementAt(dropdownIndex).Click();
            }
        }

        /// <summary>
        /// Clear the content of the richText editor
        /// </summary>
        /// <example>
        /// <code>
        /// richText.ClearRichText();
        /// </code>
        /// </example>
        public void ClearRichText()
        {
            GetRichTextEditableElement().Clear();
            WaitForLoadingStop();
            UnfocusEditableElement();
        }

        /// <summary>
        /// Insert Text in the Rich Text area
        /// </summary>
        /// <example>
        /// <code>
        /// richText.InsertTextInRichText("Hello World");
        /// </code>
        /// </example>
        /// <param name="text">The text that will be inserted in the rich text area</param>
        public void InsertTextInRichText(string text)
        {
            var richTextAreaBody = GetRichTextEditableElement();
            // Moves the pointer over the body before typing. Unlike the Value setter, this adds
            // the text without clearing.
            new Actions(Driver).MoveToElement(richTextAreaBody).Perform();
            richTextAreaBody.SendKeys(text);
            UnfocusEditableElement();

        }


        /// <summary>
        /// Count the number of dropdown
        /// </summary>
        /// <example>
        /// <code>
        /// var nb = richText.CountRichDropdowns();
        /// </code>
        /// </example>
        /// <param name="timeout">
        /// Timeout of the research.
        /// </param>
        public int CountRichDropdowns(TimeSpan? timeout = null)
        {
            try
            {
                // Without a timeout, WaitFor uses its default.
                if (timeout != null)
                {
                    WaitFor(By.ClassName("k-select"), (TimeSpan)timeout);
                }
                else
                {
                    WaitFor(By.ClassName("k-select"));
                }
                // A missing element and a timed-out wait both give 0, so a toolbar with no
                // dropdowns looks the same as one still loading.
                return RootElement.FindElements(By.ClassName("k-select")).Count;
            }
            catch (NoSuchElementException)
            {
                return 0;
            }
            catch (WebDriverTimeoutException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Count the number of buttons in the window
        /// </summary>
        /// <example>
        /// <code>
        /// var nb = richText.CountRichTextButtons();
        /// </code>
        /// </example>
        /// <param name="timeout">
        /// Timeout of the research.
        /// </param>
        public int CountRichTextButtons(TimeSpan? timeout = null)
        {
            try
            {
                if (timeout != null)
                {
                    WaitFor(By.ClassName("k-tool"), (TimeSpan)timeout);
                }
                else
                {
                    WaitFor(By.ClassName("k-tool"));
                }
                // Same rule as CountRichDropdowns: both "not found" and a timeout give 0.
                return RootElement.FindElements(By.ClassName("k-tool")).Count;
            }
            catch (NoSuchElementException)
            {
                return 0;
            }
            catch (WebDriverTimeoutException)
            {
                return 0;
            }
        } 
        #region Constructor

        /// <summary>
        /// RichText constructor
        /// </summary>
        /// <param name="context">page context.</param>
        public RichText(PageContext context) : base(context)
        {}

        #endregion Constructor

        /// <summary>
        /// Helper function to help getting the body of the RichText area.
        /// </summary>
        /// <returns></returns>
        private IWebElement GetRichTextEditableElement()
        {
            // The frame switch happens once per focus. Switching again from inside the frame would
            // search the frame's own document for the iframe, which lives in the outer page.
            if (!editableElementFocused)
            {
                //This timeout is mainly to handle stale element exception
                WaitFor(
                _ =>
                {
                    // Only a stale iframe reference becomes false, which makes the outer WaitFor
                    // retry with a fresh lookup.
                    try
                    {
                        WaitFor(By.TagName("iframe"), RootElement);
                        var richTextIframe = RootElement.FindElement(By.TagName("iframe"));
                        Driver.SwitchTo().Frame(richTextIframe);
                        return true;
                    }
                    catch (StaleElementReferenceException)
                    {
                        return false;
                    }
                });
                // Set only after the switch succeeded, so the flag matches the frame the driver is
                // in.
                editableElementFocused = true;
            }

            // The keys only reach the editable body once its frame has the focus.
            IWebElement body = Driver.FindElement(By.TagName("body"));
            ((IJavaScriptExecutor)Driver).ExecuteScript("arguments[0].focus()", body);
            return body;
        }

        /// <summary>
        /// Stop focus on <see cref="GetRichTextEditableElement"/>
        /// </summary>
        private void UnfocusEditableElement()
        {
            // Leaving the frame only when inside it keeps the flag and the driver's current frame
            // in step.
            if (editableElementFocused)
            {
                Driver.SwitchTo().DefaultContent();
                new Actions(Driver).MoveToElement(RootElement).Perform();
                editableElementFocused = false;
            }

            // Runs on every call, focused or not, so each action that unfocuses costs at least 500
            // ms.
            Thread.Sleep(500);
        }

        /// <summary>
        /// Get the RichText Toolbar buttons.
        /// </summary>
        /// <param name="index">The index of the button to get</param>
        private IWebElement GetRichTextButton(int index)
        {
            // The toolbar buttons are outside the iframe, so the driver returns to the main
            // document first.
            UnfocusEditableElement();

            WaitFor(By.ClassName("k-tool"));
            var listButton = RootElement.FindElements(By.ClassName("k-tool"));

            if ( index >= listButton.Count)
            {
                throw new ArgumentOutOfRangeException(string.Format("{0} is out of range, there are only {1} available", nameof(index), listButton.Count));
            }

            return listButton.ElementAt(index);
        }
    }
}
