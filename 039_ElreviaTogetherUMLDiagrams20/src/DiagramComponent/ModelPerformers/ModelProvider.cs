/*
 * Registers model performers at construction, keyed by operation, property name and registration
 * class, for delegation connectors, realization links and components. Link properties such as
 * @label and @kind are forwarded to the underlying entity, and each ChildReferences entry names
 * the properties its link exposes. Connector creation and registration-class lookup work as a
 * pair: the create performer stamps @kind on the new design element, and
 * ConnectorRegPropertyPerformer later reads it back to pick the class.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.ModelPerformers
{
	using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
	using Elrevia.Together.OpenAPI3.ModuleManager;
	using Elrevia.Together.ModelBasics.DesignPerformers;
	using Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference;
	using Elrevia.Together.OpenAPI3.Resources;
	using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

	/// <summary>
	/// This class provides the performers processing model for diagram component 2.0.
	/// It is called by the first model access only once.
	/// </summary>
	internal class ModelProvider : ModelExtensionProvider
	{
		public ModelProvider(string group): base(group)
		{
			RegisterPerformers();
		}

		/// <summary>
		/// Add model performers
		/// </summary>
		private void RegisterPerformers()
        {
            // Delegation Connector
            this.addPerformer("ReferenceProperty", "@label", "rc:delegationConnector20", DelegatingToEntityPropertyPerformer.Instance);
            this.addPerformer("ReferenceProperty", "@stereotype", "rc:delegationConnector20", new EntityStereotypePropertyPerformer());
            this.addPerformer("ReferenceProperty", "@kind", "rc:delegationConnector20", DelegatingToEntityPropertyPerformer.Instance);
            // The three names listed here are the ones given ReferenceProperty registrations for
            // this class just above.
            this.addPerformer("ChildReferences", "rc:delegationConnector20",
                              new ChildPropertyReferencesPerformer(new[]
                                      {
                                          "@label",
                                          "@stereotype",
                                          "@kind"
                                      }));

            // Realization
			this.addPerformer("ReferenceProperty", "@label", "Realization20", DelegatingToEntityPropertyPerformer.Instance);
			this.addPerformer("ReferenceProperty", "@stereotype", "Realization20", new EntityStereotypePropertyPerformer());
			this.addPerformer("ReferenceProperty", "@clientRole", "Realization20", DelegatingToEntityPropertyPerformer.Instance);
			this.addPerformer("ReferenceProperty", "@supplierRole", "Realization20", DelegatingToEntityPropertyPerformer.Instance);

            // Fetched once and handed to the performer, so it looks up the RealizationLinkViewmap
            // key through the resource provider returned for this calling code.
            IResProvider caller = ResourcesAccess.ResManager.CallerResourceProvider();
            this.addPerformer("ReferenceProperty", "realization", "Realization20", new AngleBracketConstantStringPropertyPerformer("RealizationLinkViewmap", caller));

			this.addPerformer("ChildReferences", "Realization20",
							  new ChildPropertyReferencesPerformer(new[]
								  {
									  "@label",
									  "@stereotype",
									  "@clientRole",
									  "@supplierRole",
									  "realization"
								  }));

			// A single instance serves the $name registrations of both Component20 and the
			// delegation connector.
			NotEmptyElementNamePropertyPerformer nameP = new NotEmptyElementNamePropertyPerformer();
			this.addPerformer("CProperty", "$name", "Component20", nameP);
			this.addPerformer("CProperty", "$name", "rc:delegationConnector20", nameP);

            // Unlike the entries around it, this one is registered with no registration class;
            // CreateComponentAction sets this property to the string form of true whenever it
            // creates a component.
            this.addPerformer("CProperty", "@isIndirectlyInstantiated", new BooleanPropertyPerformer("@isIndirectlyInstantiated"));
            this.addPerformer("CProperty", "$explanation", "Component20",  new AdvancedPropertyPerformer("$explanation", "@explanation"));

            // Passing "delegation" makes every delegation connector created here carry @kind
            // "delegation", which ConnectorRegPropertyPerformer maps back to
            // rc:delegationConnector20.
            this.addPerformer("Create", "rc:delegationConnector20", new CreateConnectorPerformer("delegation"));
            this.addPerformer("GetRegistrationClass", "Connector20", new ConnectorRegPropertyPerformer());
        }
	}
}
