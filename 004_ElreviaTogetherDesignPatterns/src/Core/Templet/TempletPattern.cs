/*
 * Adapts a loaded template to the IPattern interface, using one Hashtable of '$'-keyed properties
 * as the channel between caller and pattern. Prepare copies matching properties into input
 * parameters, may add a supplier parameter for link patterns, rewrites participant rules, and
 * builds the parameter grid under '$ui'. CanApply resolves the container, writes parameter values
 * back, validates them and compiles. Apply executes only a compiled context and publishes the
 * created element under '$out_element'. Errors from every stage collect in one list, also exposed
 * as '$out_errors'.
 */
using System.Collections;

namespace Elrevia.Together.DesignPatterns.Core.Templet {
	public class TempletPattern : OpenAPI3.DesignPatterns.IPattern, InternalAPI.UI.ITempletePropertyListener
	{
		/// <summary>
		/// Grid built by the latest successful Prepare; null before then.
		/// </summary>
		private UI.TempletParametersGrid lastgrid;
		
		/// <summary>
		/// Forwards the callback to the latest grid; before a successful Prepare there is no grid
		/// and the call does nothing.
		/// </summary>
		public void setGridPropertyChanged(InternalAPI.UI.GridPropertyChanged callback) {
			if (lastgrid!=null) {
				lastgrid.setGridPropertyChanged(callback);
			}
		}
		
		private Hashtable						m_htProperties = null;
		private InternalAPI.Templet.ITempletContext			m_objContext = null;
		private OpenAPI3.Model.Elements.Entity				m_objContainer = null;
		/// <summary>
		/// The constructor stores this same list instance under '$out_errors', so callers holding
		/// the property table see errors as they are added. CanApply clears it, while Prepare and
		/// Apply only append.
		/// </summary>
		private System.Collections.ArrayList m_arrErrors = new System.Collections.ArrayList();

		public TempletPattern(string sUPID) {
			m_htProperties = new Hashtable();
			m_objContext = InternalAPI.Templet.TempletEngineAccess.Engine.CreateContext(sUPID);
			m_htProperties["$out_errors"]	= m_arrErrors;
		}

		public Hashtable GetProperties() {
			return m_htProperties;
		}

		/// <summary>
		/// Detaches the previous grid's listener first so an old grid stops reporting changes. The
		/// supplier parameter is added before SetupInputParameters so it can take a value from the
		/// properties too. Participant conversion runs afterwards, so a converted parameter's first
		/// entity replaces any value copied from the properties.
		/// </summary>
		public bool Prepare() {
			if (lastgrid!=null) {
				lastgrid.setGridPropertyChanged(null);
			}
			
			bool bRslt = false;

			if (m_objContext.IsLoaded) {
				SetDestinationUI();
				SetupInputParameters();
				// 
				// Convert parameters in container.
				// 
				ConvertContextparameters();

				// The grid sees the input parameters as they stand after conversion, together with
				// the container ID, which is 0 when '$container' is missing.
				UI.TempletParametersGrid objGrid = new UI.TempletParametersGrid(m_objContext.Templet.InputParameters, getContainerID());
				m_htProperties["$ui"] = objGrid.UI;
				lastgrid=objGrid;

				bRslt = true;
			}

			// A context that is not loaded ends here, and its errors are appended to the list,
			// which Prepare does not clear first.
			if (!bRslt) {
				FillErrorList();
			}

			return bRslt;
		}

