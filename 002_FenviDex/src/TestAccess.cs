// JNetClient is internal; the test project (assembly "Tests") drives it directly.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
