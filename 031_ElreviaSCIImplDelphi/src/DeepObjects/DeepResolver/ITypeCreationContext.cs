using System;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Delphi;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver
{
	/// <summary>
	/// Interface ITypeCreationContext manages the creation of a type. This context provides all information
	/// relative to the type text reference, scope, container, etc ...
	/// </summary>
	interface ITypeCreationContext
	{
		// Information
		SciObject Owner { get;}
		/// <summary>
		/// Scope in which the type text is resolved; together with the file it is what the resolver
		/// walks outward from.
		/// </summary>
		SciScope ContainingScope { get;}
		SciProject Project { get;}
		SciFile ContainingFile { get;}
		/// <summary>
		/// Language name of the owning project, used to tell apart targets such as msil.
		/// </summary>
		String Language { get;}
		// Formats source text enclosing type text
		// for a variable declaration we have for example "var iii : III"
		// (as the positions have been already created there are no need to return empty value when there is no source)
		string GetText();
		//  returns the owner text
		string GetOwnerText();
		// Return the positions of the element from the type create source
		SciTextPositions GetPositions(out bool getted);
	}
}
