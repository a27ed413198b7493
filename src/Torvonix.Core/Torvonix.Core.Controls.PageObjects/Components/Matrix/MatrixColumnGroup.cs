/*
 * Holds one column group's title and column labels, as built by Matrix.
 */
namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class MatrixColumnGroup
    {
        public string Title { get; set; }
        public string[] ChildColumns { get; set; }
    }
}