		/// <summary>
		/// Convert parameters about containers in order to search replacements among 
		/// participants of container.
		/// </summary>
		private OpenAPI3.Model.Elements.Entity ConvertContextparameters() {
			// A missing '$container', or an ID that does not resolve to an Entity, returns null
			// and changes nothing. A present value that is not a boxed int throws at the cast.
			if(m_htProperties["$container"] == null) {
				return null;
			}
			
			int containerID = (int)m_htProperties["$container"];
			OpenAPI3.Model.Elements.Entity container = OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(containerID) as OpenAPI3.Model.Elements.Entity;
			if (container == null) {
				return null;
			}

			// Only containers whose metaclass is 'Pattern' get their parameters rewritten; any
			// other container is returned unchanged.
			if(!"Pattern".Equals(((OpenAPI3.Model.Elements.Element)container).getUniqueName().getMetaclass())){
				return container;
			}
			   
			foreach (InternalAPI.Templet.ITempletInputParameter inputParameter in m_objContext.Templet.InputParameters.Values) {
				if ((inputParameter.Validation != null) && inputParameter.Validation.StartsWith("Participants(")) {
					// Example: 'Participants(Observer)' leaves 'Observer)' after the prefix; the
					// ')' sits at index 8, so role becomes 'Observer'. 'Participants()' puts ')'
					// at index 0 and is skipped.
					string role = inputParameter.Validation.Substring("Participants(".Length);
					if (role.IndexOf(')') > 0) {
						role = role.Substring(0, role.IndexOf(')'));
						string participants = Model.Utils.ParticipantsUtil.getParticipants(container, role);
						// if there are no participats we cannot convert
						if (participants.Length > 0) {
							// The rule becomes an enumeration of the participants, and the
							// entities are stored alongside it. The first entity becomes the
							// parameter's value.
							inputParameter.Validation = "Enumeration{" + participants + "}";
							inputParameter.Entities = Model.Utils.ParticipantsUtil.getParticipantsEntities(container, role);
							inputParameter.Value = inputParameter.Entities[0];
						}
					}
				}
			}

			return container;
		}

		/// <summary>
		/// Adds a '%Dst%' input parameter only when no supplier is set in the properties, the
		/// templet is a TempletImpl (the type that offers AddInputParameter), and the registry
		/// item's category is Link.
		/// </summary>
		private void SetDestinationUI() {
			// If supplier set so far, we don't need to touch the UI
			if (Supplier != null) return;

			// Check LinkPattern. Doing this using the cast instead of registry since
			// this method can be called by pattern-developer to create its own UI
			TempletImpl templet = m_objContext.Templet as TempletImpl;
			if (templet == null) return;

			InternalAPI.Registry.IPatternRegistryItem registryItem =
				InternalAPI.Registry.PatternRegistryAccess.PatternRegistry.FindItem(m_objContext.UPID);
			if (InternalAPI.Registry.PatternCategory.Link.Equals(registryItem.Category)) {
				// Create the additional UI params for supplier element and add it
				string destination = "%Dst%";
				string value = "";
				string displayName = DPResources.GetString("$template_ui_supplier");
				string description = DPResources.GetString("$template_ui_supplier_description");
				Templet.TempletInputParameter supplierParameter = null;

				// if validation is present for a pattern
				if (registryItem.CreatedShapeType != null && registryItem.CreatedShapeType.Length > 0) {
					supplierParameter = new Templet.TempletInputParameter(destination, InternalAPI.Templet.TempletVariableType.TVT_ModelElement,
																		  displayName, description, value, "Element<-" + registryItem.CreatedShapeType);
				} else {
					supplierParameter = new Templet.TempletInputParameter(destination, InternalAPI.Templet.TempletVariableType.TVT_ModelElement,
																		  displayName, description, value, "Element");
				}
				templet.AddInputParameter(supplierParameter);
			}
		}

		/// <summary>
		/// Clears earlier errors and then needs all of these: a loaded context, a valid container,
		/// valid input parameters, a matching language and a successful compile. CheckContainer
		/// runs before SetInputParameters and &amp;&amp; stops at the first failure. Without a
		/// valid container, the parameters are not written back at all.
		/// </summary>
		public bool CanApply() {
			m_arrErrors.Clear();

			bool bRslt = false;

			if (!m_objContext.IsLoaded) {
				m_arrErrors.Add(new PatternError(new Engine.TempletError(InternalAPI.Templet.TempletErrorType.Loader,
																 m_objContext.Templet.RegistryItem.UPID,
																 DPResources.GetString("$context_isnt_loaded"),
																 this.GetType().FullName,
																 "")));
			}
			else  {
				if(CheckContainer() && SetInputParameters()) {
					// The language check fails only when all of these hold: the registry item
					// names a language, the target is an Entity, a 'Project' ancestor has a
					// non-empty '$language', and the two strings differ. For example, 'Java'
					// against 'C#' fails, while a project with no language passes. A mismatch adds
					// no error of its own, only the context errors appended below.
					string language = InternalAPI.Registry.PatternRegistryAccess.PatternRegistry.FindItem(this.UPID).Language;
					bool bLanguageMatches = true;
					if ((language != null) && (language.Length != 0) && m_objContext.ApplyFor is OpenAPI3.Model.Elements.Entity) {
						OpenAPI3.Model.Elements.Entity projectData = OpenAPI3.Model.Utils.ModelSearchHelper.FindParentByMetaclass((OpenAPI3.Model.Elements.Entity)m_objContext.ApplyFor, "Project", true);
						string projectLanguage = (projectData != null) ? projectData.getPropertyValue("$language") : null;
						if ((projectLanguage != null) && (projectLanguage.Length != 0)) {
							if (language != projectLanguage)
								bLanguageMatches = false;
						}
					}
					if(bLanguageMatches && InternalAPI.Templet.TempletEngineAccess.Engine.Compile(m_objContext)) {
						bRslt = true;
					}
				}
			} 

			if (!bRslt) {
				FillErrorList();
			}

			return bRslt;
		}

