/*
 * Registers the Use Case diagram's property definitions with the base provider for the given
 * group. The constructor runs a fixed sequence: it first creates property factories and the two
 * stereotype editors, then hands the base one list of property keys per element kind (use case,
 * actor, system boundary, extend and include links, extension point, and the diagram itself). Each
 * factory maps a property key such as "$property.usecase.rank" to a model attribute, a category
 * and resource keys for its display text, and may also name an editor. The per-element lists then
 * pick keys by name, and keys starting with "$property.common." are listed without being created
 * by any factory in this class.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.InternalAPI.Inspector;
using Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes;



namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Properties {
	public class UseCaseDiagramPropertyProvider : PropertyExtensionProvider {
			
		/// <summary>
		/// The group string goes straight to the base, and all registration happens in this
		/// constructor, so adding an element kind means adding a step to this sequence.
		/// </summary>
		public UseCaseDiagramPropertyProvider( string group ) : base(group) {

			// Factories and editors are registered first; the lists that follow refer to factory
			// keys by name.
			AddPropertyFactories();
			AddEditors();
			AddUseCaseProperties();
			AddActorProperties();
			AddSystemBoundaryProperties();
			AddExtendLinkProperties();
			AddIncludeLinkProperties();
			AddExtensionPointProperties();
			AddUseCaseDiagramProperties();

		}

		private void AddPropertyFactories() {
			// One resource provider is taken once and shared by every factory below; the
			// display-name and description arguments are keys into it rather than literal text.
			IResProvider res = ResourcesAccess.ResManager.CallerResourceProvider();

			// Each factory ties its property key to an attribute name on the model element.
			// Attributes appear with both "$" and "@" prefixes, and the same prefixed name is what
			// the shapes read back; for example, the extend link's satellite reads "$condition".
			AddPropertyFactory( new PropertyFactory("$property.usecase.alternateflow", "$alternate_flow",      "$editor.textarea",     "$property.category.general", "Property.Usecase.AlternateFlow.DisplayName",  "Property.Usecase.AlternateFlow.Description",                                                                                                                                                                                                                                       	res) );
			AddPropertyFactory( new PropertyFactory("$property.usecase.normalflow",    "$normal_flow",         "$editor.textarea",		"$property.category.general", "Property.Usecase.NormalFlow.DisplayName",      "Property.Usecase.NormalFlow.Description",                                                                                                                                                                                                                                         	res) );
			AddPropertyFactory( new PropertyFactory("$property.usecase.precondition",  "@preconditions",      "$editor.textarea",		"$property.category.general", "Property.Usecase.Precondition.DisplayName",    "Property.Usecase.Precondition.Description",                                                                                                                                                                                                                                       	res) );
			AddPropertyFactory( new PropertyFactory("$property.usecase.postcondition", "@postconditions",    "$editor.textarea",		"$property.category.general", "Property.Usecase.Postcondition.DisplayName", "Property.Usecase.Postcondition.Description",                                                                                                                                                                                                                                       	res) );
			AddPropertyFactory( new PropertyFactory("$property.usecase.rank",          "$rank",                                                                         "$property.category.general", "Property.Usecase.Rank.DisplayName",           "Property.Usecase.Rank.Description",                                                                                                                                                                                                                                               	res) );
			AddPropertyFactory( new PropertyFactory("$property.usecase.abstract",      "$abstract",			"$editor.boolean",		"$property.category.general", "Property.Usecase.Abstract.DisplayName",       "Property.Usecase.Abstract.Description",                                                                                                                                                                                                                                           	res) );
			// Stereotypes use MultiValuePropertyFactory. The use case, actor and system boundary
			// entries all write the same "@stereotype" attribute but under separate property keys,
			// so each element kind can list its own. The actor's editor key is the same
			// "$editor.actor.stereotype" that ActorShape hands to its base constructor.
			AddPropertyFactory( new MultiValuePropertyFactory("$property.usecase.stereotype", "@stereotype",	"$editor.usecase.stereotype",	"$property.category.general", "Property.Usecase.Stereotype.DisplayName", 	  "Property.Usecase.Stereotype.Description",                                                                                                                                                                                                                                         	res) );
			AddPropertyFactory( new MultiValuePropertyFactory("$property.actor.stereotype",   "@stereotype",	"$editor.actor.stereotype",		"$property.category.general", "Property.Actor.Stereotype.DisplayName", 	  "Property.Actor.Stereotype.Description",                                                                                                                                                                                                                                           	res) );
			AddPropertyFactory( new MultiValuePropertyFactory("$property.systemboundary.stereotype", "@stereotype",		"$property.category.general", "Property.SystemBoundary.Stereotype.DisplayName", 	  "Property.SystemBoundary.Stereotype.Description",                                                                                                                                                                                                                                  res) );
			AddPropertyFactory( new PropertyFactory("$property.extendlink.condition",  "$condition",   "$property.category.general",	"Property.ExtendLink.Condition.DisplayName",  "Property.ExtendLink.Condition.Description",                                                                                                                                                                                                                                                          res) );
		}	
		
		/// <summary>
		/// Registers one instance of each stereotype editor with the base per provider.
		/// </summary>
		private void AddEditors() {
			AddPropertyEditor( new UseCaseStereotypeEditor() );
			AddPropertyEditor( new ActorStereotypeEditor() );
		}
		
		/// <summary>
		/// Use cases get every use-case-specific key created above, plus the shared name, colour,
		/// gradient, explanation, custom property, description and visibility keys.
		/// </summary>
		private void AddUseCaseProperties() {
			
			string[]	names	= new string[] {
					"$property.usecase.precondition", "$property.usecase.postcondition", "$property.usecase.rank",   
					"$property.usecase.normalflow", "$property.usecase.alternateflow","$property.usecase.abstract",
					"$property.usecase.stereotype", "$property.common.name",
					"$property.common.backgroundcolor", "$property.common.foregroundcolor", 
					"$property.common.gradient_on", "$property.common.gradient_colorone", "$property.common.gradient_colortwo", "$property.common.gradient_mode","$property.common.gradient_area",
					"$property.common.explanation", "$property.common.custom_property", "$property.common.description", "$property.common.visibility"
			};
			
			// The list is registered under the literal kind name "Use Case"; the other methods use
			// "Actor", "System Boundary", "Extends Link", "Includes Link", "Extension Point" and
			// "Use Case Diagram".
			AddPropertyInfo(names, "Use Case");
		}
		
		private void AddActorProperties() {

			// Actors take only the actor stereotype from the specific factories. They also list
			// the explanation key, which ActorShape shows in its collapsible section.
			string[]	names	= new string[] {
				"$property.actor.stereotype", "$property.common.explanation", 
				"$property.common.name",
				"$property.common.backgroundcolor", "$property.common.foregroundcolor", 
				 "$property.common.custom_property", "$property.common.description", "$property.common.visibility",
				"$property.common.gradient_on", "$property.common.gradient_colorone", "$property.common.gradient_colortwo", "$property.common.gradient_mode","$property.common.gradient_area"

			};

			AddPropertyInfo(names, "Actor");
		}
				
		private void AddSystemBoundaryProperties() {
			
			// System boundaries have no explanation key, only their own stereotype and the shared
			// appearance and text keys.
			string[]	names	= new string[] {
				"$property.systemboundary.stereotype", 
				"$property.common.name",
				"$property.common.backgroundcolor", "$property.common.foregroundcolor",
				"$property.common.gradient_on", "$property.common.gradient_colorone", "$property.common.gradient_colortwo", "$property.common.gradient_mode","$property.common.gradient_area",
				"$property.common.custom_property", "$property.common.description", "$property.common.visibility"
			};
			
			AddPropertyInfo(names, "System Boundary");
		}
		
		private void AddExtendLinkProperties() {
			
			// Extend links add the condition key, which ExtendsLinkShape's satellite displays, to
			// the common link keys for name, client, supplier and label.
			string[]	names	= new string[] {
				"$property.extendlink.condition",
				"$property.common.name",  "$property.common.client", "$property.common.supplier", 
				"$property.common.label",
				"$property.common.custom_property", "$property.common.description"
			};

			AddPropertyInfo(names, "Extends Link");
		}

		private void AddIncludeLinkProperties() {
			
			// Same link keys as the extend list, without the condition.
			string[]	names	= new string[] {
				"$property.common.name",  "$property.common.client", "$property.common.supplier", 
				"$property.common.label",
				"$property.common.custom_property", "$property.common.description"
		};

			AddPropertyInfo(names, "Includes Link");
		}

		private void AddExtensionPointProperties() {

			// Extension points use the common stereotype key rather than a dedicated stereotype
			// factory, and have no colour or gradient keys.
			string[]	names	= new string[] {
				"$property.common.name",
				"$property.common.custom_property", "$property.common.description", "$property.common.stereotype", "$property.common.visibility"
			};

			AddPropertyInfo(names, "Extension Point");			
		}

		private void AddUseCaseDiagramProperties() {
			
			// The diagram itself gets alias and diagram stereotype keys instead of element
			// appearance keys.
			string[]	names	= new string[] {
				"$property.common.alias", "$property.common.name",
				"$property.common.custom_property", "$property.common.diagram_stereotype", "$property.common.description"
				};

			AddPropertyInfo(names, "Use Case Diagram");
		}
	}
}
