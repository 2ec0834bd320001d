using System.Runtime.CompilerServices;

// The catalogue's classes are internal: the program and its tests reach them.
[assembly: InternalsVisibleTo("PCFresh")]
[assembly: InternalsVisibleTo("PCFresh.Tests")]
