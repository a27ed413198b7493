namespace Torvonix.Core.Controls.PageObjects.Components
{
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;

    /// <summary>
    /// Represents the Auth Login page object
    /// </summary>
    public class Auth : BasePageObject
    {
        /// <summary>
        /// The selector: torvonix-core-controls-auth
        /// </summary>
        public static string Selector => "torvonix-core-controls-auth";

        /// <summary>
        /// Sets our test password
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password
        {
            // Write-only: there is no getter, so the typed password cannot be read back through
            // this object.
            set
            {
                // SendKeys adds to whatever the field already holds and does not clear it first,
                // so setting twice concatenates the two values.
                this.RootElement.FindElement(By.CssSelector("input[formcontrolname=\"password\"]")).SendKeys(value);
            }
        }

        /// <summary>
        /// Sends escape key to the password input
        /// </summary>
        public void Escape()
        {
            // The key goes to the password input specifically, so that field receives the
            // keystroke whichever element had focus.
            this.RootElement.FindElement(By.CssSelector("input[formcontrolname=\"password\"]")).SendKeys(Keys.Escape);
        }

        /// <summary>
        /// The username input
        /// </summary>
        public string Username
        {
            get
            {
                // Reads the live value attribute, which reflects text typed by SendKeys, rather
                // than the element's inner text.
                return this.RootElement.FindElement(By.CssSelector("input[formcontrolname=\"username\"]")).GetAttribute("value");
            }

            set
            {
                this.RootElement.FindElement(By.CssSelector("input[formcontrolname=\"username\"]")).SendKeys(value);
            }
        }
        /// <summary>
        /// Gets a value indicating whether KeepMeSignedIn is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if KeepMeSignedIn is activated; otherwise, <c>false</c>.
        /// </value>
        public bool IsKeepMeSignedInEnabled
        {
            get
            {
                // bool.Parse accepts only "true" or "false" (any case). Any other aria-checked
                // value throws, and so does a missing attribute.
                return bool.Parse(this.RootElement.FindElement(By.CssSelector("torvonix-core-controls-checkbox label div")).GetAttribute("aria-checked"));
            }
        }

        /// <summary>
        /// Gets a value indicating whether KeepMeSignedIn exists in our DOM.
        /// </summary>
        /// <value>
        ///   <c>true</c> if KeepMeSignedIn exists in our DOM; otherwise, <c>false</c>.
        /// </value>
        public bool DoesKeepMeSignedInExistsInDOM
        {
            get
            {
                // Only checks presence. Use this before IsKeepMeSignedInEnabled when the checkbox
                // may be absent, since that getter throws instead.
                return this.ElementExistsInDom(By.CssSelector("torvonix-core-controls-checkbox label div"));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Auth"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public Auth(PageContext context) : base(context) { }

        /// <summary>
        /// Sets the credentials.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public void SetCredentials(string username, string password)
        {
            // Username is typed before password; both setters append rather than replace.
            this.Username = username;
            this.Password = password;
        }

        /// <summary>
        /// Uses the credentials from BaseContext. Pass false to leave the username field untouched,
        /// for instance when it is already filled in.
        /// </summary>
        public void SetTestingCredentials(bool isToSetUsername = true)
        {
            if (isToSetUsername)
            {
                this.Username = BaseContext.UserName;
            }

            this.Password = BaseContext.Password;
        }

        /// <summary>
        /// Toggles the sign in checkbox.
        /// </summary>
        public void ToggleSignInCheckbox()
        {
            // Clicks the label, not the inner div whose aria-checked state the getters read.
            this.Click(By.CssSelector("torvonix-core-controls-checkbox label"));
        }

        /// <summary>
        /// Clicks the sign in button.
        /// </summary>
        public void ClickSignInButton()
        {
            this.Click(By.CssSelector("button[type=\"submit\"]"));
        }
    }
}
