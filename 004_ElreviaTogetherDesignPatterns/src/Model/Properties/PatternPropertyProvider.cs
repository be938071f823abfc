/*
 * Registers property factories for design-pattern nodes and pattern links, then binds lists of
 * property keys to the element types "Pattern" and "DesignPatternLink". The constructor runs
 * AddFactories before the two AddPropertyInfo calls, so each key those lists name from this file
 * is already defined when it is bound. Each list entry refers to a factory by its first
 * constructor argument, so the key strings must match exactly.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Inspector;

namespace Elrevia.Together.DesignPatterns.Model.Properties {
	class PatternPropertyProvider : PropertyExtensionProvider {
		public PatternPropertyProvider (string group) : base(group) {
			AddFactories ();
			AddPatternProperties ();
			AddPatternLinkProperties();
		}

		void AddFactories () {
			// The resource provider is passed only to the pattern-name factory. That factory gets
			// resource keys for its display name and description, while the other factories get
			// strings already resolved through DPResources.GetString.
			IResProvider resProvider = ResourcesAccess.ResManager.CallerResourceProvider ();
			
			AddPropertyFactory(new PropertyFactory("$pattern.name", "$name", 
			    "$property.category.general", "Property.Pattern.Name.DisplayName", "Property.Pattern.Name.Description", 
			    resProvider));

			//	add property factory for pattern participants
			AddPropertyFactory(new PropertyFactory("$pattern.participants", "PatternParticipants", 
			    "$editor.textarea", PropertyAttributes.EnabledExpression, "$property.category.general",
			    DPResources.GetString("Property.Pattern.Participants.DisplayName"), 
			    DPResources.GetString("Property.Pattern.Participants.Description"),
			    null));
			// The key "$pattern.sterotype" is referred to in AddPatternProperties with the same
			// spelling, and the two must stay identical for the binding to match.
			AddPropertyFactory(new PropertyFactory("$pattern.sterotype", "@stereotype",                                                                                             
			    "$property.category.general", DPResources.GetString("Property.Pattern.Stereotype.DisplayName"), 
			    DPResources.GetString("Property.Pattern.Stereotype.Description"),  null));

			// The link-name factory maps onto the same "$name" attribute as the pattern name but
			// under a separate key, so links and patterns get their own display text and enabled
			// expression.
			AddPropertyFactory(new PropertyFactory("$pattern.link.name", "$name",
				null, PropertyAttributes.EnabledExpression,
				"$property.category.general", 
				DPResources.GetString("Property.PatternLink.Name.DisplayName"), DPResources.GetString("Property.PatternLink.Name.Description"),
				null));

			AddPropertyFactory(new PropertyFactory("$pattern.link.supplier.role", "@supplierRole",
				null, PropertyAttributes.EnabledExpression,			       
				"$property.category.general", 
				DPResources.GetString("Property.PatternLink.SupplierRole.DisplayName"), 
				DPResources.GetString("Property.PatternLink.SupplierRole.Description"),
				null));
		}
		
		void AddPatternProperties () {
			string[] properties = {
				"$pattern.name",
				"$pattern.sterotype",
				"$pattern.participants"
			};
			AddPropertyInfo(properties, "Pattern");
		}

		/// <summary>
		/// The third key, "$property.common.label", is not registered by AddFactories and is bound
		/// to links as given.
		/// </summary>
		void AddPatternLinkProperties () {
			string[] properties = {
		       	    "$pattern.link.name",
			    "$pattern.link.supplier.role",
			    "$property.common.label"
			};			
			AddPropertyInfo(properties, "DesignPatternLink");
		}
	}
}
