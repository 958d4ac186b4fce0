// Stand-in for DevComponents.DotNetBar.Controls.Slider (DevComponents.DotNetBar2.dll): a Windows
// Forms TrackBar inside a control that also takes an empty range (Maximum below Minimum).

using System;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// Picks a whole number from Minimum to Maximum. While that range is not empty, Value is kept
    /// inside it, also when Minimum or Maximum changes; an empty range (e.g. Minimum 1, Maximum 0)
    /// disables the bar and keeps Value as it is set. ValueChanged is raised on every change of
    /// Value, by the user or by code. The label settings are kept but no label is drawn.
    /// </summary>
    public class Slider : Control
    {
        private readonly TrackBar m_TrackBar = new TrackBar();
        private int m_nMinimum;
        private int m_nMaximum = 10;
        private int m_nValue;
        private bool m_bUpdatingTrackBar;

        public Slider()
        {
            m_TrackBar.AutoSize = false;
            m_TrackBar.TickStyle = TickStyle.None;
            m_TrackBar.Dock = DockStyle.Fill;
            m_TrackBar.ValueChanged += delegate
            {
                if (!m_bUpdatingTrackBar)
                {
                    Value = m_TrackBar.Value;
                }
            };
            Controls.Add(m_TrackBar);
            SetValue(m_nValue);
        }

        public event EventHandler ValueChanged;

        public bool FocusCuesEnabled { get; set; }
        public eSliderLabelPosition LabelPosition { get; set; }
        public bool LabelVisible { get; set; }
        public int LabelWidth { get; set; }

        public int Minimum
        {
            get { return m_nMinimum; }
            set
            {
                m_nMinimum = value;
                SetValue(m_nValue);
            }
        }

        public int Maximum
        {
            get { return m_nMaximum; }
            set
            {
                m_nMaximum = value;
                SetValue(m_nValue);
            }
        }

        public int Value
        {
            get { return m_nValue; }
            set { SetValue(value); }
        }

        private void SetValue(int nValue)
        {
            if (m_nMaximum >= m_nMinimum)
            {
                nValue = Math.Max(m_nMinimum, Math.Min(m_nMaximum, nValue));
            }
            bool bChanged = (nValue != m_nValue);
            m_nValue = nValue;

            m_bUpdatingTrackBar = true;
            m_TrackBar.Enabled = m_nMaximum > m_nMinimum;
            m_TrackBar.SetRange(m_nMinimum, Math.Max(m_nMinimum, m_nMaximum));
            m_TrackBar.Value = Math.Max(m_TrackBar.Minimum, Math.Min(m_TrackBar.Maximum, nValue));
            m_bUpdatingTrackBar = false;

            if (bChanged && ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }
    }
}
