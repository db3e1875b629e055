using SydaVan.Engine.Cleanse.Params;

namespace SydaVan.SwiftCleanse
{
    /// <summary>
    /// The job and the settings a cleanse runs with, handed to the background worker as one
    /// argument.
    /// </summary>
    public class CleanseOptionsHolder
    {
        public CleanseOptionsHolder(UserOptionsCleanse options, CleanseSystemSettings settings)
        {
            Options = options;
            Settings = settings;
        }

        public UserOptionsCleanse Options { get; }

        public CleanseSystemSettings Settings { get; }
    }
}
