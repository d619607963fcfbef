using System.Drawing;

namespace ZaltaDor.Properties
{
    /// <summary>
    /// Images embedded in the ZaltaDor assembly.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The header logo of the tensile and compression reports; the embedded file is a blank
        /// white placeholder.
        /// </summary>
        internal static Bitmap logo_ixrora
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("ZaltaDor.Properties.logo_ixrora.png")); }
        }
    }
}
