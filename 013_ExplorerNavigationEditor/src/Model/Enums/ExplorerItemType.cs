namespace ExplorerNavigationEditor.Model.Enums
{
    /// <summary>
    /// Values are implicit and ordered by declaration, and the first member (Images) doubles as the
    /// default for unknown IDs.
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
        CreativeCloud
    }
}
