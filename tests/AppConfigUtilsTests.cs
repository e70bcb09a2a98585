/*
 * Exercises AppConfigUtils on a settings file with application and user settings, a
 * connectionStrings section and an applicationSettings group. xUnit builds a new instance for each
 * test, so the constructor gives each test its own randomly named copy and Dispose deletes it, and
 * tests can change that file freely.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// Works on copies of Data/Settings.config, which selects the DPAPI stand-in from stubs/.
    /// </summary>
    public class AppConfigUtilsTests : IDisposable
    {
        private static readonly string s_strSettings = Path.Combine(AppContext.BaseDirectory, "Data", "Settings.config");
        /// <summary>
        /// The random name keeps the copies of separate tests apart; File.Copy below does not
        /// overwrite, so a clash would throw.
        /// </summary>
        private readonly string m_strPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".config");

        public AppConfigUtilsTests()
        {
            File.Copy(s_strSettings, m_strPath);
        }

        public void Dispose()
        {
            File.Delete(m_strPath);
        }

        [Fact]
        public void GetCfgValReadsApplicationOrUserSettings()
        {
            string value;

            // The last argument picks the section: true reads the application settings and false
            // the user settings, and the file holds a different ServerName in each.
            Assert.True(AppConfigUtils.GetCfgVal(m_strPath, "ServerName", out value, true));
            Assert.Equal("appserver", value);
            Assert.True(AppConfigUtils.GetCfgVal(m_strPath, "ServerName", out value, false));
            Assert.Equal("userserver", value);
            // A missing key gives false with an empty out value, and a missing file on the next
            // line gives false as well.
            Assert.False(AppConfigUtils.GetCfgVal(m_strPath, "Missing", out value, true));
            Assert.Equal("", value);
            Assert.False(AppConfigUtils.GetCfgVal(m_strPath + ".missing", "ServerName", out value, true));
        }

        [Fact]
        public void SetCollectionInfoChangesTheSettingAndShowListsIt()
        {
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = m_strPath }, ConfigurationUserLevel.None);
            ConfigurationSectionGroupCollection groups = config.RootSectionGroup.SectionGroups;

            // The set call is given the group name with a capital letter and the read below a
            // lower-case one; the test expects both to reach the same group.
            AppConfigUtils.SetCollectionInfo(groups, "ApplicationSettings", "ServerName", "newserver");
            Assert.Equal("newserver", AppConfigUtils.GetCollectionInfo(groups, "applicationSettings", "ServerName"));

            var output = new StringWriter();
            var listener = new TextWriterTraceListener(output);
            // The listener is removed right after the call so that later trace output does not
            // land in this writer, and it is flushed before the text is read.
            Trace.Listeners.Add(listener);
            AppConfigUtils.ShowSectionGroupCollectionInfo(groups);
            Trace.Listeners.Remove(listener);
            listener.Flush();
            Assert.Contains("Group applicationSettings", output.ToString());
            Assert.Contains("ServerName: newserver", output.ToString());
            Assert.Contains("ServerName: userserver", output.ToString());
        }

        [Fact]
        public void SetFirstStartSavesIntoTheEntryAssemblysConfig()
        {
            // SetFirstStart takes no path, so the settings copy is placed where the entry
            // assembly's config file sits, overwriting any earlier one.
            string path = Assembly.GetEntryAssembly().Location + ".config";
            File.Copy(s_strSettings, path, true);
            string value;

            Assert.True(AppConfigUtils.SetFirstStart(false));
            Assert.True(AppConfigUtils.GetCfgVal(path, "FirstStart", out value, true));
            // The bool is stored as its text form, "False".
            Assert.Equal("False", value);
        }

        [Fact]
        public void ProtectAndUnprotectASection()
        {
            AppConfigUtils.ProtectConfig(m_strPath, "connectionStrings");
            string text = File.ReadAllText(m_strPath);
            Assert.DoesNotContain("dbhost", text);
            Assert.Contains("configProtectionProvider=\"DataProtectionConfigurationProvider\"", text);

            AppConfigUtils.UnprotectConfig(m_strPath, "connectionStrings");
            Assert.Contains("Server=dbhost;Database=Orders", File.ReadAllText(m_strPath));
        }

        [Fact]
        public void ProtectASectionGroupKeepsItsSettingsReadable()
        {
            string value;

            // After the group is encrypted, GetCfgVal still returns the plain value, so reading
            // decrypts protected settings without any extra step.
            AppConfigUtils.ProtectConfig(m_strPath, "applicationSettings");
            Assert.DoesNotContain("appserver", File.ReadAllText(m_strPath));
            Assert.True(AppConfigUtils.GetCfgVal(m_strPath, "ServerName", out value, true));
            Assert.Equal("appserver", value);
        }
    }
}
