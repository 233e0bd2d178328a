/*
 * A settings dialog. Load binds the auto-login checkbox to Setting.xml in the user data folder and
 * reads the current auto-run registry state. OK saves the file and writes auto-run under
 * HKEY_CURRENT_USER.
 */
using System;
using System.Windows.Forms;

namespace MiveNix
{
    public partial class FrmSetting : RySkins.SKinForm
    {
        public FrmSetting()
        {
            InitializeComponent();
        }

        private void FrmSetting_Resize(object sender, EventArgs e)
        {
            tabControl1.Refresh();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            mySetting.Save();
            quadaDex.RyRegedit.RegRoot = Microsoft.Win32.RegistryHive.CurrentUser;
            // The command must match the string built in Load character for character (quoted exe
            // path with backslashes, a space, then the parameter), or IsAutoRun would not
            // recognise the entry.
            quadaDex.RyRegedit.SetAutoRun(ChkAutoRun.Checked, Soft_ConstInfo.Soft_Id, "\"" + Application.ExecutablePath.Replace("/", "\\") + "\" " + Soft_ConstInfo.Soft_Pram);

            DialogResult = DialogResult.OK;
        }
        private galreNo.RySetting mySetting = new galreNo.RySetting();

        private void FrmSetting_Load(object sender, EventArgs e)
        {
            mySetting.FilePath = Soft_ConstInfo.UserDataFolder + @"\Setting.xml";
            // Registers the checkbox under the key AutoLogin with false as its default, and Read
            // then fills it from the file.
            mySetting.Add("AutoLogin", chkAutoLogin, false);
            mySetting.Read();

            quadaDex.RyRegedit.RegRoot = Microsoft.Win32.RegistryHive.CurrentUser;
            ChkAutoRun.Checked = quadaDex.RyRegedit.IsAutoRun(Soft_ConstInfo.Soft_Id, "\"" + Application.ExecutablePath.Replace("/", "\\") + "\" " + Soft_ConstInfo.Soft_Pram);

        }
    }
}
