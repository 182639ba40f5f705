using System.Configuration;
using System.Diagnostics;

namespace com.torroria.UIHelper
{
    /// <summary>
    /// The user's settings of the windows.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Folder that the export dialogs open in.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string caminhoExport
        {
            get { return (string)this["caminhoExport"]; }
            set { this["caminhoExport"] = value; }
        }
    }

    public static class Utils
    {
        /// <summary>
        /// Opens a PDF just written in the system's viewer.
        /// </summary>
        public static void NewPDFGenerated(string path)
        {
            Process.Start(path);
        }
    }
}
