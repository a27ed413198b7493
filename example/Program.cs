// A short example: opens the sign-in stand-in page in headless Chromium, drives it through the
// Auth page object as a UI test would, and prints what the page shows.
using System;
using System.IO;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using Torvonix.Core.Controls.PageObjects.Components;
using Torvonix.Core.PageObjects;

var options = new ChromeOptions { BinaryLocation = "/usr/bin/chromium" };
options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update");
using IWebDriver driver = new ChromeDriver(ChromeDriverService.CreateDefaultService("/usr/bin", "chromedriver"), options);

driver.Navigate().GoToUrl(new Uri(Path.GetFullPath("stubs/forms.html")).AbsoluteUri);

BaseContext.UserName = "tester";
BaseContext.Password = "secret";
var auth = new Auth(new PageContext(driver, By.CssSelector(Auth.Selector)));
auth.SetTestingCredentials();
auth.ToggleSignInCheckbox();
auth.ClickSignInButton();

Console.WriteLine($"User name: {auth.Username}");
Console.WriteLine($"Keep me signed in: {auth.IsKeepMeSignedInEnabled}");
Console.WriteLine($"The page says: {driver.FindElement(By.Id("signed-in")).Text}");
driver.Quit();
