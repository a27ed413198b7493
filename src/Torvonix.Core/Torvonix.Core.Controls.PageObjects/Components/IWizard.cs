/*
 * Contract for page objects that expose an associated Wizard instance.
 */
namespace Torvonix.Core.Controls.PageObjects.Components
{
    public interface IWizard
    {
        #region Properties

        Wizard Wizard { get; }

        #endregion
    }
}
