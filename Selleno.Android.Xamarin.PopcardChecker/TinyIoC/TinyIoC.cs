#pragma warning disable 1591

namespace TinyIoC
{
    #region Options
    /// <summary>
    /// What to do if resolution of a type fails
    /// </summary>
    /// <remarks>
    /// Used at the container level as a default and as a per resolution option
    /// </remarks>
    public enum UnregisteredResolutionActions
    {
        /// <summary>
        /// Attempt to create the unregistered type
        /// </summary>
        AttemptResolve,

        /// <summary>
        /// Fail resolution - throw an exception
        /// </summary>
        Fail,

        /// <summary>
        /// Attempt to resolve unregistered type if requested type is generic
        /// </summary>
        GenericsOnly
    }

    /// <summary>
    /// What to do if resolution of a named registration fails
    /// </summary>
    /// <remarks>
    /// Used at the container level as a default and as a per resolution option
    /// Note that attempting unnamed resolution could result in injection of unexpected
    /// types, for example base types etc. Also note that this setting isn't taken into
    /// account if the name is empty or null, i.e. an unnamed resolution.
    /// </remarks>
    public enum NamedResolutionFailureActions
    {
        /// <summary>
        /// Attempt to resolve the unregistered named type by delegating to the unnamed 
        /// resolution
        /// </summary>
        AttemptUnnamedResolution,

        /// <summary>
        /// Fail resolution - throw an exception
        /// </summary>
        Fail,
    }
    #endregion
}
#pragma warning restore 1591
