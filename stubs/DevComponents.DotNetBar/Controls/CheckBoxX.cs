// Stand-in for the CheckBoxX family of DevComponents.DotNetBar.Controls (DevComponents.DotNetBar2.dll).
// Common (004) names only the event data type, in a handler that nothing wires.

using System;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// Data of a CheckBoxX checked-state change.
    /// </summary>
    public class CheckBoxXChangeEventArgs : EventArgs
    {
    }
}
