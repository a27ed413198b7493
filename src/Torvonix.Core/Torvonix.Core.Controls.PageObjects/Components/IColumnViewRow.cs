/*
 * Contract for a single column view row: its selection state, label and value.
 */
namespace Torvonix.Core.Controls.PageObjects.Components
{
    public interface IColumnViewRow
    {
        #region Properties

        bool IsSelected { get; }
        string Label { get; }
        string Value { get; }

        #endregion
    }
}
