/*
 * Reads and writes values in .NET configuration files by walking section groups down to
 * ClientSettingsSection entries and matching setting names, and switches protection on or off for
 * named sections. SetFirstStart opens the running executable's .config, changes FirstStart in
 * memory through SetCollectionInfo, drops a fixed list of groups with RemoveUnusedGroups, saves,
 * then refreshes the cached sections. GetCfgVal opens any file and reads one value through
 * GetCollectionInfo from either applicationSettings or userSettings. ProtectConfig and
 * UnprotectConfig both go through one private method that saves the file only when a section
 * actually changed state.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace Utils
{
    /// <summary>
    /// All members are static, so callers use the class without an instance.
    /// </summary>
    public abstract class AppConfigUtils
    {
        #region collection functions using sections

        // iterate all sections of applicationSettings
        // show only clientSettings
        public static void ShowSectionGroupCollectionInfo(ConfigurationSectionGroupCollection sectionGroups)
        {
            // Iterate through the section groups.
            foreach (ConfigurationSectionGroup sectionGroup in sectionGroups)
            {
                // Groups that the opened file does not declare itself are skipped, so inherited
                // groups are not listed.
                if (!sectionGroup.IsDeclared)
                {
                    continue;
                }

                Trace.TraceInformation("Group {0}", sectionGroup.Name);

                foreach (ConfigurationSection section in sectionGroup.Sections)
                {
                    var clientSettingsSection = section as ClientSettingsSection;
                    // Every section is traced, including ones that are not client settings, before
                    // the type check below filters them out.
                    Trace.TraceInformation("\tSection: {0}", section);

                    if (clientSettingsSection == null)
                    {
                        continue;
                    }

                    foreach (SettingElement setting in clientSettingsSection.Settings)
                    {
                        SettingValueElement settingValueElement = setting.Value;

                        // Only the inner text of the value XML is printed, so any markup inside a
                        // value shows up as plain text.
                        Trace.TraceInformation("\t\t{0}: {1}", setting.Name, settingValueElement.ValueXml.InnerText);
                    }
                }
            }
        }

        /// <summary>
        /// Changes only the in-memory configuration, and the caller must save it. Group names match
        /// case-insensitively and setting names case-sensitively. A null objValue throws on
        /// ToString once a setting matches.
        /// </summary>
        public static void SetCollectionInfo(ConfigurationSectionGroupCollection sectionGroups, string strGroupName,
            string strElementName, object objValue)
        {
            // Iterate through the section groups.
            foreach (ConfigurationSectionGroup sectionGroup in sectionGroups)
            {
                if (!sectionGroup.IsDeclared)
                {
                    continue;
                }

                // Lower-casing both sides lets "ApplicationSettings" match a group named
                // "applicationSettings".
                if (!strGroupName.ToLower().Equals(sectionGroup.Name.ToLower()))
                {
                    continue;
                }

                foreach (ConfigurationSection section in sectionGroup.Sections)
                {
                    var clientSettingsSection = section as ClientSettingsSection;

                    if (clientSettingsSection == null)
                    {
                        continue;
                    }

                    foreach (SettingElement setting in clientSettingsSection.Settings)
                    {
                        SettingValueElement settingValueElement = setting.Value;

                        // Unlike the group name, the setting name must match exactly, including
                        // case.
                        if (setting.Name.Equals(strElementName))
                        {
                            // The value is stored as its string form, e.g. a boxed bool true
                            // becomes "True".
                            settingValueElement.ValueXml.InnerText = objValue.ToString();
                            // The break leaves only this settings loop, so a setting with the same
                            // name in another client section of the same group is updated too.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the listed groups from the in-memory root group collection before a save. Any
        /// exception is swallowed.
        /// </summary>
        public static void RemoveUnusedGroups(Configuration config)
        {
            // One try wraps every removal, so the first call that throws silently skips all the
            // removals after it.
            try
            {
                config.RootSectionGroup.SectionGroups.Remove("system.web");
                config.RootSectionGroup.SectionGroups.Remove("appSettings");
                config.RootSectionGroup.SectionGroups.Remove("connectionStrings");
                config.RootSectionGroup.SectionGroups.Remove("system.diagnostics");
                config.RootSectionGroup.SectionGroups.Remove("system.windows.forms");
                config.RootSectionGroup.SectionGroups.Remove("system.net");
                config.RootSectionGroup.SectionGroups.Remove("system.runtime.serialization");
                config.RootSectionGroup.SectionGroups.Remove("system.serviceModel");
                config.RootSectionGroup.SectionGroups.Remove("system.runtime.serialization");
                config.RootSectionGroup.SectionGroups.Remove("system.serviceModel.activation");
                config.RootSectionGroup.SectionGroups.Remove("system.transactions");
                config.RootSectionGroup.SectionGroups.Remove("system.xml.serialization");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true only when the write, save and refresh all finish. Any exception, including
        /// a missing entry assembly, yields false.
        /// </summary>
        public static bool SetFirstStart(bool bFirstStart)
        {
            try
            {
                // The config path is derived from the entry assembly's own location, so the file
                // written belongs to the running executable.
                var fileName = Assembly.GetEntryAssembly().Location;

                // Open App.Config of executable
                var configFileMap = new ExeConfigurationFileMap();
                // For an assembly at "app.exe" the file opened is "app.exe.config".
                configFileMap.ExeConfigFilename = fileName + ".config";
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap,
                    ConfigurationUserLevel.None);
                // Turning this off makes the saved root element carry no xmlns attribute.
                config.NamespaceDeclared = false;

                // The bool is passed as an object, so the file receives "True" or "False".
                SetCollectionInfo(config.RootSectionGroup.SectionGroups, "applicationSettings", "FirstStart",
                    bFirstStart);

                // Groups are removed after the value is set and before Save.
                RemoveUnusedGroups(config);

                // The second argument forces the write even when nothing is flagged as modified.
                config.Save(ConfigurationSaveMode.Modified, true);
                // Drops the cached sections so the next read in this process loads the saved file.
                var appSettingsGroup = config.GetSectionGroup("applicationSettings");
                // The group may be missing from the file, in which case nothing is refreshed.
                if (appSettingsGroup != null)
                    foreach (ConfigurationSection section in appSettingsGroup.Sections)
                        ConfigurationManager.RefreshSection(section.SectionInformation.SectionName);
                return true;
            }
            catch (Exception exp)
            {
            }

            // Reached only through the catch above.
            return false;
        }

        /// <summary>
        /// Uses the same group and setting matching as SetCollectionInfo. Returns the first match's
        /// inner text as a string, or null when no declared group, client section or setting
        /// matches.
        /// </summary>
        public static object GetCollectionInfo(ConfigurationSectionGroupCollection sectionGroups, string strGroupName,
            string strElementName)
        {
            // Iterate through the section groups.
            foreach (ConfigurationSectionGroup sectionGroup in sectionGroups)
            {
                if (!sectionGroup.IsDeclared)
                {
                    continue;
                }

                if (!strGroupName.ToLower().Equals(sectionGroup.Name.ToLower()))
                {
                    continue;
                }

                foreach (ConfigurationSection section in sectionGroup.Sections)
                {
                    var clientSettingsSection = section as ClientSettingsSection;

                    if (clientSettingsSection == null)
                    {
                        continue;
                    }

                    foreach (SettingElement setting in clientSettingsSection.Settings)
                    {
                        SettingValueElement settingValueElement = setting.Value;

                        if (setting.Name.Equals(strElementName))
                        {
                            // The first match wins, so a duplicate name in a later section is
                            // never read.
                            return settingValueElement.ValueXml.InnerText;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false with strVal set to "" when the file is missing or the setting is not
        /// found. Exceptions from opening the file reach the caller.
        /// </summary>
        public static bool GetCfgVal(string strConfigPath, string strAttName, out string strVal, bool bApp)
        {
            strVal = "";
            // Checking first avoids opening a mapped configuration for a file that does not exist.
            if (!File.Exists(strConfigPath))
            {
                return false;
            }

            var configFileMap = new ExeConfigurationFileMap();
            configFileMap.ExeConfigFilename = strConfigPath;
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap,
                ConfigurationUserLevel.None);

            var strSettingName = "applicationSettings";
            // With bApp false the lookup goes to "userSettings" instead of "applicationSettings".
            if (!bApp) strSettingName = "userSettings";
            var objRes = GetCollectionInfo(config.RootSectionGroup.SectionGroups, strSettingName, strAttName);
            if (objRes == null)
            {
                return false;
            }

            strVal = objRes.ToString();
            return true;
        }

        #endregion

        #region encrypt, decrypt

        /// <summary>
        /// Encrypts the named section or group in the file at strPath.
        /// </summary>
        public static void ProtectConfig(string strPath, string strSection)
        {
            ToggleConnectionStringProtection(strPath, strSection, true);
        }

        /// <summary>
        /// Decrypts the named section or group in the file at strPath.
        /// </summary>
        public static void UnprotectConfig(string strPath, string strSection)
        {
            ToggleConnectionStringProtection(strPath, strSection, false);
        }

        /// <summary>
        /// strSection may name a section, a group, or both, and each lookup that throws counts as
        /// not found. The file is saved only when some section changed state. Other exceptions,
        /// from opening, protecting or saving, reach the caller.
        /// </summary>
        private static void ToggleConnectionStringProtection(string pathName, string strSection, bool protect)
        {
            // Specify the provider to use for encryption.
            var strProvider = "DataProtectionConfigurationProvider";

            var fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = pathName;

            Configuration config = null;
            ConfigurationSection section = null;
            ConfigurationSectionGroup section_group = null;
            ClientSettingsSection client_section = null;

            try
            {
                config = ConfigurationManager.OpenMappedExeConfiguration(fileMap,
                    ConfigurationUserLevel.None);

                if (config != null)
                {
                    bool bChanged = false;

                    try
                    {
                        // GetSection is tried first, and a name that matches only a group simply
                        // yields null here.
                        section = config.GetSection(strSection);
                    }
                    catch (Exception)
                    {
                        section = null;
                    }
                    if (section != null)
                    {
                        // Check whether the section is locked.
                        if (!section.ElementInformation.IsLocked && !section.SectionInformation.IsLocked)
                        {
                            if (protect)
                            {
                                if (!section.SectionInformation.IsProtected)
                                {
                                    bChanged = true;
                                    // Encrypts the section in memory with the named provider, and
                                    // the file changes only when it is saved below.
                                    section.SectionInformation.ProtectSection(strProvider);
                                }
                            }
                            else
                            {
                                if (section.SectionInformation.IsProtected)
                                {
                                    bChanged = true;
                                    // Decrypts the section in memory, and the plain text is
                                    // written on save.
                                    section.SectionInformation.UnprotectSection();
                                }
                            }
                        }

                        // Force save if the section is changed
                        if (bChanged)
                            section.SectionInformation.ForceSave = true;
                    }

                    try
                    {
                        // The same name is then tried as a group, so the change flag can already
                        // be set by the section pass above.
                        section_group = config.GetSectionGroup(strSection);
                    }
                    catch (Exception)
                    {
                        section_group = null;
                    }
                    if (section_group != null)
                    {
                        // Only ClientSettingsSection children are changed, and each follows the
                        // same lock and state checks as the single section above.
                        foreach (ConfigurationSection s in section_group.Sections)
                        {
                            // client_section holds the last section visited, null when it is not
                            // a ClientSettingsSection; a non-null one gets ForceSave below.
                            client_section = s as ClientSettingsSection;

                            if (client_section == null)
                            {
                                continue;
                            }

                            // Check whether the section is locked.
                            if (!client_section.ElementInformation.IsLocked &&
                                !client_section.SectionInformation.IsLocked)
                            {
                                if (protect)
                                {
                                    if (!client_section.SectionInformation.IsProtected)
                                    {
                                        bChanged = true;
                                        client_section.SectionInformation.ProtectSection(strProvider);
                                    }
                                }
                                else
                                {
                                    if (client_section.SectionInformation.IsProtected)
                                    {
                                        bChanged = true;
                                        client_section.SectionInformation.UnprotectSection();
                                    }
                                }
                            }
                        }

                        // Force save if any child sections are changed
                        if (bChanged && client_section != null)
                            client_section.SectionInformation.ForceSave = true;
                    }

                    // bChanged is true if either the section pass or the group pass changed
                    // anything.
                    if (bChanged)
                    {
                        // Save the configuration file.
                        config.Save();
                    }
                }
            }
            catch (Exception)
            {
                // Rethrowing with a bare throw keeps the original stack trace.
                throw;
            }
            finally
            {
            }
        }

        #endregion
    }
}
