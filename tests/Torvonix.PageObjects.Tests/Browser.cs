namespace Torvonix.PageObjects.Tests
{
    using System;
    using System.IO;
    using OpenQA.Selenium;
    using OpenQA.Selenium.Chrome;
    using Torvonix.Core.PageObjects;
    using Xunit;

    /// <summary>
    /// One headless Debian Chromium, driven by Debian's chromedriver, shared by all the tests.
    /// </summary>
    public sealed class Browser : IDisposable
    {
        public IWebDriver Driver { get; }

        public Browser()
        {
            // Both the browser and chromedriver are taken from /usr/bin, so they must be installed
            // there on the machine running the tests.
            var service = ChromeDriverService.CreateDefaultService("/usr/bin", "chromedriver");
            service.HideCommandPromptWindow = true;
            var options = new ChromeOptions { BinaryLocation = "/usr/bin/chromium" };
            // --disable-dev-shm-usage makes Chromium write its shared memory files to /tmp instead
            // of /dev/shm.
            options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-dev-shm-usage", "--window-size=1280,1024",
                "--disable-quic", "--no-first-run", "--disable-background-networking", "--disable-component-update", "--disable-sync");
            // Each command sent to chromedriver may take up to 60 seconds before it fails.
            Driver = new ChromeDriver(service, options, TimeSpan.FromSeconds(60));
        }

        /// <summary>
        /// Opens a stand-in page of stubs/ afresh.
        /// </summary>
        public IWebDriver Open(string page)
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the build output folder to the first folder that holds stubs/. If no
            // folder above has one, Parent ends as null and reading FullName throws.
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs")))
            {
                folder = folder.Parent;
            }

            // A file URI, so pages load straight from disk with no web server.
            Driver.Navigate().GoToUrl(new Uri(Path.Combine(folder.FullName, "stubs", page)).AbsoluteUri);
            return Driver;
        }

        /// <summary>
        /// The context of the first element the css selector finds in the page, as a caller builds it.
        /// </summary>
        public PageContext Context(string selector, int index = 0)
        {
            // index picks among all matches: 0 is the first, 1 the second.
            return new PageContext(Driver, By.CssSelector(selector), index: index);
        }

        public void Dispose()
        {
            // Runs once, when the whole collection is done, and ends the browser and the
            // chromedriver process.
            Driver.Quit();
        }
    }

    /// <summary>
    /// Every test class marked [Collection("browser")] gets this one Browser, built before the
    /// first test.
    /// </summary>
    [CollectionDefinition("browser")]
    public class BrowserCollection : ICollectionFixture<Browser>
    {
    }
}
