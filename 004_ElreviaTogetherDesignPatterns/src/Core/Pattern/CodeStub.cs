/*
 * Adds stub members to a code class, interface, struct or namespace element, either for one chosen
 * base type or for every abstract base and interface it already inherits. Prepare registers the
 * two input parameters and builds the parameter grid whose UI is published under "$ui". CanApply
 * runs GetRuntimeContext purely as a check and turns any exception into a compiler error. Apply
 * rebuilds the same context, may first add an implementation or generalization link to the chosen
 * type, and then hands stub creation to SciStub. The _grid field is the only state kept between
 * calls and is replaced each time Prepare succeeds.
 */
using Elrevia.Together.DesignPatterns.Core.Registry;
using Elrevia.Together.DesignPatterns.Core.Registry.IO;
using Elrevia.Together.DesignPatterns.Core.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.UI;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.InternalAPI.UI;
using Elrevia.Together.DesignPatterns.InternalAPI.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elrevia.Together.DesignPatterns.Core.Pattern
{
	/// <summary>
	/// Implements a Design pattern: Create class stub.
	/// </summary>
	public class CodeStub: PatternBase, ITempletePropertyListener, IPatternHeader
	{
		#region Design Pattern Name

		/// <summary>
		/// Design Pattern name.
		/// </summary>
		public const string NAME = "Create stub";

		#endregion

		#region Input Parameters

		/// <summary>
		/// Interface from which to stub-implement, optional. If not specified, stub all classes
		/// this entity inherits from directly or indirectly.
		/// </summary>
		public const string INTERFACE = "interface";

		/// <summary>
		/// A comment to put on stubbed methods.
		/// </summary>
		public const string COMMENT = "comment";


		#endregion

		#region Global Variables

		/// <summary>
		/// Grid built by the last successful Prepare; kept so listener callbacks can be forwarded
		/// to it and detached before it is replaced.
		/// </summary>
		private TempletParametersGrid _grid = null;

		#endregion

		#region Public

		/// <summary>
		/// Allow <see cref="ITempletePropertyListener"/> interface to return by callback the new input parameter value.
		/// </summary>
		/// <param name="callback">the call back</param>
		public void setGridPropertyChanged(GridPropertyChanged callback) {
			// Before the first successful Prepare there is no grid, so the callback is silently
			// dropped.
			if (_grid != null) {
				_grid.setGridPropertyChanged(callback);
			}
		}

		#endregion

		#region IPatternHeader Implementation

		// Header definition
		long IPatternHeader.GetVersion() {
			return 0;
		}

		// Load Temlpate
		bool IPatternHeader.Load(string sFileName) {
			return true;
		}

		// Template Header Attributes
		string IPatternHeader.GetProperty(string sName) {
			// Unknown keys yield an empty string; "upid", "name" and "description" all report
			// NAME.
			string ret = "";
			switch (sName) {
				case "upid":
					ret = NAME;
					break;
				case "name":
					ret = NAME;
					break;
				case "description":
					ret = NAME;
					break;
				case "language":
					ret = "csharp,vbnet,delphi,cpp";
					break;
				case "category":
					ret = "Class";
					break;
				case "goal":
					ret = "SourceCode";
					break;
				case "diagrams":
					ret = DataConverter.ModelMetaList2Template("Class Diagram,Package Diagram");
					break;
				case "containerMetaclasses":
					ret = DataConverter.ModelMetaList2Template("rc:Class,rc:AssociationClass,rc:Interface,rc:Struct,rc:Namespace,Project");
					break;
				case "enabled":
					ret = "n";
					break;
				default:
					break;
			}
			return ret;
		}
		#endregion

		#region PatternBase Overrides

		/// <summary>
		/// This pattern's UPID.
		/// </summary>
		public override String UPID {
			get {
				return NAME;
			}
		}

		internal override IPatternHeader Header {
			get {
				return this;
			}
		}

		/// <summary>
		/// Guardedly load the template.
		/// The subclass may override this method to adding up parameters, as long as it calls 
		/// this method first.
		/// </summary>
		public override bool Prepare() {
			// Detach the old grid's listener first so it stops reporting changes once a new grid
			// takes its place.
			if (_grid != null) {
				_grid.setGridPropertyChanged(null);
			}
			// Parameters and the grid are created only when the base preparation succeeds; on
			// failure the previous grid stays and false is returned.
			if (base.Prepare()) {
				AddInputParameter(new TempletInputParameter(INTERFACE, TempletVariableType.TVT_ModelElement, INTERFACE, "Impemented Interface", null, null));
				AddInputParameter(new TempletInputParameter(COMMENT, TempletVariableType.TVT_String, COMMENT, "Implement this operation", null, null));
				this._grid = new TempletParametersGrid(InputParameters, SafeContainerID);
				GetProperties()["$ui"] = _grid.UI;
				return true;
			}
			return false;
		}

		/// <summary>
		/// This method examines if the toolsmith can work with the current 
		/// selecte element.
		/// </summary>
		/// <returns></returns>
		public override bool CanApply() {
			ClearErrors();
			if (!base.CanApply()) {
				return false;
			}
			// The context is built only to run its checks and is then discarded; any exception
			// becomes a single compiler error and makes the pattern unusable.
			try {
				GetRuntimeContext();
			} catch (Exception ex) {
				Tracer.Trace(Tracer.ERROR, ex);
				AddError(TempletErrorType.Compiler, DPResources.GetString("$error_proxy_exception", ex.Message), "");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Implements the design pattern: Code Stub.
		/// Modifies the model according to the input parameters.
		/// </summary>
		/// <returns>true if apply successfully</returns>
		public override bool Apply() {
			try {
				// The context is rebuilt from the current parameter values, so Apply repeats every
				// check made in CanApply.
				RuntimeContext ctx = GetRuntimeContext();

				if (ctx.StubAllBases) {
					SciStub.FromEntity(Container).CreateStubs();
				} else {
					if (ctx.AddInheritance) {
						// An interface target gets an implementation link and any other target
						// gets a generalization link.
						string rc = CodeProxy.IsInterface(ctx.Foreign) ? "rc:sc:ImplementationLink" : "rc:sc:GeneralizationLink";
						Entity template = Elrevia.Together.OpenAPI3.Model.Utils.TemplateHelper.CreateTemplateForLink(Container, ctx.Foreign);
						if (template == null) {
							throw new ApplicationException("Could not establish a link between the classes (failed to create the link template).");
						}						
						string language = Container.getPropertyValue("$language");
						Entity result = Container.createChildEntity(rc, template);
						// A null result from link creation is accepted for C++ containers only;
						// for other languages it aborts the pattern.
						if (result == null && language != "cpp") {
							throw new ApplicationException("Could not establish a link between the classes (failed to create the link from a template).");
						}
					}
					SciStub.FromEntity(Container).CreateStubsForType(ctx.Foreign);
				}
				return true;
			} catch (Exception e) {
				Tracer.Trace(Tracer.ERROR, e);
				AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_exception", e.Message), "");
			}
			return false;
		}

		protected IDictionary<Entity, bool> GetInterfacesAndAbstractBases(Entity entity) {
			if (entity == null) {
				throw new ArgumentNullException("entity");
			}
			Dictionary<Entity, bool> bases = new Dictionary<Entity, bool>();
			// The entity is seeded as its own key so the walk starts from it and cannot re-add it
			// through a cycle; it is removed again afterwards, so the result holds only ancestors.
			bases.Add(entity, true);
			TransitivelyCloseBases(bases, true);

			bases.Remove(entity);
			return bases;
		}

		protected void TransitivelyCloseBases(IDictionary<Entity, bool> bases, bool bAbstractOnly) {
			Queue<Entity> queue = new Queue<Entity>(bases.Keys);
			while (queue.Count != 0) {
				Entity entity = queue.Dequeue();
				foreach (Entity inner in new EntityEnumerationAdapter(entity.childEntities())) {
					string metaclass = inner.getPropertyValue("$registrationClass");
					if ((metaclass == "rc:sc:GeneralizationLink") || (metaclass == "rc:sc:ImplementationLink")) {
						Entity ik = ((Link) inner).Destination as Entity;
						if ((ik != null) && !bases.ContainsKey(ik)) {
							bool add = true;
							if (bAbstractOnly) {
								if (!CodeProxy.IsAbstract(ik)) {
									add = false;
								}
								// Interfaces reached from an abstract class are not collected when
								// only abstract bases are wanted.
								if (CodeProxy.IsClass(entity) && CodeProxy.IsAbstract(entity) && CodeProxy.IsInterface(ik)) {
									add = false;
								}
							}
							if (add) {
								bases[ik] = true;
								queue.Enqueue(ik);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Internal

		/// <summary>
		/// Builds the apply context and throws ApplicationException with a resource message for
		/// every rule it rejects; only C#, VB.NET, Delphi and C++ containers pass.
		/// </summary>
		protected RuntimeContext GetRuntimeContext() {
			RuntimeContext ret = new RuntimeContext();
			string language = Container.getPropertyValue("$language");
			if (language != "csharp" && language != "vbnet" && language != "delphi" && language != "cpp") {
				throw new ApplicationException(DPResources.GetString("LanguageNotSupported", language));
			}
			ret.Foreign = GetEntity(INTERFACE);

			IDictionary<Entity, bool> bases = GetInterfacesAndAbstractBases(Container);
			// With no chosen type the container must already have at least one abstract base or
			// interface to stub.
			if (ret.StubAllBases) {
				// No interface given, stub all abstract or pure bases from which this one inherits.
				if (bases.Count == 0) {
					throw new ApplicationException(DPResources.GetString("$cannot_apply_interface", Container.getPropertyValue("$name")));
				}
			} else {
				// Rejects stubbing a type against itself, compared both by reference and by
				// Equals.
				if ((object) Container == (object) ret.Foreign || Container.Equals(ret.Foreign)) {
					throw new ApplicationException(DPResources.GetString("CodeStub.CannotStubSelf"));
				}
				// The chosen type must be abstract, except for C++ containers.
				if (!CodeProxy.IsAbstract(ret.Foreign) && language != "cpp") {
					throw new ApplicationException(DPResources.GetString("$ancestor_must_abstract", ret.Foreign.getPropertyValue("$name")));
				}
				if (CodeProxy.IsStruct(Container) && !CodeProxy.IsInterface(ret.Foreign)) {
					throw new ApplicationException(DPResources.GetString("CodeStub.StructCanInheritInterfacesOnly"));
				}
				// A type that is not yet an ancestor must be linked first. A class can be added
				// only if the container has no base entity or already has exactly that one.
				if (!bases.ContainsKey(ret.Foreign)) {
					if (CodeProxy.IsClass(ret.Foreign)) {
						Entity def = CodeProxy.GetBaseEntity(Container);
						if (def != null && !def.Equals(ret.Foreign)) {
							throw new ApplicationException(DPResources.GetString("$ancestor_must_interface", Container.getPropertyValue("$name"), ret.Foreign.getPropertyValue("$name"), def.getPropertyValue("$name")));
						}
					}
					ret.AddInheritance = true;
				}
			}
			return ret;
		}
		/// <summary>
		/// Value type holding the checked inputs for Apply; StubAllBases is true exactly when no
		/// type was chosen.
		/// </summary>
		protected struct RuntimeContext {
			public bool AddInheritance;
			public Entity Foreign;

			public bool StubAllBases {
				get {
					return (Foreign == null);
				}
			}
		}
		#endregion
	}
}
