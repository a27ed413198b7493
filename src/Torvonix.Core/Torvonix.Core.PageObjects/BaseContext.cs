namespace Torvonix.Core.PageObjects
{
    /// <summary>
    /// Holds what the tests share, such as the testing credentials.
    /// </summary>
    public static class BaseContext
    {
        /// <summary>
        /// The user name of the testing credentials.
        /// </summary>
        public static string UserName { get; set; }

        /// <summary>
        /// The password of the testing credentials.
        /// </summary>
        public static string Password { get; set; }
    }
}
