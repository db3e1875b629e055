using System.Runtime.CompilerServices;

// The tests create the main window's tabs and drive them.
[assembly: InternalsVisibleTo("SydaVan.Tests")]
