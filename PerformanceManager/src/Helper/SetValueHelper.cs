/*
 * Picks the value a toggle should switch to. With no current value, it returns a starting value
 * typed like the first entry of Values. Otherwise, it returns the first entry of Values that
 * differs from the current value.
 */
using PerformanceManager.Models;
using System.Linq;

namespace PerformanceManager.Helper
{
    public class SetValueHelper
    {
        public static object GetToggleTargetValue(RegKeyItem item)
        {
            object returnItem = null;
            // The first entry fixes whether the result is a string or an int. Any other type
            // leaves the result null.
            if (item.CurrentValue == null)
            {
                // Keys listed in InverseLogic start from "0" or 0, the others from "1" or 1 ("Y"
                // for yes/no keys).
                if (ValueProvider.InverseLogic.Contains(item.KeyName))
                {
                    if (item.Values[0] is string)
                    {
                        returnItem = "0";
                    }
                    else if (item.Values[0] is int)
                    {
                        returnItem = 0;
                    }
                }
                else
                {
                    if (item.Values[0] is string)
                    {
                        if (item.Values.Contains("Y") || item.Values.Contains("N"))
                        {
                            returnItem = "Y";
                        }
                        else
                        {
                            returnItem = "1";
                        }
                    }
                    else if (item.Values[0] is int)
                    {
                        returnItem = 1;
                    }
                }
            }
            else
            {
                if (item.CurrentValue is string strValue)
                {
                    // Entries are compared through ToString. For example, with Values "0","1" and
                    // current "1", this returns "0". If every entry equals the current value, it
                    // returns null.
                    returnItem = item.Values.FirstOrDefault(s => !s.ToString().Equals(strValue));
                }
                else if (item.CurrentValue is int intValue)
                {
                    // The cast expects every entry to be an int.
                    returnItem = item.Values.FirstOrDefault(i => (int)i != intValue);
                }
            }
            return returnItem;
        }
    }
}
