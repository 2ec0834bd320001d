namespace AbCommons.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The object as <typeparamref name="T"/>, or null when it is not one.
        /// </summary>
        public static T As<T>(this object obj) where T : class => obj as T;
    }
}

namespace AbCommons.Delegates
{
    // Imported by the tip screen; nothing in it is called.
    internal static class NamespaceMarker { }
}