		/// <summary>
		/// Calls disableFileRename(false) before executing and disableFileRename(true) in the
		/// finally block, so the second call happens even when execution throws. Nothing executes
		/// unless the context reports IsCompiled, and in this class Compile is called only from
		/// CanApply.
		/// </summary>
		public bool Apply() {
			bool bRslt = false;

			try {
				Together.InternalAPI.SciService.SciPolicyService _sciPolicyService = (Together.InternalAPI.SciService.SciPolicyService)OpenAPI3.ServiceProvider.ServiceProvider.Instance.GetService(typeof(Together.InternalAPI.SciService.SciPolicyService));
				OpenAPI3.SCI.SciHelperAccess.SciHelper.setSciPolicy(m_objContext.ApplyFor as OpenAPI3.Model.Elements.Entity);
				try {
					_sciPolicyService.disableFileRename(false);

					if (m_objContext.IsCompiled) {
						if (InternalAPI.Templet.TempletEngineAccess.Engine.Execute(m_objContext)) {
							GetOutputParameters();
							bRslt = true;
						}
					}
				}
				finally{
					_sciPolicyService.disableFileRename(true);
				}
			}
			catch (System.Exception ex) {
				// Any exception, including one from fetching the service, becomes an Executor
				// error carrying the exception type, message and stack trace.
				m_arrErrors.Add(new PatternError(new Engine.TempletError(InternalAPI.Templet.TempletErrorType.Executor,
																 m_objContext.Templet.RegistryItem.UPID,
																 ex.GetType().FullName + " " + ex.Message + " " + ex.StackTrace.ToString(),
																 this.GetType().FullName,
																 "")));
			}

			if (!bRslt) {
				FillErrorList();
			}

			return bRslt;
		}

		/// <summary>
		/// Throws InvalidOperationException when the context is null instead of failing on the
		/// member access.
		/// </summary>
		public string UPID {
			get {
				if (m_objContext == null) {
					throw new System.InvalidOperationException("The templet-context is undefined.");
				}
				return m_objContext.UPID;
			}
		}
			
