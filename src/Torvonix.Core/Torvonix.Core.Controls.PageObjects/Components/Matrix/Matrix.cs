/*
 * Reads a matrix control's rendered DOM under RootElement. The header's right panel gives the
 * column groups, the body's left panel gives row labels and collapsible row groups, and the body
 * rows give the cell grid. Columns and the cell grid are cached in fields after the first read,
 * while every other member queries the page again on each call. GetRowMoreOptions and
 * GetRowGroupMoreOptions turn a row found by GetMatrixRows or GetMatrixMainRows into a MoreOptions
 * page object.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class Matrix : BasePageObject
    {
        #region Constants

        private static string MATRIX_TITLE_CSS_SELECTOR = "span.matrix-head-left-panel-title";
        /// <summary>
        /// Filled on the first Columns access and never refreshed afterwards, so a later change to
        /// the header is not seen through Columns.
        /// </summary>
        private List<KeyValuePair<string, string[]>> columns;
        /// <summary>
        /// Cell grid cached by GetMatrixCells, rebuilt only when it is null or a reload is asked
        /// for.
        /// </summary>
        private IWebElement[][] cells;

        #endregion

        #region Selectors

        public static string Selector
        {
            get
            {
                return "torvonix-core-controls-matrix";
            }
        }

        #endregion

        #region Properties

        public string Title
        {
            get
            {
                return RootElement.FindElement(By.CssSelector(MATRIX_TITLE_CSS_SELECTOR)).Text;
            }
        }

        #region Columns

        public List<KeyValuePair<string, string[]>> Columns
        {
            get
            {
                if (columns == null)
                {
                    columns = GetMatrixColumns();
                }
                return columns;
            }
        }
        #endregion

        #endregion

        #region Constructor

        public Matrix(PageContext context) : base(context) { }

        #endregion

        #region Custom Functions

        /// <summary>
        /// Returns one pair per column group in document order. The key is the group title, or an
        /// empty string when the group has no title element, and the value holds each column
        /// header's text. Example: a group titled Q1 with columns Jan and Feb gives ("Q1", ["Jan",
        /// "Feb"]).
        /// </summary>
        private List<KeyValuePair<string, string[]>> GetMatrixColumns()
        {
            var allColumns = new List<KeyValuePair<string, string[]>>();

            foreach (IWebElement colGroup in RootElement.FindElements(By.CssSelector("div.matrix-head-right-panel div.matrix-head-column-group")))
            {
                //Get Column Group Title
                string columnGroupTitle = "";

                // The existence check comes first because the title element is optional and
                // FindElement would throw when it is absent.
                if (ElementExistsInDom(colGroup, By.CssSelector("div.matrix-head-column-group-title")))
                {
                    columnGroupTitle = colGroup.FindElement(By.CssSelector("div.matrix-head-column-group-title")).Text;
                }

                //Get Columns inside group
                ReadOnlyCollection<IWebElement> allColumsInsideColGroup = colGroup.FindElements(By.CssSelector("div.matrix-head-column-group-content div.matrix-head-column-group-column"));

                string[] columnData = new string[allColumsInsideColGroup.Count];

                for (int j = 0; j < columnData.Length; j++)
                {
                    columnData[j] = allColumsInsideColGroup[j].Text;
                }

                allColumns.Add(new KeyValuePair<string, string[]>(columnGroupTitle, columnData));
            }

            return allColumns;
        }

        /// <summary>
        /// The runtime type of the result depends on the flag. It is the ReadOnlyCollection of row
        /// elements when onlyGetLabels is false, or a string array of their label texts when it is
        /// true, so callers must cast. With three rows and true, the result is a three-element
        /// string array.
        /// </summary>
        public object GetMatrixRows(bool onlyGetLabels = false)
        {
            ReadOnlyCollection<IWebElement> rows = RootElement.FindElements(By.CssSelector("div.matrix-body-left-panel-row-data"));

            if (!onlyGetLabels) return rows;

            string[] rowsLabel = new string[rows.Count];

            for (int i = 0; i < rowsLabel.Length; i++)
            {
                rowsLabel[i] = rows[i].FindElement(By.CssSelector("span.matrix-body-left-panel-row-data-label")).Text;
            }

            return rowsLabel; 
        }

        /// <summary>
        /// Returns the collapsible group header rows, which GetRowGroupMoreOptions indexes into.
        /// </summary>
        public ReadOnlyCollection<IWebElement> GetMatrixMainRows()
        {
            return RootElement.FindElements(By.CssSelector("div.matrix-body-left-panel-collapsible-row"));
        }

        /// <summary>
        /// Pairs the i-th collapsible header with the i-th rows container purely by position, so
        /// both lists are expected in the same document order. The title comes from the header and
        /// the child labels from the container. Returns an empty list when either list is empty,
        /// and a group with no child rows gets an empty array, not null.
        /// </summary>
        public List<MatrixRowGroup> GetMatrixRowGroups()
        {
            var matrixRowGroups = new List<MatrixRowGroup>();

            IWebElement leftPanel = RootElement.FindElement(By.CssSelector("div.matrix-body-left-panel"));
            if (leftPanel != null)
            {
                ReadOnlyCollection<IWebElement> parentRows = leftPanel.FindElements(By.CssSelector("div.matrix-body-left-panel-collapsible-row"));
                ReadOnlyCollection<IWebElement> childRowGroups = leftPanel.FindElements(By.CssSelector("div.matrix-collapsible-rows-container"));
                if (parentRows != null && childRowGroups != null && parentRows.Count > 0 && childRowGroups.Count > 0)
                {
                    for (int i = 0; i < parentRows.Count; i++)
                    {
                        var matrixRowGroup = new MatrixRowGroup();
                        matrixRowGroup.Title = parentRows[i].FindElement(By.CssSelector("span.matrix-body-left-panel-collapsible-row-title")).Text;
                        ReadOnlyCollection<IWebElement> childRows = childRowGroups[i].FindElements(By.CssSelector("div.matrix-body-left-panel-row"));
                        if (childRows != null && childRows.Count > 0)
                        {
                            string[] rowLabels = new string[childRows.Count];
                            for (int j = 0; j < childRows.Count; j++)
                            {
                                rowLabels[j] = childRows[j].FindElement(By.CssSelector("span.matrix-body-left-panel-row-data-label")).Text;
                            }
                            matrixRowGroup.ChildRows = rowLabels;
                        }
                        else
                        {
                            matrixRowGroup.ChildRows = new string[0];
                        }
                        matrixRowGroups.Add(matrixRowGroup);
                    }
                }
            }

            return matrixRowGroups;
        }

        /// <summary>
        /// Gives the same data as GetMatrixColumns but shaped as MatrixColumnGroup objects and not
        /// cached. The list is empty when the right panel holds no column group.
        /// </summary>
        public List<MatrixColumnGroup> GetMatrixColumnGroups()
        {
            var matrixColumnGroups = new List<MatrixColumnGroup>();

            IWebElement rightPanel = RootElement.FindElement(By.CssSelector("div.matrix-head-right-panel"));
            if (rightPanel != null)
            {
                ReadOnlyCollection<IWebElement> childColGroups = rightPanel.FindElements(By.CssSelector("div.matrix-head-column-group"));
                if (childColGroups != null && childColGroups.Count > 0)
                {
                    foreach (IWebElement childColGroup in childColGroups)
                    {
                        var matrixColGroup = new MatrixColumnGroup();
                        // A null lookup result passes through ?. and ?? to an empty title.
                        matrixColGroup.Title = FunctionUtil.GetElementOrNull(childColGroup, By.CssSelector("div.matrix-head-column-group-title"))?.Text ?? "";
                        ReadOnlyCollection<IWebElement> childCols = childColGroup.FindElements(By.CssSelector("div.matrix-head-column-group-content div.matrix-head-column-group-column"));
                        if (childCols != null && childCols.Count > 0)
                        {
                            string[] colLabels = new string[childCols.Count];
                            for (int j = 0; j < colLabels.Length; j++)
                            {
                                colLabels[j] = childCols[j].Text;
                            }
                            matrixColGroup.ChildColumns = colLabels;
                        }
                        else
                        {
                            matrixColGroup.ChildColumns = new string[0];
                        }
                        matrixColumnGroups.Add(matrixColGroup);
                    }
                }
            }

            return matrixColumnGroups;
        }

        /// <summary>
        /// Builds a jagged array indexed [row][column] from the div.matrix-cell elements in each
        /// div.matrix-body-row, so rows may differ in length: two rows with three and two cells
        /// give lengths 3 and 2. With no rows, an empty outer array is cached and returned on later
        /// calls until isToReload is true.
        /// </summary>
        public IWebElement[][] GetMatrixCells(bool isToReload = false)
        {
            if ((cells == null) || isToReload)
            {
                ReadOnlyCollection<IWebElement> rows = RootElement.FindElements(By.CssSelector("div.matrix-body-row"));

                if (rows.Count > 0)
                {
                    cells = new IWebElement[rows.Count][];
                    for (int i = 0; i < rows.Count; i++)
                    {
                        ReadOnlyCollection<IWebElement> cols = rows[i].FindElements(By.CssSelector("div.matrix-cell"));
                        cells[i] = new IWebElement[cols.Count];
                        for (int j = 0; j < cols.Count; j++)
                        {
                            cells[i][j] = cols[j];
                        }
                    }
                }
                else
                {
                    cells = new IWebElement[0][];
                }
            }

            return cells;
        }

        /// <summary>
        /// Valid indexes run from 0 to the row count minus one, and anything else returns null, so
        /// with four rows index 4 gives null. The chosen data row element is passed to
        /// CreatePageObject to build the MoreOptions.
        /// </summary>
        public MoreOptions GetRowMoreOptions(int index)
        {
            var matrixRows = GetMatrixRows() as ReadOnlyCollection<IWebElement>;
            if (index < 0 || index > (GetMatrixRows() as ReadOnlyCollection<IWebElement>).Count - 1)
            {
                return null;
            }
            return CreatePageObject<MoreOptions>(matrixRows[index]);
        }

        /// <summary>
        /// Applies the same bounds rule as GetRowMoreOptions to the collapsible group header rows.
        /// </summary>
        public MoreOptions GetRowGroupMoreOptions(int index)
        {
            var rowGroups = GetMatrixMainRows();
            if (index < 0 || index > rowGroups.Count - 1)
            {
                return null;
            }
            return CreatePageObject<MoreOptions>(rowGroups[index]);
        }
        #endregion
    }
}
