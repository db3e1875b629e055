using System.Drawing;

namespace SydaVan.SwiftBase.Winforms.Images
{
    /// <summary>
    /// The images of the SwiftBase forms, each kept under its own name.
    /// </summary>
    public enum AvailableImages
    {
        MoveLeft32,
        MoveRight32,
        first32,
        last32
    }

    public static class ResourceImages
    {
        /// <summary>
        /// The image from the resources of SydaVan.SwiftBase.Winforms, under the name of the enum
        /// value.
        /// </summary>
        public static Image GetImage(AvailableImages image)
        {
            return (Image)Properties.Resources.ResourceManager.GetObject(image.ToString(), Properties.Resources.Culture);
        }
    }
}
