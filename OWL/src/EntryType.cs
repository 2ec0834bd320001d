/*
 * Lists the registry sources an application entry can come from, each with a fixed integer value.
 */
using Microsoft.Win32;

namespace OWL
{
    public enum EntryType
    {
        CurrentUser = 0,
        CurrentUserId = 1,
        AllUserRoot = 2,
        AllUserRootId = 3,
        ApplicationFileAssociation = 4,
        ApplicationFileAssociation32 = 5,
        PerceivedType = 6,
        StandardApplication = 7,
        StandardApplicationRoot = 8,
    } ;
}
