using System.Collections.Specialized;
using System.Configuration;

namespace MergeXL.Properties
{
    /// <summary>
    /// Settings, as Visual Studio writes them; Save() keeps the user settings for the next run.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Extension given to new workbooks, without the dot.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("xls")]
        public string DefaultWorkbookExtension
        {
            get { return (string)this["DefaultWorkbookExtension"]; }
        }

        /// <summary>
        /// Application files opened lately, the latest first; null until one is added.
        /// </summary>
        [UserScopedSetting]
        public StringCollection RecentFiles
        {
            get { return (StringCollection)this["RecentFiles"]; }
            set { this["RecentFiles"] = value; }
        }
    }
}
