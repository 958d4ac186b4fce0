using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BBS.TracerX;
using Melretro.SqlAdminToolset.Core;

namespace Melretro.PointAdmin.Common.BaseForms
{
    /// <summary>
    /// Base of the tools' main windows. It gives them a File menu with "Farms..." (the farm list
    /// that the site browsers read) and an Export submenu that a tool may show, a title panel
    /// (panelTop) that the tool's designer code fills in, the tool's settings (AppSettings), and
    /// the saving of check box and text box values in those settings.
    /// </summary>
    public partial class BaseMainForm : Form
    {
        protected static readonly Logger Log = Logger.GetLogger("BaseMainForm");

        /// <summary>
        /// Value of a control's Tag that keeps LoadSavedSettings and UserSettingChanged off it.
        /// </summary>
        private const string NoPersistTag = "NOPERSIST";

        /// <summary>
        /// The running tool's settings. Each new main form reads them from
        /// &lt;ApplicationData&gt;/Melretro/&lt;CoreGlobals.shortProductName&gt;Settings.xml.
        /// </summary>
        public static readonly XmlSettings AppSettings = new XmlSettings();

        private readonly Dictionary<Control, bool> m_DefaultSettings = new Dictionary<Control, bool>();

        public BaseMainForm()
        {
            InitializeComponent();
            AppSettings.InitializeSettingFileInAppDataFolder(CoreGlobals.shortProductName + "Settings.xml", false);
        }

        #region Farms

        /// <summary>
        /// Called after the Farms dialog changed the farm list; a tool reloads its site browser here.
        /// </summary>
        protected virtual void FarmsChanged()
        {
        }

        private void menuFileFarms_Click(object sender, EventArgs e)
        {
            using (Log.InfoCall())
            {
                using (FarmsDialog dlg = new FarmsDialog(IpsaRelated.GetIpsaAddresses()))
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        IpsaRelated.SaveIpsaAddresses(dlg.IpsaAddresses);
                        FarmsChanged();
                    }
                }
            }
        }

        #endregion

        #region Saved control values

        /// <summary>
        /// The value a check box gets from LoadSavedSettings while the settings hold none for it.
        /// </summary>
        protected void SetDefaultSavedSetting(Control control, bool bValue)
        {
            m_DefaultSettings[control] = bValue;
        }

        /// <summary>
        /// Gives every check box and text box of the form, at any depth, the value saved for it by
        /// UserSettingChanged. Without a saved value a check box gets its SetDefaultSavedSetting
        /// value, if any; a text box keeps its text.
        /// </summary>
        protected void LoadSavedSettings()
        {
            LoadSavedSettings(Controls);
        }

        private void LoadSavedSettings(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (IsPersisted(control))
                {
                    string sSaved = AppSettings.GetSetting(GetSettingKey(control), null);
                    CheckBox chk = control as CheckBox;
                    bool bDefault;
                    if (chk != null && sSaved == null && m_DefaultSettings.TryGetValue(chk, out bDefault))
                    {
                        chk.Checked = bDefault;
                    }
                    else if (chk != null && sSaved != null)
                    {
                        chk.Checked = ConvertSafe.ToBoolean(sSaved, chk.Checked);
                    }
                    else if (chk == null && sSaved != null)
                    {
                        control.Text = sSaved;
                    }
                }
                LoadSavedSettings(control.Controls);
            }
        }

        /// <summary>
        /// Event handler that saves the value of the check box or text box that raised it, unless
        /// its Tag is "NOPERSIST".
        /// </summary>
        protected void UserSettingChanged(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null && IsPersisted(control))
            {
                CheckBox chk = control as CheckBox;
                AppSettings.SetValue(GetSettingKey(control), (chk != null) ? chk.Checked.ToString() : control.Text);
                AppSettings.SaveSettingsFile();
            }
        }

        private static bool IsPersisted(Control control)
        {
            return (control is CheckBox || control is TextBoxBase) && !NoPersistTag.Equals(control.Tag);
        }

        /// <summary>
        /// "&lt;form name&gt;.&lt;control name&gt;", e.g. "MainWCAWForm.txtLoginCandidate".
        /// </summary>
        private string GetSettingKey(Control control)
        {
            return Name + "." + control.Name;
        }

        #endregion
    }
}
