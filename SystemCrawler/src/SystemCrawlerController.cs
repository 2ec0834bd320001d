/*
 * Runs every CrawlerService probe, merges the results with user-defined entries and saves both
 * sets as JSON in the application's local data folder. CrawlSystem must run before
 * WriteAndSaveToJson, because only CrawlSystem fills the in-memory list that gets saved. Two files
 * are involved: the crawled settings file and a user file. User entries override crawled ones with
 * the same name, both when crawling and when loading. The user file is created empty the first
 * time it is found missing, and the two write overloads merge new entries into it by name.
 */
using AbCommons.Helper;
using AbCommons.Models;

using AbLanguage.Interface;

using AbLog.Commons.Interfaces;

using SystemCrawler.HddCheck;
using SystemCrawler.Model;

using System;
using System.Collections.Generic;
using System.IO;

namespace SystemCrawler
{
    /// <summary>
    /// This class manages the retrival of System Informations and the update configuration file
    /// </summary>
    public class SystemCrawlerController
    {
        private const string _filename = "customer_settings.json";
        private const string _filename_user = "customer_defined_settings.json";


        private readonly CrawlerService _cService;
        private readonly IAbLog _log;

        private readonly string _settingFilePath;
        private readonly string _userSettingsFilePath;
        /// <summary>
        /// Null until CrawlSystem runs; each crawl replaces it with a new list.
        /// </summary>
        private List<DiscoveryEntry> _entries;

        /// <summary>
        /// Construct a new SystemCrawler Controller object
        /// </summary>
        /// <param name="appInfo"></param>
        /// <param name="log"></param>
        public SystemCrawlerController(AppInformation appInfo, ILanguage language, IAbLog log)
        {
            _log = log;

            // Both files live in the same directory, which is derived from appInfo.
            var systemCrawlerDir = ApplicationPathHelper.GetApplicationLocalAppDataPath(appInfo);
            _settingFilePath = Path.Combine(systemCrawlerDir, _filename);
            _userSettingsFilePath = Path.Combine(systemCrawlerDir, _filename_user);
            _cService = new CrawlerService(language, log);
        }

        /// <summary>
        /// Crawl through the System Configuration
        /// </summary>
        public void CrawlSystem()
        {
            // The probes run one after another in this order. Version-specific probes that do not
            // apply return null, and those nulls are dropped below, after the user merge.
            var entries = new List<DiscoveryEntry>
                       {
                             _cService.HasItunes(),
                             _cService.HasPrinter(),
                             _cService.HasScannerOrDigiCam(),
                             _cService.HasMultipleUsers(),
                             _cService.HasTabletPens(),
                             _cService.HasVistaSidebar(),
                             _cService.HasVMWare(),
                             _cService.UseFirefoxOrThunderbird(),
                             _cService.IsBackupActive(),
                             _cService.IsLockScreenActive(),
                             _cService.IsMediaShared(),
                             _cService.IsSSD(),
                             _cService.IsWifiActive(),
                             _cService.IsWinFirewallActive(),
                             _cService.IsWinUpdatesEnabled(),
                             _cService.ReportErrorsToMicrosoft(),
                             _cService.SyncSystemTimeViaInternet(),
                             _cService.UseWinSearchAndServiceIndex(),
                             _cService.HasDesignPerformanceHigh(),
                             _cService.HasDesignPerformanceMidHigh(),
                             _cService.HasDesignPerformanceMidLow(),
                             _cService.HasDesignPerformanceLow()
                       };

            _entries = new List<DiscoveryEntry>();
            // The merge happens before filtering, so a null user entry appended by the merge is
            // dropped here as well.
            foreach (DiscoveryEntry entry in ReplaceByUserDefinitions(entries))
            {
                if (entry != null)
                {
                    _entries.Add(entry);
                }
            }
        }

        /// <summary>
        /// Replaces the company defined values for each entry with the user defined values 
        /// </summary>
        /// <param name="tempEntries"></param>
        private List<DiscoveryEntry> ReplaceByUserDefinitions(List<DiscoveryEntry> tempEntries)
        {
            // Modifies and returns the same list passed in. Each user entry replaces every entry
            // with the same name (ordinal, case-sensitive) and is appended when none matches.
            // Example: crawled [isSSD, hasPrinters] with user [hasPrinters=false, customX] becomes
            // [isSSD, hasPrinters=false, customX]. If either list is null, the input is returned
            // untouched.
            var userDefinedEntries = LoadUserDefinedConfiguration();
            if (userDefinedEntries != null && tempEntries != null)
            {
                foreach (DiscoveryEntry userDefinedEntry in userDefinedEntries)
                {
                    var entryfound = false;
                    for (var i = 0; i < tempEntries.Count; i++)
                    {
                        if (tempEntries[i] != null && userDefinedEntry != null)
                        {
                            if (tempEntries[i].Name != null && userDefinedEntry != null)
                            {
                               
                                if (tempEntries[i].Name.Equals(userDefinedEntry.Name))
                                {
                                    tempEntries[i] = userDefinedEntry;
                                    entryfound = true;
                                }
                            }
                        }
                    }
                    if (!entryfound)
                    {
                        // A null user entry never matches, so it is appended as null.
                        tempEntries.Add(userDefinedEntry);
                    }
                }
            }
            return tempEntries;
        }

        /// <summary>
        /// Checks if the settings file is available
        /// </summary>
        /// <returns>True if the file exists</returns>
        public bool HasSettingsFile()
        {
            return File.Exists(_settingFilePath);
        }

