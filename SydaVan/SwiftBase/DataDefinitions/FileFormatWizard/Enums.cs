/*
 * Three wizard enums: input file formats, with NotDefined pinned to zero as the default; the field
 * mapping method, Manual or Automatic; and the source from which names are parsed, with NullField
 * first.
 */
namespace SydaVan.SwiftBase.DataDefinitions.FileFormatWizard
{
    public enum FileFormat
    {
        NotDefined=0,
        TabDelimited,
        CSVDelimited,
        PipeDelimited,
        FlatDelimited,
        Delimited,
        FlatFixed,
        XLS,
        DBF,
        ICL,
        Foxpro,
        SQL,
        CygnusDBF,
        CygnusDataset,
        Access,
        Text,
        Datastream,
        XML
    }

    public enum MapMethod
    {
        Manual, Automatic
    }

    public enum ParseNameFrom
    {
        NullField,
        NameField,
        TFSXFields,
        MostComplete
    }
}
