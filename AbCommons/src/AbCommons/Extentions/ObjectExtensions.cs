namespace AbCommons.Extentions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The object as <typeparamref name="T"/>, or null when it is not one.
        /// </summary>
        public static T As<T>(this object obj) where T : class => obj as T;
    }
}

namespace AbCommons.Extensions
{
    // Imported by the licence and tip screens; nothing in it is called. A namespace without a type is not compiled.
    internal static class NamespaceMarker { }
}

namespace AbCommons.Delegates
{
    // Imported by the tip screen; nothing in it is called.
    internal static class NamespaceMarker { }
}
