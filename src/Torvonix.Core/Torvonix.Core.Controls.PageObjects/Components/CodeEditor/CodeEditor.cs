using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Code editor page object. Text is typed into its textarea.inputarea and read back from the
    /// root's data-value attribute.
    /// </summary>
    public class CodeEditor : BasePageObject, IInput<string>
    {
        public static string Selector => "torvonix-core-controls-codeeditor";

        /// <summary>
        /// Gets or sets the the value of the Text in the text area. Since this is a child element component, this is not difficult.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public string Value
        {
            get
            {
                //TORVONIX-17835: the method, Get() is sometimes too fast and get a null value. Sleep 300 ms wait for update the value.
                string value = RootElement.GetAttribute("data-value");
                // One retry after 300 ms when data-value is absent. A value still null after the
                // retry becomes "", so callers never get null.
                if (value == null)
                {
                    System.Threading.Thread.Sleep(300);
                    value = RootElement.GetAttribute("data-value");
                    if (value == null)
                    {
                        value = "";
                    }
                }
                return value;
            }
            set
            {
                IWebElement inputAreaElement = WaitFor(By.CssSelector("textarea.inputarea"), RootElement);

                //TORVONIX-17835: Code Editor exists a supersearch bug that auto bracket just worked in the typing way.
                //so we go with character by character typing and remove the auto generated bracket.
                if (!this.Value.Equals(""))
                {
                    //In Code Editor, 1st Click will focus on the input area, 2nd Click will position cursor to the click position.
                    //Well, Can omit the 2nd click if the cursor is already focus in the inputarea.
                    this.Click();

                    // Ctrl+A then Delete clears the existing content. This runs only when there is
                    // content to clear.
                    inputAreaElement.SendKeys(Keys.Control + "a");
                    inputAreaElement.SendKeys(Keys.Delete);
                }

                // A null or empty value leaves the editor cleared and types nothing more.
                if (value == null || value.Equals(""))
                {
                    inputAreaElement.SendKeys("");

                    return;
                }

                foreach (Char c in value)
                {
                    inputAreaElement.SendKeys(c.ToString());

                    // '#' is followed by Escape, and each opening bracket by Delete to drop the
                    // auto-inserted closer. For example, "f(x)" sends f, (, Delete, x, ).
                    if (c == '#')
                    {
                        inputAreaElement.SendKeys(Keys.Escape);
                    }
                    else if (c == '(' || c == '[' || c == '{')
                    {
                        inputAreaElement.SendKeys(Keys.Delete);
                    }
                }

                //Give the Code Editor time to render the content within the DOM.
                System.Threading.Thread.Sleep(301);

                // Only emptiness is checked after typing, not equality with the requested text.
                if (this.Value.Equals(""))
                {
                    throw new Exception("Code Editor failed to set the code");
                }
            }
        }

        /// <summary>
        /// Same 300 ms retry and "" default as Value, read from data-original.
        /// </summary>
        public string Original
        {
            get
            {
                string value = RootElement.GetAttribute("data-original");
                if (value == null)
                {
                    System.Threading.Thread.Sleep(300);
                    value = RootElement.GetAttribute("data-original");
                    if (value == null)
                    {
                        value = "";
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// Sends the whole string in one call, without the per-character bracket handling the Value
        /// setter uses.
        /// </summary>
        public void SendValueAtOnce(string value)
        {
            IWebElement inputAreaElement = WaitFor(By.CssSelector("textarea.inputarea"));

            inputAreaElement.SendKeys(value);
        }

        /// <summary>
        /// Presses Down through the suggestion list and collects each p.docs text until a text
        /// repeats. For example, A, B, C, then A again gives [A, B, C]. Two entries with identical
        /// docs end the walk early.
        /// </summary>
        public List<string> GetMonacoDocumentationList()
        {
            List<string> documentationList = new List<string>();
            return WaitFor((driver) =>
            {
                var docs = WaitFor(By.CssSelector("p.docs")).Text;
                while (!documentationList.Contains(docs))
                {
                    documentationList.Add(docs);
                    SendValueAtOnce(Keys.Down);
                    docs = WaitFor(By.CssSelector("p.docs")).Text;
                }
                return documentationList;
            });
        }

        /// <summary>
        /// Collects the text of every highlighted label that WaitForElements returns.
        /// </summary>
        public List<string> GetMonacoAutocompleteList()
        {
            List<string> returnList = new List<string>();

            foreach (var elem in WaitForElements(By.CssSelector("span.monaco-highlighted-label")))
            {
                returnList.Add(elem.Text);
            }

            return returnList;
        }

        public CodeEditor(PageContext context) : base(context)
        {
        }
    }
}
