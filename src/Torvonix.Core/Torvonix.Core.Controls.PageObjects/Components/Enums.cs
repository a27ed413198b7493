/*
 * Enumerations shared by the component page objects. They name buttons, menu actions, ports,
 * results, spinner directions, step states and timeline moves, plus the visual data kinds that
 * VisualData reads from the page.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public enum ButtonType
    {
        Save,
        SaveClose,
        Cancel,
        Close
    }

    public enum MenuOption
    {
        Settings,
        Expand,
        Collapse,
        Remove
    }

    public enum NodeEditorPortType
    {
        In,
        Out
    }

    public enum ResultType
    {
        Close,
        OpenNewTab,
        StayInSameTab,
        ChangeUrl
    }

    public enum Result
    {
        Error,
        Success,
        Info,
        Warning
    }

    public enum SpinnerOptions
    {
        Increase,
        Decrease
    }

    public enum StateType
    {
        DONE,
        SELECTED,
        NOTDONE,
        DISABLED,
        HIDDEN
    }

    public enum TimeLineWindowMovementDirection
    {
        Left,
        Right
    }

    /// <summary>
    /// VisualData casts the numeric data-type attribute straight to this enum, so member order is
    /// significant: for example "4" becomes 4, which is RadialGauge, counting Number as 0.
    /// </summary>
    public enum VisualDataType
    {
        Number,
        Delta,
        DeltaIndicator,
        NumberDelta,
        RadialGauge,
        LinearGauge,
        BulletGauge,
        ProgressBar,
        VerticalBar,
        HalfCircle,
        FullCircle,
        Thermometer
    }
}
