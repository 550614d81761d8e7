using System.Configuration;

namespace FendeVel.ProDesigner.Properties
{
    /// <summary>
    /// The program's user settings: the shell window's position and size, -1 while none is stored.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("-1")]
        public double ShellLeft
        {
            get { return (double)this["ShellLeft"]; }
            set { this["ShellLeft"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("-1")]
        public double ShellTop
        {
            get { return (double)this["ShellTop"]; }
            set { this["ShellTop"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("-1")]
        public double ShellWidth
        {
            get { return (double)this["ShellWidth"]; }
            set { this["ShellWidth"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("-1")]
        public double ShellHeight
        {
            get { return (double)this["ShellHeight"]; }
            set { this["ShellHeight"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShellMaximized
        {
            get { return (bool)this["ShellMaximized"]; }
            set { this["ShellMaximized"] = value; }
        }
    }
}
