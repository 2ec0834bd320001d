/*
 * Builds the localized path label shown for an autostart entry, taking a path that depends on the
 * entry type: registry key name plus value name, the shortcut path, or the task scheduler folder
 * plus task name. Each path goes through TruncateString. That method keeps paths of up to 60
 * characters, returns the full path in tooltip mode, and otherwise shortens it around the middle
 * or by dropping inner folders. Values of any other type give an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;
using MinoDor;
using AbStartup.Models;

namespace PCFresh.ViewModel.Converter.AutorunConverter
{
    /// <summary>
    /// This converter generates wellformated strings based for location 
    /// dependent autostartentries. It truncates them if the path is too long
    /// and adds the name of the autostartsource if needed. 
    /// </summary>
    public class AutostartTypeToSpecialStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding's ConverterParameter must carry a boxed bool; true asks for the
            // untruncated tooltip text.
            bool toolTip =(bool)parameter;
            if (value is RegistryEntry registryEntry)
            {
                return AbstractApplication.Language.GetTranslation("PCFresh.Converter.Registrypath") + ": " +
                       TruncateString(registryEntry.RegistryKey.Name + "\\" + registryEntry.Name, toolTip);
            }

            if (value is AutostartFolderEntry autostartFolderEntry)
            {
                return AbstractApplication.Language.GetTranslation("PCFresh.Converter.Shortcutpath") + ": " +
                       TruncateString(autostartFolderEntry.PathToShortcut, toolTip);
            }

            if (value is TaskSchedulerEntry taskSchedulerEntry)
            {
                return AbstractApplication.Language.GetTranslation("PCFresh.Converter.Taskschedulerpath") + ": " +
                       TruncateString(taskSchedulerEntry.TaskSchedulerFolderPath + "\\" + taskSchedulerEntry.Name, toolTip);
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private string TruncateString(string path, bool isToolTip)
        {
            var outputStr = new StringBuilder();
            bool truncated = false;
            string inputStr = path;
            // Positive when the path is longer than 60 characters, and then it is the number of
            // characters to remove; for example, a 75-character path gives 15.
            int reductionAmount = inputStr.Length - 60;

            // Tooltips show the whole path, so long paths skip truncation here; short tooltip
            // paths get the same result below because reductionAmount is not positive.
            if (isToolTip && path.Length>60)
            {
                return path;
            }
            if (reductionAmount > 0)
            {
                var pathfragments = inputStr.Split('\\');
                // With fewer than two backslashes there are no inner folders to drop, so
                // characters are cut out of the middle and '...' marks the gap.
                if (pathfragments.Length < 3)
                {
                   
                    int middle = inputStr.Length / 2;
                    var truncatedPath = inputStr.Remove(middle - reductionAmount / 2, reductionAmount);
                    outputStr.Append(truncatedPath.Substring(0, truncatedPath.Length / 2))
                        .Append("...")
                        .Append(truncatedPath.Substring(truncatedPath.Length / 2));
                    truncated = true;
                }
                else
                {
                    // Only inner fragments get real lengths; the first and last keep length 0 so
                    // they sort lowest, and the output loop below writes them in any case.
                    int[] pathFragmentLenghts = new int[pathfragments.Length];
                    for (int i = 1; i < pathfragments.Length - 1; i++)
                    {
                        pathFragmentLenghts[i] = pathfragments[i].Length;
                    }

                    int[] pathFragmentIndices = Enumerable.Range(0, pathfragments.Length).ToArray();
                    Array.Sort(pathFragmentLenghts, pathFragmentIndices);

                    List<int> truncatedFragmentIndices = new List<int>();
                    // Walks from the longest fragment down, marking fragments until their combined
                    // length covers reductionAmount; if all inner fragments together are shorter,
                    // every one of them is marked.
                    for (int i = pathFragmentLenghts.Length - 1; i >= 0; i--)
                    {
                        reductionAmount -= pathFragmentLenghts[i];
                        truncatedFragmentIndices.Add(pathFragmentIndices[i]);
                        if (reductionAmount <= 0)
                        {
                            break;
                        }
                    }

                    outputStr.Append(pathfragments[0]).Append("\\");
                    for (int i = 1; i < pathfragments.Length - 1; i++)
                    {
                        if (!truncatedFragmentIndices.Contains(i))
                        {
                            outputStr.Append(pathfragments[i])
                                .Append("\\");
                        }
                        else
                        {
                            // Only the first marked fragment is replaced by '...\'; later marked
                            // fragments are dropped without another marker.
                            if (!truncated)
                            {
                                truncated = true;
                                outputStr.Append("...\\");
                            }
                        }
                    }

                    outputStr.Append(pathfragments[pathfragments.Length - 1]);
                }
            }
            // Paths of up to 60 characters come back unchanged.
            return truncated ? outputStr.ToString() : path;

        }
    }
}
