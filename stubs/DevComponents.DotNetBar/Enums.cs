// Stand-in for the DevComponents DotNetBar enums (DevComponents.DotNetBar2.dll). Only the members
// the Melretro tools name are here; they choose looks that the stand-in controls do not draw.

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Visual style of a control.
    /// </summary>
    public enum eDotNetBarStyle
    {
        Office2007
    }

    /// <summary>
    /// Part of the colour scheme a colour is taken from.
    /// </summary>
    public enum eColorSchemePart
    {
        PanelBackground,
        PanelBackground2,
        PanelBorder,
        PanelText,
        BarBackground,
        BarBackground2,
        BarDockedBorder,
        ItemText,
        ItemPressedBackground,
        ItemPressedBackground2
    }

    /// <summary>
    /// Border line of one side of a styled control. None (the default) draws no line.
    /// </summary>
    public enum eStyleBorderType
    {
        None,
        Solid
    }

    /// <summary>
    /// Shape of a styled control's corners.
    /// </summary>
    public enum eCornerType
    {
        Rounded
    }

    /// <summary>
    /// Vertical alignment of a styled control's text.
    /// </summary>
    public enum eStyleTextAlignment
    {
        Near
    }

    /// <summary>
    /// How a balloon appears.
    /// </summary>
    public enum eAlertAnimation
    {
        None
    }

    /// <summary>
    /// Colour set of a ButtonX.
    /// </summary>
    public enum eButtonColor
    {
        OrangeWithBackground,
        Flat,
        BlueWithBackground
    }

    /// <summary>
    /// Kind of a ProgressBarX: a bar that fills up, or a marquee that runs while the end is unknown.
    /// </summary>
    public enum eProgressItemType
    {
        Standard,
        Marquee
    }

    /// <summary>
    /// Border of a PanelEx or of an ExpandablePanel's title.
    /// </summary>
    public enum eBorderType
    {
        None,
        SingleLine,
        RaisedInner,
        Etched
    }

    /// <summary>
    /// Sides of a border, combined as flags.
    /// </summary>
    [System.Flags]
    public enum eBorderSide
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }

    /// <summary>
    /// Where a Slider shows its label.
    /// </summary>
    public enum eSliderLabelPosition
    {
        Right
    }
}
