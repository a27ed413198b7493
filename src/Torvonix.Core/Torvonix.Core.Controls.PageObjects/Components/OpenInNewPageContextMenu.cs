using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Handle the Context Menu Control
    /// </summary>
    public class OpenInNewPageContextMenu : ContextMenu
    {
        /// <summary>
        /// Selector for the component
        /// </summary>
        new public static string Selector(string id)
        {
            // The menu is located inside the animation container's menubar rather than under this
            // control's root. The id must equal the ul's id attribute exactly.
            return $"div[class='k-animation-container'] div[role='menubar'] ul[id='{id}']";
        }

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        public OpenInNewPageContextMenu(PageContext context) : base(context)
        {
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Override ClickItem to click using updated element container
        /// </summary>
        /// <param name="itemId"></param>
        public override void ClickItem(string itemId)
        {
            // itemId is compared as an exact string with the data-id of a div item.
            Click(getElement($"div[data-id='{itemId}']"));
        }
        #endregion Methods
    }
}
