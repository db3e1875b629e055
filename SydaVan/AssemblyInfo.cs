using System.Runtime.CompilerServices;

// The tests build the web client through the internal ApiClientFactory and point the internal
// engine settings at the local service stand-in.
[assembly: InternalsVisibleTo("SydaVan.Tests")]

// The main program's datasets tab reads and writes its checkboxes through the internal
// CleanseFormBinder.
[assembly: InternalsVisibleTo("SwiftCleanse")]
