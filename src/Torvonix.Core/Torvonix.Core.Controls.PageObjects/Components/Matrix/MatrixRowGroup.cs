/*
 * Holds one row group's title and child row labels, as built by Matrix.
 */
namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class MatrixRowGroup
    {
        public string Title { get; set; }
        public string[] ChildRows { get; set; }
    }
}
