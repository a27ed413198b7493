/*
 * Extends IInput with a flag reporting whether the current value is valid.
 */
namespace Torvonix.Core.Controls.PageObjects.Components
{
    public interface IInputValidated<T> : IInput<T>
    {
        #region Properties

        bool IsValid { get; }

        #endregion
    }
}
