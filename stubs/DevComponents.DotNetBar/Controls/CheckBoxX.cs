// Stand-in for the CheckBoxX family of DevComponents.DotNetBar.Controls (DevComponents.DotNetBar2.dll):
// CheckBoxX as a Windows Forms CheckBox that can also act as a radio button, and the event data type
// that Common (004) names in a handler that nothing wires.

using System;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Whether a CheckBoxX is a check box or a radio button.
    /// </summary>
    public enum eCheckBoxStyle
    {
        CheckBox,
        RadioButton
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A check box. In RadioButton style a click only checks it, and checking it (by a click or by
    /// code) unchecks the other RadioButton-style CheckBoxX of the same parent. CheckedChanged is
    /// raised for every change, also by code. CheckValue is kept only.
    /// </summary>
    public class CheckBoxX : CheckBox
    {
        private eCheckBoxStyle m_CheckBoxStyle;

        public CheckBoxX()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public object CheckValue { get; set; }

        public eCheckBoxStyle CheckBoxStyle
        {
            get { return m_CheckBoxStyle; }
            set
            {
                m_CheckBoxStyle = value;
                AutoCheck = (value != eCheckBoxStyle.RadioButton);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (m_CheckBoxStyle == eCheckBoxStyle.RadioButton)
            {
                Checked = true;
            }
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && m_CheckBoxStyle == eCheckBoxStyle.RadioButton && Parent != null)
            {
                foreach (Control sibling in Parent.Controls)
                {
                    CheckBoxX radio = sibling as CheckBoxX;
                    if (radio != null && radio != this && radio.CheckBoxStyle == eCheckBoxStyle.RadioButton)
                    {
                        radio.Checked = false;
                    }
                }
            }
            base.OnCheckedChanged(e);
        }
    }

    /// <summary>
    /// Data of a CheckBoxX checked-state change.
    /// </summary>
    public class CheckBoxXChangeEventArgs : EventArgs
    {
    }
}
