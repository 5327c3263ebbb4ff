/*
 * Looks up strings in the embedded AlvoFen.Properties.Resources table on every access; only
 * ChangeLog is exposed.
 */
using System.Resources;

namespace AlvoFen.Properties
{
    /// <summary>
    /// Strings of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("AlvoFen.Properties.Resources", typeof(Resources).Assembly);

        internal static string ChangeLog => resourceManager.GetString(nameof(ChangeLog));
    }
}
