/*
 * Binds the pattern performers to their operations. Each entry names an operation kind, the
 * metaclass or registration class it applies to (plus a property name for reference entries), and
 * the performer instance.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference;

namespace Elrevia.Together.DesignPatterns.Model.Performers
{
	public class PatternModelExtensionProvider: ModelExtensionProvider
	{
		public PatternModelExtensionProvider(string group): base(group)
		{
			addPerformer(new object[] {"CProperty", "DesignPatternLink", new PatternLinkPropertyPerformer()});
			addPerformer(new object[] {"CProperty", "Pattern", new PatternPropertyPerformer()});
			addPerformer(new object[] {"Create", "DesignPatternLink", new PatternCreateLinkPerformer()});
			addPerformer(new object[] {"Delete", "DesignPatternLink", new PatternDeleteLinkPerformer()});
			// Links registered as "Pattern Link" get their registration class from
			// OldPatternLinkRegPropertyPerformer, which always answers "DesignPatternLink".
			addPerformer(new object[] {"GetRegistrationClass", "Pattern Link", new OldPatternLinkRegPropertyPerformer()});
			// "@label" and "@supplierRole" on pattern links are delegated to the shared
			// DelegatingToEntityPropertyPerformer.Instance.
			addPerformer(new object[] {"ReferenceProperty", "@label", "DesignPatternLink",
        DelegatingToEntityPropertyPerformer.Instance});
			addPerformer(new object[] {"ReferenceProperty", "@supplierRole", "DesignPatternLink",
        DelegatingToEntityPropertyPerformer.Instance});
			// Lists "@label" and "@supplierRole" as child property references of a pattern link.
			addPerformer(new object[] {"ChildReferences", "DesignPatternLink",
        new ChildPropertyReferencesPerformer(new string[] { "@label" , "@supplierRole" })});
        }
	}
}