		/// <summary>
		/// Runs three checks, and each failure adds a Loader error and returns false. First,
		/// '$container' must hold a boxed int; a missing key unboxes null and throws, which lands
		/// in the catch. Second, the ID must resolve to an Entity. Third, the entity's
		/// '$registrationClass' must be a diagram or shape type the registry item supports. On
		/// success, m_objContainer holds the entity for SetInputParameters.
		/// </summary>
		private bool CheckContainer() {
			// Check: '$container' exists?
			int nContainerID;
			try {
				nContainerID = (int)m_htProperties["$container"];
			}
			catch (System.Exception) {
				m_arrErrors.Add(new PatternError(new Engine.TempletError(InternalAPI.Templet.TempletErrorType.Loader,
																 m_objContext.Templet.RegistryItem.UPID,
																 DPResources.GetString("$error_pattern_container_is_null"),
																 this.GetType().FullName,
																 "")));
				return false;
			}

			m_objContainer = OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(nContainerID) as OpenAPI3.Model.Elements.Entity;
			if (m_objContainer == null) {
				m_arrErrors.Add(new PatternError(new Engine.TempletError(InternalAPI.Templet.TempletErrorType.Loader,
																 m_objContext.Templet.RegistryItem.UPID,
                                 DPResources.GetString("$error_cannot_find_container", nContainerID.ToString()),
																 this.GetType().FullName,
																 "")));
				return false;
			}

			// Check: 'container' is supported metaclass?
			string sContainerMetaclass = m_objContainer.getPropertyValue("$registrationClass");
			bool bIsSupported =	m_objContext.Templet.RegistryItem.IsSupportedDiagram(sContainerMetaclass) ||
								m_objContext.Templet.RegistryItem.IsSupportedShapetype(sContainerMetaclass);


			if (!bIsSupported) {
				m_arrErrors.Add(new PatternError(new Engine.TempletError(InternalAPI.Templet.TempletErrorType.Loader,
																 m_objContext.Templet.RegistryItem.UPID,
                                 DPResources.GetString("$container_metaclass_isnt_supported", 	sContainerMetaclass),
																 this.GetType().FullName,
																 "")));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns 0 when '$container' is absent; a value that is not an int throws at the cast.
		/// </summary>
		internal int getContainerID() {
			object id = m_htProperties["$container"];
			if ( id == null) {
				return 0;
			}
			return (int)id;
		}

		/// <summary>
		/// Copies each property whose key equals a parameter name into that parameter's Value;
		/// parameters without a matching key keep their current value.
		/// </summary>
		private void SetupInputParameters() {
			foreach (InternalAPI.Templet.ITempletInputParameter objInputParameter in m_objContext.Templet.InputParameters.Values) {
				if (m_htProperties.ContainsKey(objInputParameter.Name)) {
					objInputParameter.Value = m_htProperties[objInputParameter.Name];
				}
			}
		}

		/// <summary>
		/// Works in the reverse direction to SetupInputParameters. It pushes container, client,
		/// supplier, class diagram and bounds into the context, then writes each parameter value
		/// back into the properties and checks it. A failure only clears rslt, and exceptions are
		/// caught per parameter, so every parameter is checked.
		/// </summary>
		private bool SetInputParameters() {
			bool rslt = true;

			m_objContext.ApplyFor = m_objContainer;
			m_objContext.Client = Client;
			m_objContext.Supplier = Supplier;
			m_objContext.ClassDiagram = ClassDiagram;
			m_objContext.InvocationRectangle = Bounds;

			foreach (InternalAPI.Templet.ITempletInputParameter objInputParameter in m_objContext.Templet.InputParameters.Values) {
				try {
					// Written before the checks below, so the table keeps the value as entered
					// even when '%Dst%' is then replaced by the supplier.
					m_htProperties[objInputParameter.Name] = objInputParameter.Value;

					// String values are checked only when a Validation rule is set. The check runs
					// against the container's 'Project' ancestor, or against the container itself
					// when there is none.
					if (objInputParameter.Value is string) {
						string sValue = objInputParameter.Value as string;
						if (!string.IsNullOrEmpty(objInputParameter.Validation)) {
							OpenAPI3.Model.Elements.Entity projectData = OpenAPI3.Model.Utils.ModelSearchHelper.FindParentByMetaclass(m_objContainer, "Project", true);
							if (!Model.Utils.NameUtil.CheckTemplateType(projectData ?? m_objContainer, sValue, objInputParameter.Validation)) {
								m_arrErrors.Add(new PatternError(new Engine.TempletError(InternalAPI.Templet.TempletErrorType.Validator,
																				 m_objContext.Templet.RegistryItem.UPID,
                                                 DPResources.GetString("$error_input_parameter", objInputParameter.DisplayName),
																				 sValue,
																				 "")));
								rslt = false;
							}
						}
					}
					else if (!(objInputParameter.Value is OpenAPI3.Model.Elements.Entity)) {
						// Default value for input element (which isn't presented in the actions-Panel) is set only if no
						// explicit client was specified
						if ((objInputParameter.Name == "%Dst%") && (Supplier != null)) {
							objInputParameter.Value = Supplier;
						}
						else {
							// Any other value that is neither a string nor an Entity, null
							// included, is a validation error with an empty detail.
							m_arrErrors.Add(new PatternError(new Engine.TempletError(InternalAPI.Templet.TempletErrorType.Validator,
																				 m_objContext.Templet.RegistryItem.UPID,
                                               DPResources.GetString("$error_input_parameter", objInputParameter.DisplayName),
																				 "",
																				 "")));
							rslt = false;
						}
					}
					else {
						// Set explicit supplier for link.
						if ((objInputParameter.Name == "%Dst%") && (Supplier == null)) {
							// With no supplier yet, the chosen entity's ID is stored under
							// '$in_linksupplier'. The Supplier getter then reads that key, so the
							// context receives the same entity resolved through the model.
							OpenAPI3.Model.Elements.Entity supplierEntity =
									objInputParameter.Value as OpenAPI3.Model.Elements.Entity;

							m_htProperties["$in_linksupplier"] = supplierEntity.getUniqueName().getID();
							m_objContext.Supplier = Supplier;
						}
					}
				}
				catch (System.Exception ex) {
					// The exception message becomes the error detail, and the loop moves on to the
					// next parameter.
					m_arrErrors.Add(new PatternError(new Engine.TempletError(InternalAPI.Templet.TempletErrorType.Validator,
																	 m_objContext.Templet.RegistryItem.UPID,
															             DPResources.GetString("$error_input_parameter", objInputParameter.DisplayName),
																	 "",
																	 ex.Message)));
					rslt = false;
				}
			}

			return rslt;
		}

		private void GetOutputParameters() {
			// Only the created element's ID is published; when nothing was created, '$out_element'
			// keeps whatever it already held.
			if (m_objContext.CreatedElement != null) {
				m_htProperties["$out_element"] = m_objContext.CreatedElement.getUniqueName().getID();
			}
		}

		/// <summary>
		/// Appends each error the context currently holds, in order, wrapped as PatternError.
		/// </summary>
		private void FillErrorList() {
			for (int i = 0; i < m_objContext.ErrorCount; i++) {
				m_arrErrors.Add(new PatternError(m_objContext.getError(i)));
			}
		}

		// Wizard interface implementation
		private OpenAPI3.Model.Elements.Entity Client {
			get {
				return GetEntity("$in_linkclient");
			}
		}

		private OpenAPI3.Model.Elements.Entity Supplier {
			get {
				return GetEntity("$in_linksupplier");
			}
		}

		private OpenAPI3.Model.Elements.Entity ClassDiagram {
			get {
				return GetEntity("$class_diagram");
			}
		}

		/// <summary>
		/// Returns Rectangle.Empty when '$invocation_rectangle' is missing or holds anything other
		/// than a Rectangle.
		/// </summary>
		private System.Drawing.Rectangle Bounds {
			get {
				object bounds = m_htProperties["$invocation_rectangle"];

				if (bounds is System.Drawing.Rectangle)
					return (System.Drawing.Rectangle)bounds;
				else
					return System.Drawing.Rectangle.Empty;
			}
		}

		/// <summary>
		/// Returns null when the key is missing or the ID resolves to something other than an
		/// Entity. A value that is not a boxed int throws InvalidCastException.
		/// </summary>
		private OpenAPI3.Model.Elements.Entity GetEntity(string id) {
			object idValue = m_htProperties[id];

			if (idValue == null) {
				return null;
			}

			int entityId = (int)idValue;
			OpenAPI3.Model.Elements.Entity entity = OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(entityId) as OpenAPI3.Model.Elements.Entity;
			return entity;
		}
	}

	/// <summary>
	/// Exposes a templet error through the pattern error interface by forwarding its fields and
	/// translating its origin into a stage.
	/// </summary>
	internal class PatternError : OpenAPI3.DesignPatterns.IPatternError {
		private InternalAPI.Templet.ITempletError m_objError;

		internal PatternError(InternalAPI.Templet.ITempletError objError) {
			m_objError = objError;
		}

		public string UPID {
			get { return m_objError.UPID; }
		}

		/// <summary>
		/// Compiler, Validator, Executor and Loader map to Compilation, Validation, Execution and
		/// Loading; any other origin falls back to Execution.
		/// </summary>
		public OpenAPI3.DesignPatterns.PatternErrorStage Stage {
			get {
				OpenAPI3.DesignPatterns.PatternErrorStage enRslt = OpenAPI3.DesignPatterns.PatternErrorStage.Execution;

				switch (m_objError.From) {
					case InternalAPI.Templet.TempletErrorType.Compiler:
						enRslt = OpenAPI3.DesignPatterns.PatternErrorStage.Compilation;
						break;
					case InternalAPI.Templet.TempletErrorType.Validator:
						enRslt = OpenAPI3.DesignPatterns.PatternErrorStage.Validation;
						break;
					case InternalAPI.Templet.TempletErrorType.Executor:
						enRslt = OpenAPI3.DesignPatterns.PatternErrorStage.Execution;
						break;
					case InternalAPI.Templet.TempletErrorType.Loader:
						enRslt = OpenAPI3.DesignPatterns.PatternErrorStage.Loading;
						break;
				}

				return enRslt;
			}
		}

		public string Message {
			get { return m_objError.Message; }
		}

		public string Source {
			get { return m_objError.Source; }
		}

		public string Detail {
			get { return m_objError.Detail; }
		}
	}
}
