using FrameworkClasses.GUI;
using FrameworkWIN.Common;
using static FrameworkClasses.Common.FrameworkConstants;

namespace FrameworkClasses.Common
{
    /// <summary>
    /// The parts of FrameworkCommon that use the local storage (UniversalStorageV3): its start and the framework
    /// config dialog (which configures it).
    /// </summary>
    public partial class FrameworkCommon
    {
        partial void InitStorage()
        {
            UniversalStorageLocal.Init(GetDirSpecial(EnumDirSpecial.UniStoreSetup));
        }

        partial void ConfigDlg(EnumConfigEnable configEnable)
        {
            var dlg = new DlgFrameworkConfig { Owner = WinMain, Framework = this };
            dlg.ConfigEnable = configEnable;
            if (dlg.ShowDialog() != true) return;
            userSetupCommun.Save();
            userSetupInfo.Save();
            setupMonitor.Save();
            if ((configEnable & EnumConfigEnable.UserCode) != 0) DataToServer(EnumCommunWithServer.SetCodeInfo);
        }
    }
}
