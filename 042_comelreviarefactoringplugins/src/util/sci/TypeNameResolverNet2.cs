using System;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.util.sci
{
	
	/// <summary>Resolves type names into SciClass</summary>
	public class TypeNameResolverNet2
	{
		/// <summary>
		/// Any scope is accepted despite the field name; its project supplies the factory and
		/// resolution context.
		/// </summary>
		private SciScope sciClass;
		
		
		public TypeNameResolverNet2(SciScope cls)
		{
			sciClass = cls;
		}
		
		
		/// <summary>Resolves given type name relatively to a current class</summary>
		/// <param name="name">  a type name to resolve
		/// </param>
		/// <returns> SciClass that corespond to a type
		/// </returns>
		public virtual SciClass resolveName(System.String name)
		{
			SciType type = constructSciType(name);
			if (type == null)
				return null;
			
			return resolveType(type);
		}
		
		/// <summary>Constructs a new SciType instance for a given type name</summary>
		/// <param name="name">  a type name
		/// </param>
		/// <returns> new SciType instance
		/// </returns>
		private SciType constructSciType(System.String name)
		{
			SciGenericFactory factory = sciClass.Project.GetGenericFactory();
			
			try
			{
				// A name the factory cannot parse becomes null instead of an exception.
				return factory.NewType(name);
			}
			catch (SciGenericFactoryException)
			{
				return null;
			}
		}
		
		/// <summary>Resolves a given type using net2 language helper</summary>
		/// <param name="sciType">  a type to resolve
		/// </param>
		/// <returns> SciClass corresponding to a type
		/// </returns>
		private SciClass resolveType(SciType sciType)
		{
			SciElement sciElement = sciClass.Project.GetLanguageHelper().ResolveType(sciType, sciClass);
			// The cast throws if the helper resolves to an element that is not a SciClass.
			return (SciClass) sciElement;
		}
	}
}
