using System.Collections;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.core.metric
{
	/* 
	 * To be used (decorator) when measuring 'hard-to-measure' metrics
	 * This reference cache is using the aptModel as Facade
	 */
	public interface IReferenceCache
	{
		/**
		 * COUPLING STUFF
		 */
		IEnumerator getExportCouplings(AptClass cls);
		/// <summary>
		/// The num methods give the count of the matching enumerators.
		/// </summary>
		int numExportCouplings(AptClass cls);
		IEnumerator getImportCouplings(AptClass cls);
		int numImportCouplings(AptClass cls);

		/**
		* COMMON STUFF
		*/
		//exported (other declaration refer to decl)
		Hashset getFieldReferences(AptDeclaration decl);
		/// <summary>
		/// Each set holds the declarations that refer to decl in that way.
		/// </summary>
		Hashset getSimpleReferences(AptDeclaration decl);
		Hashset getMethodReferences(AptDeclaration decl);
		Hashset getPropertyReferences(AptDeclaration decl);
		Hashset getDefaultConstructorReferences(AptDeclaration decl);

		//REQUEST ALL
		//all decls that decl is using, internally
		Hashset getUsedMembers(AptDeclaration decl);
		/// <summary>
		/// Self references of decl, given by scope and by declaring method.
		/// </summary>
		IEnumerator getSelfReferences(AptDeclaration decl);
		IEnumerator getSelfReferencesScope(AptDeclaration decl);
		IEnumerator getSelfReferencesDeclaringMethod(AptDeclaration decl);
	}
}
