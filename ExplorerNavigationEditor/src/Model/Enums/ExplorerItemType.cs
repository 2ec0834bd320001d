namespace ExplorerNavigationEditor.Model.Enums
{
    /// <summary>
    /// Values are implicit and ordered by declaration; Unknown is the type of an ID the map does not
    /// hold.
    /// </summary>
    public enum ExplorerItemType
    {
        Images = 0,
        Desktop,
        Videos,
        Documents,
        Music,
        DrawObjects,
        Downloads,
        OneDrive,
        DropBox,
        Libraries,
        CreativeCloud,
        Unknown
    }
}
