using System.Configuration;
using System.Reflection;

namespace Tests
{
    public static class TestSettings
    {
        // Writes an appSettings key into this process's configuration file, as the program's own
        // settings are written, and makes the next ConfigurationManager.AppSettings read it. Mono's
        // RefreshSection does nothing, so its cached configuration ("cfg" of the "configSystem") is
        // dropped too.
        public static void Set(string key, string value)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove(key);
            config.AppSettings.Settings.Add(key, value);
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
            system?.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(system, null);
        }
    }
}
