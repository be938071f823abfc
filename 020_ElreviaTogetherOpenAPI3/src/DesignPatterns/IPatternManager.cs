namespace Elrevia.Together.OpenAPI3.DesignPatterns
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    using Elrevia.Together.OpenAPI3.DesignPatterns.Templet;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.ServiceProvider;
    using Elrevia.Together.OpenAPI3.Util;
    using Elrevia.Together.OpenAPI3.UndoManager;

    using Branetec.Modeling.VFS;

    using Microsoft.Win32;

    /// <summary>
    /// An interface for pattern management and browsing. 
    /// It provides facilities to manage and enumerate stored patterns.
    /// <p> The access point for this service is available from the PatternManagerAccess class.
    /// </summary>
    public interface IPatternManager
    {
        #region public interface

        /// <summary>
        /// Produces a dynamic pattern visitor that can be used to create a pattern candidate from an arbitrary collection of selected entities.
        /// The resulting visitor can be used to scan a collection of selected entities for composite actions, but before the traversal, 
        /// you should use the Add methods to add the top level participants in order of their lexical occurence.
        /// <p>
        /// This function does not provide data mining features, only users should evaluate the resulting patterns.
        /// </summary>
        /// <param name="activeFilter">a collection of foundation relations such as <code>Metadata.REL_CONTAINS</code>,
        /// <code>Metadata.REL_GOTO</code>
        /// or <code>Metadata.BD_CONTAINMENT</code>; if this argument is an emtpy collection then only shallow pattern will be matched</param>
		/// <param name="primitivePlugin">used to determine the diagram/symbol if a diagram is missing</param>
        /// <returns>the initialized pattern</returns>        
        Pattern CreatePattern( ICollection activeFilter, IPlugin primitivePlugin );

        /// <summary>
        /// Allows to save pattern using semi-automatic twin detection. 
        /// </summary>
        /// <param name="pattern">the pattern to be saved</param>
        /// <param name="twinGroup">the twin group this pattern to be assigned with; may be <code>null</code></param>
        /// <param name="location">if an explicit location is given, the pattern size and the diagram size will be ignored</param>
        /// <param name="library">an optional library</param>
        /// <param name="category">where to save the pattern in the library</param>
        /// <param name="superPlugin">the super set plugin this pattern belongs to, may be <code>null</code></param>
        /// <returns>the persistent id or <code>null</code> if cancelled</returns>
        String EditPattern( Pattern pattern, VFile twinGroup, Point location, Package library, LibraryCategory category, IPlugin superPlugin );

        /// <summary>
        /// Stores a pattern instance in the library. The pattern will be stored in the root of the designers pattern library for the given language.
        /// </summary>
        /// <param name="pattern">the pattern to be stored</param>
        /// <returns>the fully qualified filename of the stored pattern</returns>
        /// <exception cref="ArgumentException">if pattern contains a dependency to a missing plugin.</exception>
        String StorePattern( Pattern pattern );    

        #endregion
    }
}
