/*
 * Delegate passing listeners the new boolean value of a merge output setting.
 */
using SydaVan.SwiftBase.DataDefinitions.Output;

namespace SydaVan.SwiftBase.Winforms.Output
{
    public delegate void MergeOutputChangedEvent(bool value);
}
