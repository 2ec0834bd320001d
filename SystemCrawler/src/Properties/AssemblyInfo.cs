using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("PCFresh.Tests")]
