namespace NExtensions
{
    using System;

    /// <summary>
    /// Reads a named start-up parameter of the application.
    /// </summary>
    public interface IApplicationParametersGetter
    {
        /// <summary>
        /// Gets the value named <paramref name="key"/>, or null when there is none.
        /// </summary>
        string GetParam(System.Windows.Application application, string key, StringComparer stringComparer);
    }
}
