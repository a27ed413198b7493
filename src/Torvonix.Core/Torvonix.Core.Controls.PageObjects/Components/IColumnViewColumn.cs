/*
 * Contract for one column of a column view, generic over a row page object type that derives from
 * BasePageObject and implements IColumnViewRow.
 */
using System.Collections.Generic;
using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public interface IColumnViewColumn<T> where T : BasePageObject, IColumnViewRow
    {
        #region Properties

        bool IsSelected { get; }
        bool IsVisible { get; }
        int NumberOfRows { get; }
        string Title { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Rows can be fetched by position or by name.
        /// </summary>
        T GetColumnViewRow(int index);
        T GetColumnViewRow(string name);
        IEnumerable<T> GetColumnViewRows();

        #endregion
    }
}
