/*
 * Describes one registered pattern by its id, parent id, name, description and path, its goal,
 * type, category and language, its enabled and default flags, and the diagrams and shape types it
 * applies to. It also returns the pattern object itself.
 */
using System;
using System.ComponentModel;
using Elrevia.Together.OpenAPI3.DesignPatterns;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
	public interface IPatternRegistryItem
	{
        string UPID { get; }
        string Parent { get; }
        string Name { get; }
        string Description { get; }
        string Path { get; }
        PatternGoal Goal { get; }
        PatternType Type { get; }
        PatternCategory Category { get; }
        string Language { get; }
        /// <summary>
        /// Browsable(false) hides Registry from property grids that read component-model metadata,
        /// so this back reference is not shown as a property.
        /// </summary>
        [Browsable(false)] IPatternRegistry Registry {get;}

        bool IsSupportLanguage(string language);

        bool IsLanguageSpecific { get; }
        bool IsDefault { get; }
        bool Enabled { get; }

        int Status { get; }

        bool IsSupportedDiagram(string sMetaclass);
        bool IsSupportedShapetype(string sMetaclass);
        bool IsCreatedShapetype(string sMetaclass);

        string Diagram { get; }
        string ShapeType { get; }
        string CreatedShapeType { get; }

        Elrevia.Together.OpenAPI3.DesignPatterns.IPattern GetPattern();
    }
}
