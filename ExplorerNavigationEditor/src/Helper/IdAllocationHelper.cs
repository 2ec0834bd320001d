/*
 * Resolves registry CLSID strings to ExplorerItemType values and back, and supplies a display name
 * for each type. The constructor builds one dictionary that every lookup shares, and nothing
 * changes it afterwards. GetName and GetItemType look up by CLSID, while GetID scans the values in
 * reverse. Display names come from the injected language service through translation keys, except
 * for the three cloud providers, which return fixed strings.
 */
using AbLanguage.Interface;
using ExplorerNavigationEditor.Model.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExplorerNavigationEditor.Helper
{
    /// <summary>
    /// Two-way map between registry CLSID strings and item types, plus the display names for each
    /// type.
    /// </summary>
    internal class IdAllocationHelper
    {
        private readonly ILanguage _language;

        /// <summary>
        /// Keyed by CLSID text. Unknown has no key, so it comes only from a failed lookup.
        /// </summary>
        private readonly Dictionary<string, ExplorerItemType> _idAllocationDic;

        internal IdAllocationHelper(ILanguage language)
        {
            _language = language;

            // Each type but Unknown must appear exactly once, or GetID throws. Keys are matched
            // case-insensitively, like registry key names.
            _idAllocationDic = new Dictionary<string, ExplorerItemType>(StringComparer.OrdinalIgnoreCase)
            {
                {"{24ad3ad4-a569-4530-98e1-ab02f9417aa8}", ExplorerItemType.Images },
                {"{B4BFCC3A-DB2C-424C-B029-7FE99A87C641}", ExplorerItemType.Desktop },
                {"{d3162b92-9365-467a-956b-92703aca08af}", ExplorerItemType.Documents },
                {"{088e3905-0323-4b02-9826-5d99428e115f}", ExplorerItemType.Downloads },
                {"{3dfdf296-dbec-4fb4-81d1-6a3438bcf4de}", ExplorerItemType.Music },
                {"{f86fa3ab-70d2-4fc7-9c99-fcbf05467f3a}", ExplorerItemType.Videos },
                {"{0DB7E03F-FC29-4DC6-9020-FF41B59E513A}", ExplorerItemType.DrawObjects },
                {"{018D5C66-4533-4307-9B53-224DE2ED1FE6}", ExplorerItemType.OneDrive },
                {"{E31EA727-12ED-4702-820C-4B6445F28E1A}", ExplorerItemType.DropBox },
                {"{0E270DAA-1BE6-48F2-AC49-049C67CC64B2}", ExplorerItemType.CreativeCloud },
                {"{031E4825-7B94-4dc3-B131-E946B44C8DD5}", ExplorerItemType.Libraries }
            };
        }

        /// <summary>
        /// Resolves in two steps, CLSID to type and then type to name. For example, a lowercased
        /// Desktop CLSID still matches through the case-insensitive comparer and yields the
        /// translation of "ExplorerEditor.FavoriteName.Desktop". A null id makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        internal string GetName(string id)
        {
            if (!_idAllocationDic.TryGetValue(id, out ExplorerItemType value))
            {
                // An empty result makes ExplorerEntry fall back to its placeholder name.
                return string.Empty;
            }
            return GetLocalizedName(value);
        }

        /// <summary>
        /// Any unmapped CLSID maps to Unknown rather than throwing, so callers can test for it
        /// without catching exceptions.
        /// </summary>
        internal ExplorerItemType GetItemType(string id)
        {
            if (!_idAllocationDic.TryGetValue(id, out ExplorerItemType value))
            {
                return ExplorerItemType.Unknown;
            }
            return value;
        }

        /// <summary>
        /// This is a linear scan over all entries. Passing Unknown throws
        /// InvalidOperationException, because no entry holds that value.
        /// </summary>
        internal string GetID(ExplorerItemType type)
        {
            // Single throws if a type has no CLSID or more than one.
            return _idAllocationDic.Single(x => x.Value == type).Key;
        }

        private string GetLocalizedName(ExplorerItemType type)
        {
            switch (type)
            {
                case ExplorerItemType.Images:
                    return _language.GetTranslation("ExplorerEditor.FavoriteName.Images");
                case ExplorerItemType.Desktop:
                    return _language.GetTranslation("ExplorerEditor.FavoriteName.Desktop");
                case ExplorerItemType.Documents:
                    return _language.GetTranslation("ExplorerEditor.FavoriteName.Documents");
                case ExplorerItemType.Downloads:
                    return _language.GetTranslation("ExplorerEditor.FavoriteName.Downloads");
                case ExplorerItemType.Music:
                    return _language.GetTranslation("ExplorerEditor.FavoriteName.Music");
                case ExplorerItemType.Videos:
                    return _language.GetTranslation("ExplorerEditor.FavoriteName.Videos");
                case ExplorerItemType.DrawObjects:
                    return _language.GetTranslation("ExplorerEditor.FavoriteName.DrawingObjects");
                // Cloud provider names are product names and are not translated.
                case ExplorerItemType.Libraries:
                    // Libraries uses the category translation key rather than a FavoriteName key,
                    // which matches the name given to the library candidate.
                    return _language.GetTranslation("ExplorerEditor.Category.Library");
                case ExplorerItemType.CreativeCloud:
                    return "Adobe Creative Cloud";
                case ExplorerItemType.DropBox:
                    return "DropBox";
                case ExplorerItemType.OneDrive:
                    return "OneDrive";
                // Covers Unknown and any other enum value. GetName passes the empty result on to
                // its caller.
                default:
                    return string.Empty;
            }
        }
    }
}
