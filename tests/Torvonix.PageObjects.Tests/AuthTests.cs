/*
 * Signs in through the Auth page object on forms.html using the shared Browser fixture. The
 * constructor reopens the page, so each test starts from an untouched form. Tests check both what
 * Auth reads back and the result text the page writes.
 */
namespace Torvonix.PageObjects.Tests
{
    using OpenQA.Selenium;
    using Torvonix.Core.Controls.PageObjects.Components;
    using Torvonix.Core.PageObjects;
    using Xunit;

    [Collection("browser")]
    public class AuthTests
    {
        private readonly Browser browser;

        public AuthTests(Browser browser)
        {
            this.browser = browser;
            browser.Open("forms.html");
        }

        [Fact]
        public void SignsInWithTheTestingCredentialsAndKeepsSignedIn()
        {
            // BaseContext is static, so these credentials stay set for later tests until something
            // changes them.
            BaseContext.UserName = "tester";
            BaseContext.Password = "secret";
            var auth = new Auth(browser.Context(Auth.Selector));

            auth.SetTestingCredentials();
            auth.ToggleSignInCheckbox();
            auth.ClickSignInButton();

            Assert.Equal("tester", auth.Username);
            Assert.True(auth.IsKeepMeSignedInEnabled);
            Assert.Equal("tester:secret:true", browser.Driver.FindElement(By.Id("signed-in")).Text);
        }

        [Fact]
        public void FindsTheRootElementAtTheIndexGiven()
        {
            var auth = new Auth(browser.Context(Auth.Selector, index: 1));

            auth.SetCredentials("other", "pw");
            auth.ClickSignInButton();

            // Index 1 takes the second form matching Auth.Selector, which has no keep-signed-in
            // box. The empty first result shows that only that form was submitted.
            Assert.False(auth.DoesKeepMeSignedInExistsInDOM);
            Assert.Equal("other:pw:none", browser.Driver.FindElement(By.Id("signed-in-short")).Text);
            Assert.Equal("", browser.Driver.FindElement(By.Id("signed-in")).Text);
        }
    }
}
