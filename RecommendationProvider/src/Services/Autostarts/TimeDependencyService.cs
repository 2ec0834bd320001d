/*
 * Tracks registry autostart entries under RunOnce keys and remembers when each was first seen. The
 * constructor reads all registry autostarts once. RegisterCandidates filters them and merges them
 * with the first-check times saved in TimeCheck.json under the application's local app data
 * folder. It then fills Results and writes Results back to that file. Saved entries keep their
 * original FirstCheck and new ones get the current time. Saved entries that are no longer present
 * are dropped, because only Results is written.
 */
using AbCommons.Helper;
using AbCommons.Models;
using AbLog.Commons.Interfaces;
using AbStartup;
using AbStartup.Interfaces;
using AbStartup.Models;

using RecommendationProvider.Model;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace RecommendationProvider.Services.Autostarts
{
    internal class TimeDependencyService
    {
        // Runonce search and save
        private readonly AppInformation _appInfo;
        private readonly IAbLog _log;
        private readonly List<IAutostartEntry> _autostarts;
        private readonly List<RegistryEntry> _candidates;
        public List<Model.Autostarts.AutostartRunOnceEntry> Results { get; }

        public TimeDependencyService(AppInformation appInfo, IAbLog log)
        {
            _log = log;
            _appInfo = appInfo;
            _candidates = [];
            // Read once here as a snapshot; every later RegisterCandidates call filters this same
            // list.
            _autostarts = new RegistryStartupController()
                .GetAutostartEntries(false).Items;
            Results = [];
        }
        public void RegisterCandidates()
        {
            // The word boundaries match RunOnce only as a whole word: a path ending in \RunOnce or
            // containing \RunOnce\Setup matches, RunOnceEx does not. Key names compare
            // case-insensitively.
            Regex runonceRegex = new Regex("\\bRunOnce\\b", RegexOptions.IgnoreCase);
            foreach (IAutostartEntry entry in _autostarts)
            {
                // Autostarts that are not registry entries become null through the as cast and are
                // skipped.
                RegistryEntry reg = entry as RegistryEntry;
                if (reg != null && runonceRegex.IsMatch(reg.RegistryKey.Name))
                {
                    _candidates.Add(reg);
                }
            }

            Model.Autostarts.AutostartRunOnceEntry[] jsonResult;
            try
            {
                // If we already have results: modify this object
                jsonResult = LoadExistingJSONEntries();
            }
            catch (Exception caughtEx)
            {
                // Any failure while loading is logged at info level and treated as having no saved
                // state, so every candidate then starts with the current time.
                jsonResult = null;
                _log?.Info(caughtEx);
                // We don't know this config: Just let it go again
            }

            if (jsonResult == null || !jsonResult.Any())
            {
                foreach (var entry in _candidates)
                {
                    var result = new Model.Autostarts.AutostartRunOnceEntry
                    {
                        Name = entry.Name,
                        RegKey = entry.RegistryKey.Name,
                        FirstCheck = DateTime.Now
                    };
                    Results.Add(result);
                }
            }
            else
            {
                foreach (var entry in _candidates)
                {
                    // Matches on both value name and key path. For example, a saved entry Foo
                    // under a RunOnce key keeps its earlier FirstCheck, while Foo found under a
                    // different RunOnce key counts as new and gets DateTime.Now.
                    var result = jsonResult
                        .Where(e => entry.Name == e.Name && entry.RegistryKey.Name == e.RegKey)
                        .FirstOrDefault() ?? new()
                        {
                            Name = entry.Name,
                            RegKey = entry.RegistryKey.Name,
                            FirstCheck = DateTime.Now
                        };
                    Results.Add(result);
                }
            }
            // Written on every call, even with no candidates, which then persists an empty list.
            WriteJSONEntries();
        }
        private Model.Autostarts.AutostartRunOnceEntry[] LoadExistingJSONEntries()
        {
            string jsonPath = Path.Combine(ApplicationPathHelper.GetApplicationLocalAppDataPath(_appInfo), StaticStrings.RunOnceJSONFileName);
            return SerializationHelper.JsonDeserializeFromFile<Model.Autostarts.AutostartRunOnceEntry[]>(jsonPath);
        }
        private void WriteJSONEntries()
        {
            string jsonPath = Path.Combine(ApplicationPathHelper.GetApplicationLocalAppDataPath(_appInfo), StaticStrings.RunOnceJSONFileName);
            SerializationHelper.JsonSerializeToFile(Results, jsonPath);
        }
    }
}
