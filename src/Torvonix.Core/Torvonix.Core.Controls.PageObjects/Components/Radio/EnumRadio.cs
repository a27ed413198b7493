using Torvonix.Core.PageObjects;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Enum Radio Page Object
    /// </summary>
    public class EnumRadio : BasePageObject, IInput<int>
    {
        /// <summary>
        /// Cached by RadioBt after the first access.
        /// </summary>
        private Radio radioBt;

        /// <summary>
        /// Return Page Object Selector
        /// </summary>
        public static string Selector
        {
            get
            {
                return "torvonix-core-business-controls-enumRadio";
            }
        }

        /// <summary>
        /// Gets and sets the selected value
        /// </summary>
        public int Value
        {
            get
            {
                // Both getter and setter delegate to the inner Radio. The value is the radio's int
                // value.
                return RadioBt.Value;
            }
            set
            {
                RadioBt.Value = value;
            }
        }

        /// <summary>
        /// Creates the Enum Radio Page Object
        /// </summary>
        /// <param name="context">Page Context</param>
        public EnumRadio(PageContext context)
            : base(context)
        {
        }

        /// <summary>
        /// RadioBt Page Object
        /// </summary>
        public Radio RadioBt
        {
            get
            {
                if (radioBt == null)
                {
                    // Created lazily on first access with default(WaitMode), then reused by every
                    // later call.
                    radioBt = CreatePageObject<Radio>(default(WaitMode));
                }
                return radioBt;
            }
        }
    }
}
