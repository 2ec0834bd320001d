/*
 * Holds the found entries in a list of its own, filled once from the sequence it is given.
 */
using System.Collections.Generic;
using AbStartup.Interfaces;

namespace AbStartup.Models
{
    public class AutostartResult
    {
        internal AutostartResult(IEnumerable<IAutostartEntry> items)
        {
            Items = new List<IAutostartEntry>(items);
        }

        public List<IAutostartEntry> Items { get; }
    }
}
