/*
 * Drives the rich text editor and the code editor on the editors page. For rich text it sets and
 * appends text, toggles the first toolbar button and compares the plain, escaped and raw HTML
 * forms. For code it types text and reads the completion list together with its documentation.
 */
namespace Torvonix.PageObjects.Tests
{
    using OpenQA.Selenium;
    using Torvonix.Core.Controls.PageObjects.Components;
    using Xunit;

    [Collection("browser")]
    public class EditorTests
    {
        private readonly Browser browser;

        public EditorTests(Browser browser)
        {
            this.browser = browser;
            browser.Open("editors.html");
        }

        [Fact]
        public void RichTextSetsAndReadsItsTextAndToolbar()
        {
            var richText = new RichText(browser.Context(RichText.Selector));

            richText.Value = "Hello";
            richText.InsertTextInRichText(" world");
            // Selecting toolbar button 0 adds the k-state-selected class to the first k-tool
            // element, and unselecting it removes the class again.
            richText.SelectRichTextButton(0);

            Assert.Equal("Hello world", richText.Value);
            Assert.Equal(3, richText.CountRichTextButtons());
            Assert.True(richText.AnchorButtonExists);
            Assert.Contains("k-state-selected", browser.Driver.FindElements(By.ClassName("k-tool"))[0].GetAttribute("class"));
            richText.UnselectRichTextButton(0);
            Assert.DoesNotContain("k-state-selected", browser.Driver.FindElements(By.ClassName("k-tool"))[0].GetAttribute("class"));
        }

        [Fact]
        public void RichTextTellsHtmlFromPlainText()
        {
            var richText = new RichText(browser.Context(RichText.Selector));

            // Markup characters typed as text come back unchanged from Value but appear escaped as
            // entities in both HTML forms.
            richText.Value = "a<b>&c";

            Assert.Equal("a<b>&c", richText.Value);
            Assert.Equal("a&lt;b&gt;&amp;c", richText.HTMLValue);
            Assert.Equal("a&lt;b&gt;&amp;c", richText.RawHtmlValue);
        }

        [Fact]
        public void CodeEditorTypesCodeAndOffersCompletions()
        {
            var editor = new CodeEditor(browser.Context(CodeEditor.Selector));

            editor.Value = "sum(a[1]) # total";
            Assert.Equal("sum(a[1]) # total", editor.Value);
            // Original keeps the editor's starting content, whatever Value has been typed since.
            Assert.Equal("let a = 1;", editor.Original);

            editor.Value = "x";
            // Appending " s" to "x" gives "x s". The completions offered for the s prefix and
            // their documentation lines line up by position, three each.
            editor.SendValueAtOnce(" s");

            Assert.Equal("x s", editor.Value);
            Assert.Equal(new[] { "select", "set", "sum" }, editor.GetMonacoAutocompleteList());
            Assert.Equal(new[] { "Selects rows.", "Sets a variable.", "Adds up values." }, editor.GetMonacoDocumentationList());
        }
    }
}
