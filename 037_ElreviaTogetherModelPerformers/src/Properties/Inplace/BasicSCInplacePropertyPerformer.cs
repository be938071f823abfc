/*
 * Gives in-place property performers that work on source-code scopes a helper that maps a scope to
 * its class.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.ModelPerformers;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.ModelPerformers.Properties;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;

namespace Elrevia.Together.ModelPerformers.Properties.Inplace
{
	/// <summary>
	/// Summary description for BasicSCInplacePropertyPerformer.
	/// </summary>
	public abstract class BasicSCInplacePropertyPerformer : BasicInplacePropertyPerformer
	{
		/// <summary>
		/// Only a SciClassPart scope leads to a class, through its CorrespondingClass. Any other
		/// scope, including null, gives null.
		/// </summary>
		protected virtual SciClass getClassScope(SciScope a_scope) {
			SciClass aClass = null;
			if (a_scope is SciClassPart) {
				aClass = ((SciClassPart) a_scope).CorrespondingClass;
			}
			return aClass;
		}
	}
}
