/*
 * Exposes two user-scoped settings through one shared instance. CurrentConfig is a string and
 * RestartCount is an int that starts at 1. Each value is stored and read through the
 * ApplicationSettingsBase indexer under its own property name.
 */
using System.Configuration;

namespace IxbeZo.Properties
{
    /// <summary>
    /// User-scoped settings: the last saved configuration file and the restart counter.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the new instance in a synchronized wrapper, and Default always hands
        /// out that one wrapper, so every caller reads and writes the same values.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CurrentConfig
        {
            get { return (string)this["CurrentConfig"]; }
            set { this["CurrentConfig"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int RestartCount
        {
            // The cast assumes that the stored value is an int, which the typed property and its
            // default text give the settings provider.
            get { return (int)this["RestartCount"]; }
            set { this["RestartCount"] = value; }
        }
    }
}
