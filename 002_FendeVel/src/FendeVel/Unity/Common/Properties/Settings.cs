using System.Collections.Specialized;
using System.Configuration;

namespace FendeVel.Unity.Common.Properties
{
    /// <summary>
    /// The Common module's user settings.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Whether DataLifeCycle is launched when the shell has bootstrapped.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsEnableDataLifecycle
        {
            get { return (bool)this["IsEnableDataLifecycle"]; }
            set { this["IsEnableDataLifecycle"] = value; }
        }

        /// <summary>
        /// The repository folders to load.
        /// </summary>
        [UserScopedSetting]
        public StringCollection Repositories
        {
            get { return (StringCollection)this["Repositories"]; }
            set { this["Repositories"] = value; }
        }

        /// <summary>
        /// The paths of the recently opened entities, newest first.
        /// </summary>
        [UserScopedSetting]
        public StringCollection RecentItems
        {
            get { return (StringCollection)this["RecentItems"]; }
            set { this["RecentItems"] = value; }
        }
    }
}
