namespace Torvonix.Core.Constants
{
    // Imported by SelectList.cs; none of its constants are used by the page objects.
}
