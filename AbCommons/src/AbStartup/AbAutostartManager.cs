namespace AbAutostartManager
{
    /// <summary>
    /// Placeholder: the program imports this namespace of the autostart library but uses nothing from it.
    /// </summary>
    public static class AbAutostartManagerPlaceholder
    {
    }
}
