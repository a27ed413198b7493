namespace Torvonix.Core.Controls.PageObjects.Components
{
    using System.Threading;
    using Torvonix.Core.PageObjects;
    using OpenQA.Selenium;
    using OpenQA.Selenium.Interactions;

    /// <summary>
    /// It represents a Columnview Page Object
    /// </summary>
    /// <typeparam name="ColumnType">The type of the columns.</typeparam>
    /// <typeparam name="RowType">The type of the rows.</typeparam>
    public class ColumnView<ColumnType, RowType> : BasePageObject 
        where ColumnType : BasePageObject, IColumnViewColumn<RowType> 
        where RowType : BasePageObject, IColumnViewRow
    {
        /// <summary>
        /// Columnview selector
        /// </summary>
        public static string Selector => "torvonix-core-controls-columnview";

        /// <summary>
        /// Gets the number of columns of the Columnview
        /// </summary>
        public int NumberOfColumns => this.RootElement.FindElements(By.CssSelector(ColumnViewColumn.Selector)).Count;

        /// <summary>
        /// Gets a string with the title of the leaf
        /// </summary>
        public string LeafTitle => this.RootElement.FindElement(By.CssSelector(".leaf-title")).Text;

        /// <summary>
        /// Gets a bool that says if the leaf title is visible or not
        /// </summary>
        public bool IsLeafTitleVisible => this.ElementExistsInDom(By.CssSelector(".leaf-title"), this.RootElement);

        /// <summary>
        /// Gets a string with the title
        /// </summary>
        public string Title => this.RootElement.FindElement(By.CssSelector(".columnView-header-title")).Text;

        /// <summary>
        /// Gets a bool that says if the title is visible or not
        /// </summary>
        public bool IsTitleVisible => this.ElementExistsInDom(By.CssSelector(".columnView-header-title"), this.RootElement);

        /// <summary>
        /// Gets the number of rows of the Columnview
        /// </summary>
        public int NumberOfRows => this.RootElement.FindElements(By.CssSelector(ColumnViewRow.Selector)).Count;

        /// <summary>
        /// Gets bool that says if the ColumnView actions are available or not
        /// </summary>
        public bool ActionsAvailable => this.ElementExistsInDom(By.CssSelector("div.header-actions"));

        /// <summary>
        /// Constructor to the ColumnView page object
        /// </summary>
        /// <param name="context">The <see cref="PageContext"/> instance.</param>
        public ColumnView(PageContext context) : base(context)
        {
            // Every instance waits for loading to finish on construction, so creating one blocks
            // until the view is ready.
            this.WaitForLoadingStop();
        }

        #region Navigation
        /// <summary>
        /// Gets the columnview row
        /// </summary>
        /// <param name="column">The columnview column</param>
        /// <param name="row">The columnview row</param>
        /// <returns>ColumnViewRow pageobject</returns>
        public RowType GetRow(int column, int row)
        {
            // forceDisplay is not set here, so the column may be hidden; the row lookup does not
            // try to navigate back to it.
            IColumnViewColumn<RowType> col = this.GetColumn(column);
            return col.GetColumnViewRow(row);
        }

        /// <summary>
        /// Select the columnview row
        /// </summary>
        /// <param name="column">The columnview column</param>
        /// <param name="row">The columnview row</param>
        public void SelectRow(int column, int row)
        {
            // Any exception, such as the column or row not being found yet, is swallowed and the
            // attempt is repeated until WaitFor gives up.
            this.WaitFor(_ =>
            {
                try
                {
                    // forceDisplay steps back through previous columns until this index is
                    // visible.
                    IColumnViewColumn<RowType> col = this.GetColumn(column, true);
                    col.GetColumnViewRow(row).Click();
                    return true;
                }
                catch
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Selects a ColumnViewRow of the <see cref="ColumnView"/> based in its label.
        /// </summary>
        /// <param name="column">The index of the column in which the row is located.</param>
        /// <param name="label">The label of the row that will be opened by this method.</param>
        /// <returns>True if the row was found and selected, otherwise false.</returns>
        public bool SelectRowByLabel(int column, string label)
        {
            return this.WaitFor(_ =>
            {
                try
                {
                    IColumnViewColumn<RowType> col = this.GetColumn(column, true);

                    // The row count is read once per attempt; rows added during the loop are
                    // picked up only on the next retry.
                    for (int i = 0, count = col.NumberOfRows; i < count; i++)
                    {
                        RowType row = col.GetColumnViewRow(i);
                        // string.Equals is an ordinal, case-sensitive comparison, so "Name" does
                        // not match "name". A row with a null label throws here, and the whole
                        // attempt is retried.
                        if (row.Label.Equals(label))
                        {
                            row.Click();
                            return true;
                        }
                    }

                    // Returning false when no row matches makes WaitFor retry, so a label that
                    // never appears only fails after the wait expires.
                    return false;
                }
                catch
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Gets a row of the <see cref="ColumnView"/> based in its label.
        /// </summary>
        /// <param name="column">The index of the column in which the row is located.</param>
        /// <param name="label">The label of row that will be obtained by this method.</param>
        /// <returns>Returns the ColumnViewRow if it was found, if it wasn't, returns null.</returns>
        public RowType GetRowByLabel(int column, string label)
        {
            RowType row = default;
            // row holds the last row inspected even when nothing matched, which is why it is
            // discarded unless found is true.
            bool found = this.WaitFor(_ =>
            {
                try
                {
                    IColumnViewColumn<RowType> col = this.GetColumn(column, true);

                    for (int i = 0, count = col.NumberOfRows; i < count; i++)
                    {
                        // Assigned outside the lambda's scope so the matching row survives after
                        // WaitFor returns.
                        row = col.GetColumnViewRow(i);
                        if (row.Label.Equals(label))
                        {
                            return true;
                        }
                    }

                    return false;
                }
                catch
                {
                    return false;
                }
            });

            return found ? row : default;
        }

        /// <summary>
        /// Clicks on the last row of the column.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        public void SelectLastRowOfColumn(int columnIndex)
        {
            this.WaitFor(_ =>
            {
                try
                {
                    IColumnViewColumn<RowType> col = this.GetColumn(columnIndex, true);
                    // An empty column gives index -1. Any exception from that lookup is swallowed
                    // and the attempt is retried.
                    col.GetColumnViewRow(col.NumberOfRows - 1).Click();
                    return true;
                }
                catch
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Get a column 
        /// </summary>
        /// <param name="index">Index of the column</param>
        /// <param name="forceDisplay">Bool that says if the column need to be visible</param>
        /// <returns>The page object that represents the column of the Columnview</returns>
        public ColumnType GetColumn(int index, bool forceDisplay = false)
        {
            // The column is created by index. Without forceDisplay it is returned even if it is
            // not currently visible.
            ColumnType column = this.CreatePageObject<ColumnType>(typeof(ColumnType), null, null, index: index);
            if (forceDisplay && !column.IsVisible)
            {
                // Each pass that finds the column hidden moves one column back and returns false,
                // so WaitFor tries again after the view shifts.
                this.WaitFor(_ =>
                {
                    if (!column.IsVisible)
                    {
                        bool canGoBack = this.GoToPrevious();
                        if (canGoBack)
                        {
                            return false;
                        }
                        else
                        {
                            // When there is no previous button, stepping back cannot reveal the
                            // column. This throws out of the predicate instead of returning false.
                            throw new InvalidSelectorException("Column is not available for selection");
                        }
                    }

                    return true;
                });
            }

            return column;
        }
        #endregion Navigation
        #region Actions
        /// <summary>
        /// Adds a new Row to the column specified
        /// If the column View is not using Actions, the core will do nothing
        /// </summary>
        /// <param name="column">index of the column</param>
        public void AddRow(int column = 0)
        {
            this.ClickButton(column, "add");
        }

        /// <summary>
        /// Deletes a row from the column specified
        /// If the column View is not using Actions, the core will do nothing
        /// </summary>
        /// <param name="column">index of the column</param>
        public void DeleteRow(int column = 0)
        {
            this.ClickButton(column, "delete");
        }

        /// <summary>
        /// Moves a row up on the index of the column selected
        /// If the column View is not using Actions, the core will do nothing
        /// </summary>
        /// <param name="column">index of the column</param>
        public void MoveRowUp(int column = 0)
        {
            this.ClickButton(column, "up");
        }

        /// <summary>
        /// Moves a row down on the index of the column selected
        /// If the column View is not using Actions, the core will do nothing
        /// </summary>
        /// <param name="column">index of the column</param>
        public void MoveRowDown(int column = 0)
        {
            this.ClickButton(column, "down");
        }

        /// <summary>
        /// Gets the columnview footer
        /// </summary>
        /// <returns>footer string of the columnview</returns>
        public string GetFooter()
        {
            return this.RootElement.FindElement(By.CssSelector("columnview-footer")).Text;
        }

        /// <summary>
        /// Clicks an action button on the header of the given column, retrying until it succeeds
        /// </summary>
        /// <param name="column">Index of the column</param>
        /// <param name="option">String that describes what button was clicked ("add","delete", "up", "down")</param>
        private void ClickButton(int column, string option)
        {
            this.WaitFor(_ =>
            {
                try
                {
                    // Column headers are indexed in document order. An index past the end throws
                    // inside the try and is retried.
                    IWebElement columnElement = this.WaitForElements(By.CssSelector("column-header"))[column];

                    // option is inserted into the attribute selector as is, so it must match the
                    // data-action value exactly, for example "add" or "up". The search is limited
                    // to the chosen header.
                    this.Click(By.CssSelector($"div[data-action='{option}']"), columnElement);
                    return true;
                }
                catch
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Navigates to the previous column
        /// </summary>
        /// <returns>true in case there is a column to navigate to false in case is already at the root</returns>
        public bool GoToPrevious()
        {
            By previousButtonLocator = By.CssSelector("span[data-action='previous']");
            // The previous button exists only when the view is not at the root; this check is what
            // lets GetColumn stop stepping back.
            if (this.ElementExistsInDom(previousButtonLocator))
            {
                this.Click(previousButtonLocator);
                // Gives the view 100 ms to update after the click before the caller checks column
                // visibility again.
                Thread.Sleep(100);
                return true;
            }

            return false;
        }
        #endregion Actions
    }

    /// <summary>
    /// It represents a not generic Columnview Page Object
    /// </summary>
    public class ColumnView : ColumnView<ColumnViewColumn, ColumnViewRow>
    {
        /// <summary>
        /// The selector
        /// </summary>
        public new static string Selector => ColumnView<ColumnViewColumn, ColumnViewRow>.Selector;
        /// <summary>
        /// Constructor to not generic columnview page object
        /// </summary>
        /// <param name="context">The <see cref="PageContext"/> instance.</param>
        public ColumnView(PageContext context) : base(context) { }

    }
}
