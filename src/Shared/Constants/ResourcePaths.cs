namespace Shared.Constants
{
    /// <summary>
    /// These are Resources-relative paths, as Resources.Load expects, without the Resources folder
    /// itself.
    /// </summary>
    internal static class ResourcePaths
    {
        /// <summary>
        /// The Resources folder of the popups' prefabs
        /// </summary>
        internal const string POPUPS = "Popups";
    }
}
