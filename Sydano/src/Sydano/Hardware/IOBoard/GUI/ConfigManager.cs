/*
 * Exposes the AppConfig held by SimpleConfigManager. The static constructor points it at the
 * settings file beside the executing assembly and loads it once. LoadConfig reloads the file and
 * refreshes Default, and SaveConfig writes the current object back.
 */
using Sydano.Utils;
using System.IO;
using System.Reflection;

namespace Sydano.Hardware.IOBoard.GUI
{
    public class ConfigManager
    {
        public static AppConfig Default { get; private set; }

        static ConfigManager()
        {
            SimpleConfigManager<AppConfig>.Initialize(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), AppConstants.SettingsFile), new DefaultVariablesSerializer<AppConfig>());

            SimpleConfigManager<AppConfig>.LoadFromFile();

            // Default is taken from Current after each load, so LoadConfig has to repeat this
            // assignment for Default to follow a reload.
            Default = SimpleConfigManager<AppConfig>.Current;
        }

        public static void LoadConfig()
        {
            SimpleConfigManager<AppConfig>.LoadFromFile();

            Default = SimpleConfigManager<AppConfig>.Current;
        }

        public static void SaveConfig()
        {
            SimpleConfigManager<AppConfig>.SaveToFile();
        }
    }
}
