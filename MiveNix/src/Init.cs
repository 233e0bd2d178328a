using System.Windows.Forms;
using quadaDex;

namespace MiveNix.Config
{
    /// <summary>
    /// 程序启动:准备数据文件夹和设置,然后显示主界面
    /// </summary>
    public static class Init
    {
        public static void Show(string[] args)
        {
            // The folders hold <app> paths until here, so nothing may read them before Show runs.
            Soft_ConstInfo.UserDataFolder = RyFiles.GetRealPath(Soft_ConstInfo.UserDataFolder);
            Soft_ConstInfo.SysDataFolder = RyFiles.GetRealPath(Soft_ConstInfo.SysDataFolder);
            RyFiles.CreateDirectory(Soft_ConstInfo.UserDataFolder);
            Obvitec_Db.CreateTable();
            Public_Config.LoadSetting();
            Application.Run(new FrmMdiMain());
        }
    }
}
