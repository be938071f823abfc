using System.Collections.Generic;

namespace Elrevia.Together.OpenAPI3.DesignPatterns.Templet
{
	///<exclude/>
	public interface IPatternMetaMetaclass : ICollection<IPatternMetaProperty>
	{
		/// <summary>
		/// The name of the metaclass, as it appears in .dpatt files. E.g. 'Class'.
		/// </summary>
		string Metaclass { get; }
		
		/// <summary>
		/// Human-readable presentation of <code>Metaclass</code>, e.g. 'Java Class'.
		/// </summary>
		string Display { get; }
		
		/// <summary>
		/// Internal name of the metaclass.
		/// </summary>
		string PersistentId { get; }

		/// <summary>
		/// Specifies whether this metaclass is a diagram type.
		/// Node-creating patterns may not be used on diagram elements.
		/// </summary>
		bool IsDiagram { get; }
		
		/// <summary>
		/// Specifies whether this metaclass is a container.
		/// </summary>
		bool IsContainer { get; }
		
		/// <summary>
		/// Specifies whether this metaclass is a link, the kind that link-creating patterns
		/// produce.
		/// </summary>
		bool IsLink { get; }
		
		/// <summary>
		/// Specifies whether elements of this metaclass can be stored as a pattern.
		/// </summary>
		bool MayBeSavedAsPattern { get; }
	}
}
