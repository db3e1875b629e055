// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
namespace DevComponents.Editors
{
    /// <summary>An entry of a combo box, shown by its Text.</summary>
    public class ComboItem
    {
        public string Text { get; set; } = "";

        public override string ToString()
        {
            return Text;
        }
    }
}
