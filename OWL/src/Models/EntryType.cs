/*
 * Names the registry sources that an application entry can be read from.
 */
namespace OWL.Models;

public enum EntryType
{
    CurrentUser,
    CurrentUserId,
    AllUserRoot,
    AllUserRootId,
    ApplicationFileAssociation,
    ApplicationFileAssociation32,
    PerceivedType,
    StandardApplication,
    StandardApplicationRoot
}
