/*
 * Generic contract for an input control with a readable, writable value.
 */
namespace Torvonix.Core.Controls.PageObjects.Components
{
    public interface IInput<T>
    {
        #region Properties

        T Value { get; set; }

        #endregion
    }
}
