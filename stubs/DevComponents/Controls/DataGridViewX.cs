// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>A data grid view; the forms use only what DataGridView has.</summary>
    public class DataGridViewX : DataGridView
    {
    }
}
