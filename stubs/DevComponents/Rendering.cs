// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
// One form only writes `using DevComponents.DotNetBar.Rendering;`; a namespace needs a type to exist.
namespace DevComponents.DotNetBar.Rendering
{
    /// <summary>Placeholder so that the namespace exists. Nothing uses it.</summary>
    public static class RenderingPlaceholder
    {
    }
}
