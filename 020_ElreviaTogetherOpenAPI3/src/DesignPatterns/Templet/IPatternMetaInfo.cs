using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.DesignPatterns.Templet
{
	/// <summary>
	/// Holds information about metaclasses and their properties, that may be
	/// used in .dpatt files.
	/// </summary>
	///<exclude/>
	public interface IPatternMetaInfo : ICollection<IPatternMetaMetaclass>
	{
		/// <summary>
		/// Indexer looking a metaclass up by its name as written in .dpatt files, e.g. "Class".
		/// </summary>
		IPatternMetaMetaclass this[string metaclass]{ get; }
	}
}