        /// <summary>
        /// Writes and Saves the crawled configuration into a json file.
        /// </summary>
        public void WriteAndSaveToJson()
        {
            // Only AggregateException is caught, so other failures reach the caller. Before
            // CrawlSystem has run, _entries is null and is passed to the serializer as it is.
            try
            {
                SerializationHelper.JsonSerializeToFile(_entries, _settingFilePath);
            }
            catch (AggregateException e)
            {
                _log?.Error("Could not save " + _settingFilePath, e);
            }
        }

        /// <summary>
        /// Writes and Saves a List with crawled configuration into a user defined json file.
        /// </summary>
        public void WriteUserDefinedAndSaveToJson(List<DiscoveryEntry> oEntries)
        {
            List<DiscoveryEntry> userDefinedEntries = null;
            // Each new entry replaces the stored entry with the same name, or is appended when
            // there is none. LoadUserDefinedConfiguration already turns a missing or unreadable
            // file into null, so the null branch starts a fresh list from the given entries.
            try
            {
                userDefinedEntries = LoadUserDefinedConfiguration();
                if (userDefinedEntries != null)
                {
                    foreach (DiscoveryEntry entry in oEntries)
                    {
                        var index = userDefinedEntries.FindIndex(e => e.Name.Equals(entry.Name));
                        if (index < 0)
                        {
                            userDefinedEntries.Add(entry);
                        }
                        else
                        {
                            userDefinedEntries[index] = entry;
                        }
                    }
                }
                else
                {
                    userDefinedEntries = new List<DiscoveryEntry>();
                    userDefinedEntries.AddRange(oEntries);
                }
            }
            catch (ArgumentNullException ex)
            {
                userDefinedEntries = new List<DiscoveryEntry>();
                userDefinedEntries.AddRange(oEntries);
                _log?.Info("Entry does not exist, therefore it is just added.", ex);
            }
            catch (FileNotFoundException ex)
            {
                userDefinedEntries = new List<DiscoveryEntry>();
                userDefinedEntries.AddRange(oEntries);
                _log?.Info("Probably the first time creation from the questionnaire, therefore a new File is created", ex);
            }
            finally
            {
                // Runs on every path, so the user file is rewritten even when an exception not
                // caught above escapes; that exception still propagates after the write.
                SerializationHelper.JsonSerializeToFile(userDefinedEntries, _userSettingsFilePath);
            }
        }
        
        /// <summary>
        /// Writes and Saves a single crawled configuration into a user defined json file.
        /// </summary>
        public void WriteUserDefinedAndSaveToJson(DiscoveryEntry oEntry)
        {
            List<DiscoveryEntry> userDefinedEntries = null;

            try
            {
                // Uses the same load, merge-by-name and always-write sequence as the list
                // overload, for a single entry.
                userDefinedEntries = LoadUserDefinedConfiguration();

                if (userDefinedEntries != null)
                {
                    var index = userDefinedEntries.FindIndex(e => e.Name.Equals(oEntry.Name));
                    if (index < 0)
                    {
                        userDefinedEntries.Add(oEntry);
                    }
                    else
                    {
                        userDefinedEntries[index] = oEntry;
                    }
                }
                else
                {
                    userDefinedEntries = new List<DiscoveryEntry> { oEntry };
                }
            }
            catch (ArgumentNullException ex)
            {
                userDefinedEntries = new List<DiscoveryEntry> { oEntry };
                _log?.Info("Entry does not exist, therefore it is just added.", ex);
            }
            catch (FileNotFoundException ex)
            {
                userDefinedEntries = new List<DiscoveryEntry> { oEntry };
                _log?.Info("Probably the first time creation from the questionnaire, therefore a new File is created", ex);
            }
            finally
            {
                SerializationHelper.JsonSerializeToFile(userDefinedEntries, _userSettingsFilePath);
            }
        }

        /// <summary>
        /// On any read failure the settings file is overwritten with an empty list, so the result
        /// then holds only user-defined entries. If the deserializer returns null, the merge
        /// returns that null unchanged. Unlike CrawlSystem, this path does not remove null entries.
        /// </summary>
        public List<DiscoveryEntry> LoadConfiguration()
        {
            var entries = new List<DiscoveryEntry>();
            try
            {
                entries = SerializationHelper.JsonDeserializeFromFile<List<DiscoveryEntry>>(_settingFilePath);
            }
            catch (Exception e)
            {
                _log?.Error("SystemCrawler configuration cannot be loaded. Creating empty configuration", e);
                SerializationHelper.JsonSerializeToFile(entries, _settingFilePath);
            }


            return ReplaceByUserDefinitions(entries);
        }

        /// <summary>
        /// When the file is missing, this logs the error and writes an empty list so the next read
        /// finds a file, then returns null. Any other failure is logged and also returns null.
        /// Callers treat null as having no user entries.
        /// </summary>
        private List<DiscoveryEntry> LoadUserDefinedConfiguration()
        {
            try
            {
                return SerializationHelper.JsonDeserializeFromFile<List<DiscoveryEntry>>(_userSettingsFilePath);
            }
            catch (FileNotFoundException e)
            {
                _log?.Error("User defined configuration cannot be found. Creating empty configuration", e);
                SerializationHelper.JsonSerializeToFile(new List<DiscoveryEntry>(), _userSettingsFilePath);
            }
            catch (Exception exception)
            {
                _log?.Error(exception);
            }
            return null;
        }
    }
}
