/*
 * Inspects a fixed list of autostart entries and produces delete recommendations in three cases:
 * entries that share the same path and parameters, run-once entries that outlived a reboot, and
 * entries whose target file or folder no longer exists. Each public finder builds new
 * recommendation objects with Ignore set to false and leaves the ignore list to the caller.
 * Duplicate groups are resolved by a type priority table: registry entries outrank scheduled
 * tasks, which outrank autostart folder entries. In each compared pair, the lower-ranked entry is
 * the one suggested for deletion.
 */
using AbCommons.Helper;
using AbCommons.Models;

using AbLog.Commons.Interfaces;

using AbStartup.Interfaces;
using AbStartup.Models;

using RecommendationProvider.Model;
using RecommendationProvider.Model.Autostarts;
using RecommendationProvider.Model.Enums;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace RecommendationProvider.Services
{
    public class AutostartRecommendationAnalyzer
    {
        private readonly AppInformation _appInfo;
        private readonly IAbLog _log;
        private readonly List<IAutostartEntry> _autostarts;
        /// <summary>
        /// The table is keyed by exact runtime type, so a subclass of these types finds no entry
        /// and gets priority 0, lower than all three.
        /// </summary>
        private readonly Dictionary<Type, int> _typePriorities;
        #region priority
        private const int PRIORITY_HIGH = 3;
        private const int PRIORITY_MIDDLE = 2;
        private const int PRIORITY_LOW = 1;
        #endregion priority

        public AutostartRecommendationAnalyzer(AppInformation appInfo, List<IAutostartEntry> autostarts, IAbLog log)
        {
            _appInfo = appInfo;
            _autostarts = autostarts;
            _log = log;

            _typePriorities = new Dictionary<Type, int>()
            {
                { typeof(RegistryEntry), PRIORITY_HIGH },
                { typeof(TaskSchedulerEntry), PRIORITY_MIDDLE },
                { typeof(AutostartFolderEntry), PRIORITY_LOW }
            };
        }

        public List<AutostartRecommendation> GetLongtimeDisabledEntryRecommendation()
        {
            return null;
        }

        public List<AutostartRecommendation> GetRegularUpdateRoutineRecommendation()
        {
            return null;
        }

        public IEnumerable<Recommendation> GetUndeletedRunOnceEntries()
        {
            List<Recommendation> recommendations = new();

            // Without the stored run-once file there is nothing to compare against, and the result
            // is empty.
            if (File.Exists(Path.Combine(ApplicationPathHelper.GetApplicationLocalAppDataPath(_appInfo), StaticStrings.RunOnceJSONFileName)))
            {
                TimeSpan uptime;
                try
                {
                    using PerformanceCounter upTimeCounter = new("System", "System Up Time");

                    // The first reading only primes the counter and can return 0, so the second
                    // reading is the one used as seconds since boot.
                    upTimeCounter.NextValue();

                    uptime = TimeSpan.FromSeconds(upTimeCounter.NextValue());
                }
                catch (Exception ex)
                {
                    // With an uptime of 0 the boot time becomes now, so every stored entry first
                    // checked before this moment qualifies.
                    uptime = TimeSpan.FromSeconds(0);
                    _ = _log?.Error(ex);
                }
                // Example: a current time of 12:00 and an uptime of 3600 seconds give a boot time
                // of 11:00.
                DateTime bootTime = new(DateTime.Now.Ticks - uptime.Ticks);

                AutostartRunOnceEntry[] runOnceEntries;
                try
                {
                    runOnceEntries = SerializationHelper.JsonDeserializeFromFile<AutostartRunOnceEntry[]>(Path.Combine(ApplicationPathHelper.GetApplicationLocalAppDataPath(_appInfo), StaticStrings.RunOnceJSONFileName));
                }
                catch (Exception ex)
                {
                    _ = _log?.Error("Error while loading configuration for autostart recommendation analyzer", ex);
                    // An unreadable file yields an empty result instead of an exception.
                    return recommendations;
                }


                if (runOnceEntries != null)
                {
                    foreach (var entry in runOnceEntries)
                    {
                        foreach (var autostartEntry in _autostarts)
                        {
                            // A match needs three things: the same name, the same registry key
                            // path (both compared ordinally and case-sensitively), and a first
                            // sighting before the last boot. For example, an entry seen at 10:30
                            // that is still present after a boot at 11:00 has survived a restart.
                            // Non-registry autostarts never match, and each matching pair adds one
                            // recommendation.
                            if (autostartEntry is RegistryEntry regEntry && entry != null && entry.RegKey != null && entry.Name.Equals(autostartEntry.Name) && entry.RegKey == regEntry.RegistryKey.Name && entry.FirstCheck < bootTime)
                            {
                                AutostartRecommendation recommendation = new(_appInfo)
                                {
                                    Name = entry.Name,
                                    Ignore = false,
                                    Suggestion = AutostartSuggestion.Delete,
                                    ActionScope = new RecommendedActionScope() { Reason = AutostartReasons.AUTOSTART_UNDELETED_TEMPORARY, ActionSuggestion = RecommendationSuggestion.Delete },
                                    Type = autostartEntry.GetType(),
                                    Category = RecommendationCategory.Autostart
                                };
                                recommendations.Add(recommendation);
                            }
                        }
                    }
                }
            }

            return recommendations;
        }

        public IEnumerable<Recommendation> GetDuplicates()
        {
            List<Recommendation> realRecommendations = new();
            List<IAutostartEntry[]> candidateEntries = new();

            foreach (IAutostartEntry autostart in _autostarts)
            {
                // The entry always matches itself, so a count above one means real duplicates.
                // Path and parameter strings compare ordinally and case-sensitively, and the lazy
                // query keeps the original order on each of its three evaluations.
                IEnumerable<IAutostartEntry> duplicates = _autostarts
                .Where(e => e.Path == autostart.Path && e.PathWithParameter == autostart.PathWithParameter);

                // Every member of one group yields the same ordered sequence, so only the first
                // member's scan adds the group. Example: registry A and task B share a path;
                // scanning A adds [A, B], and scanning B finds A already heading a group. A
                // different group whose first entry has the same name as an earlier group's first
                // entry is also skipped.
                if (duplicates.Count() > 1 && !candidateEntries.Any(e => e.First().Name == duplicates.First().Name))
                {
                    candidateEntries.Add(duplicates.ToArray());
                }
            }

            foreach (IAutostartEntry[] group in candidateEntries)
            {
                realRecommendations.AddRange(SelectCandidate(group));
            }

            return realRecommendations;
        }

        /// <summary>
        /// Expands environment variables only when the path starts with %, resolves it through a
        /// Uri so file URIs become local paths, and trims trailing separators, so C:\Tools\ becomes
        /// C:\Tools. If any step throws, as a relative path does in the Uri constructor or a null
        /// path does on StartsWith, the input is returned unchanged.
        /// </summary>
        private string NormalizePath(string path)
        {
            try
            {
                if (path.StartsWith("%"))
                {
                    path = Environment.ExpandEnvironmentVariables(path);
                }

                return Path.GetFullPath(new Uri(path).LocalPath)
                   .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
            catch (Exception)
            {
                return path;
            }
        }

        public IEnumerable<Recommendation> GetDeadReferences()
        {
            List<Recommendation> recommendations = new();

            foreach (IAutostartEntry autostart in _autostarts)
            {
                // Quotes are stripped first because a quoted path would never exist on disk as
                // written.
                string path = autostart.Path?.Trim('"');

                // Check if path is a file or a folder and if it is not existing
                if (!File.Exists(path) && !Directory.Exists(path))
                {
                    _log?.Info($"{path} Length: {path?.Length}");

                    // If it is not found maybe it is a env variable 
                    if (!File.Exists(NormalizePath(path)) && !Directory.Exists(NormalizePath(path)))
                    {
                        // Registry-located entries are cast to RegistryEntry so the recommendation
                        // can carry the key path.
                        if (autostart.Location == AbStartup.Enums.Location.REGISTRY)
                        {
                            AutostartRegistryRecommendation recommendation = new(_appInfo)
                            {
                                Category = RecommendationCategory.Autostart,
                                Ignore = false,
                                Name = autostart.Name,
                                ActionScope = new RecommendedActionScope() { Reason = AutostartReasons.AUTOSTART_DEADREFERENCE, ActionSuggestion = RecommendationSuggestion.Delete },
                                Suggestion = AutostartSuggestion.Delete,
                                DisabledSince = null,
                                Type = autostart.GetType(),
                                RegistryPath = ((RegistryEntry)autostart).RegistryKey.Name
                            };

                            recommendations.Add(recommendation);
                        }
                        else
                        {
                            AutostartRecommendation recommendation = new(_appInfo)
                            {
                                Category = RecommendationCategory.Autostart,
                                Ignore = false,
                                Name = autostart.Name,
                                ActionScope = new RecommendedActionScope() { Reason = AutostartReasons.AUTOSTART_DEADREFERENCE, ActionSuggestion = RecommendationSuggestion.Delete },
                                Suggestion = AutostartSuggestion.Delete,
                                DisabledSince = null,
                                Type = autostart.GetType()
                            };

                            recommendations.Add(recommendation);
                        }
                    }
                }
            }

            return recommendations;
        }

        /// <summary>
        /// Walks the group as adjacent pairs and picks one entry from each pair for deletion. A
        /// group of n entries therefore yields n-1 recommendations, and the same entry can be
        /// picked by two pairs. Example: registry, task, folder gives the task from the first pair
        /// (3 over 2) and the folder from the second (2 over 1).
        /// </summary>
        private IEnumerable<Recommendation> SelectCandidate(IAutostartEntry[] entries)
        {
            // Registry keys whose name contains this word (in any case, as key names compare)
            // mark an entry that has been disabled, which makes it the one to remove among equals.
            Regex pattern = new(@"\bAutorunsDisabled\b", RegexOptions.IgnoreCase);
            List<IAutostartEntry> candidates = new();

            Type[] entryTypes = new Type[entries.Length];

            for (int i = 0; i < entries.Length; i++)
            {
                entryTypes[i] = entries[i].GetType();
                // Go up until the min of 1
                if (i > 0)
                {
                    // A type missing from the table leaves the out value at 0.
                    _ = _typePriorities.TryGetValue(entryTypes[i - 1], out int previousTypePriority);
                    _ = _typePriorities.TryGetValue(entryTypes[i], out int typePriority);

                    if (previousTypePriority > typePriority) // Previous has higher priority
                    {
                        candidates.Add(entries[i]);
                    }
                    else if (previousTypePriority == typePriority && previousTypePriority == PRIORITY_HIGH && pattern.IsMatch(((RegistryEntry)entries[i]).RegistryKey.Name))
                    {
                        // Equal high priority means both entries are exactly RegistryEntry, so the
                        // cast holds. The later entry is picked only when its key name carries the
                        // disabled marker.
                        candidates.Add(entries[i]);
                    }
                    else // Maybe it is unnecessary to update. last one has the higher priority or they do both have the same return level.
                    {
                        // Set previous top candidate on higher priority. Because if they have the same priority the one beforce is the same or more valueable
                        candidates.Add(entries[i - 1]);
                    }
                }
            }

            List<Recommendation> recommendations = new();
            // Registry candidates get the registry recommendation type with their key path, and
            // all others get the plain autostart recommendation.
            foreach (IAutostartEntry candidate in candidates)
            {
                if (candidate is RegistryEntry reg)
                {
                    AutostartRegistryRecommendation recommendation = new(_appInfo)
                    {
                        Category = RecommendationCategory.Autostart,
                        Ignore = false,
                        Name = candidate.Name,
                        ActionScope = new RecommendedActionScope() { Reason = AutostartReasons.AUTOSTART_DUPLICATE, ActionSuggestion = RecommendationSuggestion.Delete },
                        Suggestion = AutostartSuggestion.Delete,
                        DisabledSince = null,
                        Type = candidate.GetType(),
                        RegistryPath = reg.RegistryKey.Name
                    };

                    recommendations.Add(recommendation);
                }
                else
                {
                    AutostartRecommendation recommendation = new(_appInfo)
                    {
                        Category = RecommendationCategory.Autostart,
                        Ignore = false,
                        Name = candidate.Name,
                        ActionScope = new RecommendedActionScope() { Reason = AutostartReasons.AUTOSTART_DUPLICATE, ActionSuggestion = RecommendationSuggestion.Delete },
                        Suggestion = AutostartSuggestion.Delete,
                        DisabledSince = null,
                        Type = candidate.GetType()
                    };

                    recommendations.Add(recommendation);
                }
            }

            return recommendations;
        }
    }
}
