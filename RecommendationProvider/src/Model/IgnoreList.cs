using System.Collections.Generic;
using System.IO;
using AbCommons.Helper;
using RecommendationProvider.Model.Autostarts;

namespace RecommendationProvider.Model
{
    /// <summary>
    /// Ignored advice persisted as JSON; every change rewrites the whole file at once.
    /// </summary>
    public class IgnoreList
    {
        private readonly string _filePath;

        /// <summary>
        /// Stays null when no file exists, until the first AddItem creates the list.
        /// </summary>
        public List<IgnoreListItem> Entries { get; private set; }

        /// <summary>
        /// Initialises a new instance of the <see cref="IgnoreList"/> class.
        /// </summary>
        public IgnoreList(AbCommons.Models.AppInformation appinfo)
        {
            _filePath = Path.Combine(ApplicationPathHelper.GetApplicationLocalAppDataPath(appinfo), StaticStrings.IgnoreListFile);

            if (File.Exists(_filePath))
            {
                Entries = SerializationHelper.JsonDeserializeFromFile<List<IgnoreListItem>>(_filePath);
            }
        }

        /// <summary>
        /// Adds a new item to the list.
        /// </summary>
        /// <param name="item">The item that shall be added to the ignorelist.</param>
        public void AddItem(IgnoreListItem item)
        {
            // A list that was never loaded or added to starts empty here, so adding works without
            // a saved file.
            if (Entries == null)
            {
                Entries = new List<IgnoreListItem>();
            }

            Entries.Add(item);
            UpdateIgnoreList();
        }

        /// <summary>
        /// Removes an items from the list, if present.
        /// </summary>
        /// <param name="item">The <see cref="IgnoreListItem"/> that shall be removed.</param>
        public void RemoveItem(IgnoreListItem item)
        {
            // Throws when no file was loaded and nothing was added yet, instead of silently doing
            // nothing.
            if (Entries == null)
            {
                throw new System.InvalidOperationException("Ignorelist is empty");
            }

            List<int> removeIndexList = new List<int>();

            if (Entries.Count == 0)
            {
                return;
            }

            // Matches on Name and Category only, so every duplicate entry is removed, not just the
            // first.
            for (int i = 0; i < Entries.Count; i++)
            {
                if (Entries[i].Name == item.Name && Entries[i].Category == item.Category)
                {
                    removeIndexList.Add(i);
                }
            }

            // Removes from the highest index down so earlier removals do not shift the indexes
            // still pending.
            for (int i = removeIndexList.Count - 1; i >= 0; i--)
            {
                Entries.RemoveAt(removeIndexList[i]);
            }

            UpdateIgnoreList();
        }

        private void UpdateIgnoreList()
        {
            SerializationHelper.JsonSerializeToFile(Entries, _filePath);
        }
    }
}
