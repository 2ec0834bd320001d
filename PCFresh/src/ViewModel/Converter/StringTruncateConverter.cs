/*
 * Shortens a string, such as a backslash-separated path, to about the length given as the
 * converter parameter, whose text must parse as an int. A value with fewer than two backslashes
 * loses characters from its middle. Any other value keeps its first and last segment, and its
 * longest inner folders are replaced by a single '...'. The marker and separators are not counted
 * against the limit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace PCFresh.ViewModel.Converter
{
    internal class StringTruncateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var outputStr = new StringBuilder();
            bool truncated = false;
            string inputStr = (string) value;
            // For example, a 28-character value with parameter 20 gives a reductionAmount of 8.
            int reductionAmount = inputStr.Length - int.Parse(parameter.ToString());
            
            if (reductionAmount > 0)
            {
                var pathfragments = inputStr.Split('\\');
                if (pathfragments.Length < 3)
                {
                    int middle = inputStr.Length / 2;
                    // Removes reductionAmount characters centred on the middle: the 26 letters a
                    // to z with limit 20 lose 'klmnop' at index 10, and the two halves are joined
                    // as 'abcdefghij...qrstuvwxyz'.
                    var truncatedPath = inputStr.Remove(middle - reductionAmount / 2, reductionAmount);
                    outputStr.Append(truncatedPath.Substring(0, truncatedPath.Length / 2))
                        .Append("...")
                        .Append(truncatedPath.Substring(truncatedPath.Length / 2));
                    truncated = true;
                }
                else
                {
                    int[] pathFragmentLenghts = new int[pathfragments.Length];
                    for (int i = 1; i < pathfragments.Length - 1; i++)
                    {
                        pathFragmentLenghts[i] = pathfragments[i].Length;
                    }

                    // The fragment positions are sorted along with the lengths, so the longest
                    // fragments are the ones left out.
                    int[] pathFragmentIndices = Enumerable.Range(0, pathfragments.Length).ToArray();
                    Array.Sort(pathFragmentLenghts, pathFragmentIndices);

                    List<int> truncatedFragmentIndices = new List<int>();
                    // Trace: C:\aaaa\bbbbbbbb\cc\file.txt with limit 20 has inner lengths 4, 8 and
                    // 2; the 8-character fragment alone covers the reduction of 8, so the output
                    // is C:\aaaa\...\cc\file.txt.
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
                            // Adjacent or scattered marked fragments share one '...\' written at
                            // the position of the first of them.
                            if (!truncated)
                            {
                                truncated = true;
                                outputStr.Append("...\\");
                            }
                        }
                    }

                    // The last segment is written without a trailing separator and, like the
                    // first, is always kept.
                    outputStr.Append(pathfragments[pathfragments.Length - 1]);
                }
            }

            // Inputs no longer than the limit come back unchanged.
            return truncated ? outputStr.ToString() : (string)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
