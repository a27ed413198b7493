/*
 * Checks BasePageObject's root-element waits, timed element waits and XPath quoting on forms.html.
 * Page is a minimal subclass rooted on the body that exposes the protected EscapeXPathText and
 * WaitFor(locator, timeout).
 */
namespace Torvonix.PageObjects.Tests
{
    using System;
    using OpenQA.Selenium;
    using Torvonix.Core.Controls.PageObjects.Components;
    using Torvonix.Core.PageObjects;
    using Xunit;

    [Collection("browser")]
    public class BasePageObjectTests
    {
        private readonly Browser browser;

        public BasePageObjectTests(Browser browser)
        {
            this.browser = browser;
            browser.Open("forms.html");
        }

        private class Page : BasePageObject
        {
            public Page(PageContext context) : base(context) { }

            public string Escape(string text) => EscapeXPathText(text);

            public IWebElement Wait(By locator, TimeSpan timeout) => WaitFor(locator, timeout);
        }

        [Fact]
        public void WaitsForTheRootElementAccordingToTheWaitMode()
        {
            By missing = By.CssSelector("torvonix-core-controls-auth.missing");

            // The default WaitMode is TimingOut, so the constructor polls for the 10-second
            // DefaultTimeout before throwing WebDriverTimeoutException. Immediate looks once and
            // lets FindRootElement's NoSuchElementException through.
            Assert.Throws<WebDriverTimeoutException>(() => new Auth(new PageContext(browser.Driver, missing)));
            Assert.Throws<NoSuchElementException>(() => new Auth(new PageContext(browser.Driver, missing, waitMode: WaitMode.Immediate)));

            // NoWait skips the lookup, so the script can make the auth element match afterwards.
            // Reading Username is the first use of RootElement and finds it then.
            var late = new Auth(new PageContext(browser.Driver, missing, waitMode: WaitMode.NoWait));
            ((IJavaScriptExecutor)browser.Driver).ExecuteScript("document.getElementById('auth').classList.add('missing')");
            Assert.Equal("", late.Username);
        }

        [Fact]
        public void AWaitForAMissingElementTimesOut()
        {
            var page = new Page(browser.Context("body"));

            Assert.Equal("P", page.Wait(By.Id("quotes"), TimeSpan.FromSeconds(1)).TagName.ToUpperInvariant());
            Assert.Throws<WebDriverTimeoutException>(() => page.Wait(By.Id("nowhere"), TimeSpan.FromMilliseconds(500)));
        }

        [Fact]
        public void EscapesXPathTextWithBothKindsOfQuotes()
        {
            var page = new Page(browser.Context("body"));
            string text = browser.Driver.FindElement(By.Id("quotes")).Text;

            // The quotes paragraph holds both quote kinds, so Escape builds a concat() expression.
            // Text without a single quote is only wrapped in single quotes.
            Assert.Equal("quotes", browser.Driver.FindElement(By.XPath($"//p[text()={page.Escape(text)}]")).GetAttribute("id"));
            Assert.Equal("'a\"b'", page.Escape("a\"b"));
        }
    }
}
