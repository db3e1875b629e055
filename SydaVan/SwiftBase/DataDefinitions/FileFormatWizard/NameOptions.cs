/*
 * Wraps one SourceOfName setting, and Clone copies it into a new object by assignment.
 */
namespace SydaVan.SwiftBase.DataDefinitions.FileFormatWizard
{
    public class NameOptions
    {

        public ParseNameFrom SourceOfName
        { get; set; }


        public NameOptions Clone()
        {
            NameOptions n = new NameOptions();
            n.SourceOfName = this.SourceOfName;
            return n;
        }
    }
}
