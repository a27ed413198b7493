namespace Torvonix.Core.PageObjects
{
    /// <summary>
    /// How a page object waits for its root element when it is created.
    /// </summary>
    public enum WaitMode
    {
        /// <summary>
        /// Waits for the root element up to the default timeout, then fails.
        /// </summary>
        TimingOut,

        /// <summary>
        /// Does not look for the root element until it is first used.
        /// </summary>
        NoWait,

        /// <summary>
        /// Looks for the root element at once, and fails if it is not there.
        /// </summary>
        Immediate
    }
}
