/*
 * Gives the three signal images by name from this assembly's embedded resources; a name missing
 * there gives null.
 */
using System.Drawing;
using System.Resources;

namespace Sydano.Hardware.IOBoard.GUI.Properties
{
    /// <summary>
    /// The program's images, read from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must match the embedded resources name, or each get throws
        /// MissingManifestResourceException.
        /// </summary>
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("Sydano.Hardware.IOBoard.GUI.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap signal_invalid => (Bitmap)ResourceManager.GetObject(nameof(signal_invalid));

        internal static Bitmap signal_gray => (Bitmap)ResourceManager.GetObject(nameof(signal_gray));

        internal static Bitmap signal_green => (Bitmap)ResourceManager.GetObject(nameof(signal_green));
    }
}
