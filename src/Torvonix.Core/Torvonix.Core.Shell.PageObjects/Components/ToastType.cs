/*
 * Severity kinds for toast notifications in the shell page objects.
 */
using OpenQA.Selenium;

namespace Torvonix.Core.Shell.PageObjects.Components
{
    public enum ToastType
    {
        Error,
        Success,
        Info,
        Warning
    }
}
