using System;

namespace Elrevia.SCI
{
    /// <summary>
    /// A SciVBNetHelper Object.
    /// </summary>
    public interface SciVBNetHelper : SciLanguageHelper
    {
        /// <summary>
        /// Returns the events handled by the given method.
        /// </summary>
        SciEventList GetEventList(SciMethod method);

        /// <summary>
        /// Returns the imports that apply to every file of the project without being written in it.
        /// </summary>
        string[] GetPredefinedImports(SciProject project);

        /// <summary>
        /// Returns the root namespace applied to the project's declarations.
        /// </summary>
        string GetDefaultNamespace(SciProject project);

        // is element declared without type clause ex: dim i, j, k as integer
        bool isDeclaredWithoutType(SciElement element);

        /// <summary>
        /// Check if the type is VB.NET <c>Object</c>.
        /// See <see cref="https://msdn.microsoft.com/en-us/library/726aw8wk.aspx"/>
        /// Note that VB.NET's version of the Type Character <c>@</c> is still not implemented, it's not currently in QUAVABEX 12.x
        /// </summary>
        /// <param name="t"></param>
        /// <returns>true if the type is valid VB.NET <c>Object</c> type</returns>
        bool IsTypeNotSpecified(SciType t);
    };

}
