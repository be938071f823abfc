/*
 * Adds operation stubs to a design-model class for abstract operations it does not yet declare,
 * using either one chosen interface or abstract class or all abstract ancestors. Element kinds are
 * recognised only by comparing "$registrationClass" strings against design metaclass names.
 * Prepare registers a single "interface" parameter and builds the grid, CanApply checks inputs and
 * reports errors, and Apply gathers the source types and passes them to ProcessInterface.
 * ProcessInterface copies missing operations into Container through the model's copy helper and
 * marks the copies non-abstract. Exceptions are caught and turned into a false result, and they
 * are traced only when debug tracing allows errors.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

using Elrevia.Together.DesignPatterns.InternalAPI.Templet;

using Elrevia.Together.DesignPatterns.Core.Registry.IO;
using Elrevia.Together.DesignPatterns.Core.Templet;
using Elrevia.Together.DesignPatterns.Core.Registry;

using Elrevia.Together.DesignPatterns.InternalAPI.UI;
using Elrevia.Together.DesignPatterns.Core.Templet.UI;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.DesignPatterns.Core.Pattern
{
	public class DesignStub: PatternBase, ITempletePropertyListener, IPatternHeader
	{
		#region Design Pattern Name
		public const string NAME = "design-node-Stub Implementation";
		#endregion

		#region Input Parameters
		public const string INTERFACE = "interface";
		public const string COMMENT = "comment";
		#endregion

		#region Global Variables
		/// <summary>
		/// Grid from the last successful Prepare, kept to forward or detach the property listener.
		/// </summary>
		TempletParametersGrid lastgrid;
		#endregion

		#region Public
		/// <summary>
		/// Allow <see cref="ITempletePropertyListener"/> interface to return by callback the new input parameter value.
		/// </summary>
		/// <param name="callback">the call back</param>
		public void setGridPropertyChanged(GridPropertyChanged callback) {
			if (lastgrid != null) {
				lastgrid.setGridPropertyChanged(callback);
			}
		}
		#endregion
		#region IPatternHeader Implementation

		// Header definition
		public long GetVersion() {
			return 0;
		}

		// Load Temlpate
		public bool Load(String sFileName) {
			return true;
		}

		// Template Header Attributes
		public String GetProperty(String sName) {
			// Unknown keys and "language" yield an empty string.
			String ret = "";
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
					ret = "";
					break;
				case "category":
					ret = "Class";
					break;
				case "goal":
					ret = "Design";
					break;
				case "diagrams":
					ret="rc:Design Class Diagram,rc:Design Class Diagram 20,rc:Design Package Diagram,rc:Design Package Diagram 20";
					ret = DataConverter.ModelMetaList2Template(ret);
					break;
				case "containerMetaclasses":
					ret = "rc:design:Class,rc:design:AssociationClass,rc:design:AssociationClass20,Project,rc:design:Namespace,rc:design:Namespace20";
					ret = DataConverter.ModelMetaList2Template(ret);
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

			// Detach the previous grid's listener before a new grid replaces it.
			if (lastgrid != null) {
				lastgrid.setGridPropertyChanged(null);
			}
			bool isPreparedSuccessfully = base.Prepare();
			if (isPreparedSuccessfully) {

				TempletInputParameter param = new TempletInputParameter(INTERFACE,
					TempletVariableType.TVT_ModelElement,
					INTERFACE,
					"Impemented Interface",
					null,
					null
				);
				AddInputParameter(param);

				lastgrid = new TempletParametersGrid(InputParameters, SafeContainerID);
				GetProperties()["$ui"] = lastgrid.UI;
			}
			return isPreparedSuccessfully;
		}

		/// <summary>
		/// This method examines if the toolsmith can work with the current 
		/// selecte element.
		/// </summary>
		/// <returns></returns>
		public override bool CanApply() {
			// Three rejections: no chosen type and no abstract ancestors, a chosen type that is
			// not abstract, or a container that is itself abstract.
			if (!base.CanApply())
				return false;
			try {
				Entity iface = GetEntity(INTERFACE);//actually an interface
				if (iface == null) {
					//no interface supplied, use all on diagram
					ArrayList list = getImplementList(Container);
					if (list.Count == 0) {
						//no inheritance, this is an error....
						String info = Container.getPropertyValue("$name");
						AddError(TempletErrorType.Compiler, DPResources.GetString("$cannot_apply_interface", info), "");
						return false;
					}
				} else {
					if (!isAbstract(iface)) {
						String implement = iface.getPropertyValue("$name");
						AddError(TempletErrorType.Compiler, DPResources.GetString("$ancestor_must_abstract", implement), "");
						return false;
					}
				}
				//check for abstract
				if (isAbstract(Container)) {
					String info = Container.getPropertyValue("$name");
					AddError(TempletErrorType.Compiler, DPResources.GetString("$cannot_apply_abstract", info), "");
					return false;
				}
			} catch (Exception e) {
				// Exceptions yield false without adding an error entry; they are only traced.
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
					Tracer.Trace(Tracer.ERROR, e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Prosess the modeifcation to the model.
		/// It examines the input parameter list and performs the task accordly.
		/// </summary>
		/// <returns></returns>
		public override bool Apply() {
			bool ret = false;
			try {
				ArrayList list;
				Entity iface = GetEntity(INTERFACE);//actually an interface
				// Without a chosen type, every abstract ancestor found by getImplementList is
				// processed.
				if (iface == null) {
					//no interface supplied, use all on diagram
					list = getImplementList(Container);
					if (list.Count == 0) {
						//no inheritance, this is an error....
						String info = Container.getPropertyValue("$name");
						AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_interface", info), "");
						return false;
					}
					return ProcessInterface(list);
				} else if (!isAbstract(iface)) {
					String info = iface.getPropertyValue("$name");
					AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_abstract", info), "");
					return false;
				}
				// A single chosen abstract type is wrapped in a one-item list so both paths share
				// ProcessInterface.
				list = new ArrayList();
				list.Add(iface);
				ret = ProcessInterface(list);
			} catch (Exception e) {
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
					Tracer.Trace(Tracer.ERROR, e);
				return false;
			}
			return ret;
		}

		bool ProcessInterface(ArrayList interfaces) {
			try {
				// Collect the signatures of operations the container already has so they are never
				// copied again.
				Hashtable hash = new Hashtable();
				EntityEnumeration iter = Container.childEntities();
				while (iter.hasMoreElements()) {
					Entity child = iter.next();
					if (isOperation(child)) {
						string sign = getSignature( child );
						hash[sign] = "";
					}
				}

				for (int j = 0; j < interfaces.Count; j++) {
					Entity iface = interfaces[j] as Entity;
					iter = iface.childEntities();
					while (iter.hasMoreElements()) {
						Entity child = iter.next();
						if (isOperation(child)) {
							// From an interface every operation qualifies; from a class only
							// operations flagged abstract qualify.
							if (isInterface(iface) || isAbstract(child)) {
								string sign = getSignature(child);
								if (!hash.Contains(sign)) {
									ICopyHelper helper = Container.getModel().getCopyHelper();
									Element kid = helper.CopyTo(child, Container, null, null);
									if (kid != null) {
										// A veto on clearing "$abstract" is ignored, so the copied
										// operation stays even if it keeps its abstract flag.
										try {
											kid.setPropertyValue("$abstract", bool.FalseString);
										} catch (VetoException) {
										}
									} 
									hash[sign] = "";
								}
							}
						}
					}
				}						
				return true;
			} catch(Exception e) {
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
					Tracer.Trace(Tracer.ERROR, e);
				return false;
			}
		}
		/// <summary>
		/// Signature is the name followed by the raw "$Params" text in parentheses, so differently
		/// written parameter text counts as a different operation.
		/// </summary>
		string getSignature(Element element) {
			return element.getPropertyValue("$name") + "(" + element.getPropertyValue("$Params") + ")";
		}

		/// <summary>
		/// Recognizes if given entity is an abstract class or interface.
		/// Used for selecting entity to create implementation proxy method for.
		/// </summary>
		/// <param name="iface">examined entity</param>
		/// <returns>true - if entity is an abstract entity that we can proxy from</returns>
		protected bool isAbstract(Entity iface) {
			// Interfaces always count as abstract. Classes and operations count only when
			// "$abstract" equals exactly "True", and any other kind counts as not abstract.
			if (isInterface(iface)) {
				return true;
			} else if (isClass(iface) || isOperation(iface)) {
				string slist = iface.getPropertyValue("$abstract");
				if (bool.TrueString.Equals(slist))
					return true;
			}
			return false;
		}

		bool isImplements(Entity entity) {
			string name = entity.getPropertyValue("$registrationClass");
			return "rc:design:ImplementationLink".Equals(name) || "Implementation20".Equals(name);
		}
		bool isExtends(Entity entity) {
			string name = entity.getPropertyValue("$registrationClass");
			return "rc:design:GeneralizationLink".Equals(name) || "Generalization20".Equals(name);
		}
		bool isInterface(Entity entity) {
			string name = entity.getPropertyValue("$registrationClass");
			return "rc:design:Interface".Equals(name) || "rc:design:Interface20".Equals(name);
		}
		bool isClass(Entity entity) {
			string name = entity.getPropertyValue("$registrationClass");
			return "rc:design:Class".Equals(name) || "rc:design:AssociationClass".Equals(name) || "rc:design:Class20".Equals(name) || "rc:design:AssociationClass20".Equals(name);
		}

		bool isOperation(Entity entity) {
			string name = entity.getPropertyValue("$registrationClass");
			return "rc:design:Operation".Equals(name) || "rc:design:Operation20".Equals(name);
		}
		
		/// <summary>
		/// Returns an empty list for null. The first pass adds abstract generalization targets
		/// without walking further, and the second adds abstract implementation targets along with
		/// the interfaces they extend. Base classes therefore come first, and ProcessInterface
		/// copies their signatures before those of interfaces.
		/// </summary>
		ArrayList getImplementList(Entity entity) {
			ArrayList list = new ArrayList();
			if (entity == null) {
				return list;
			}
			EntityEnumeration iter = entity.childEntities();
			while (iter.hasMoreElements()) {
				Entity child = iter.next();
				if (isExtends(child)) {
					Entity dest = ((Link)child).Destination as Entity;
					if (dest != null) {
						if (isAbstract(dest))
							list.Add(dest);
					}
				}
			}
			iter = entity.childEntities();
			while (iter.hasMoreElements()) {
				Entity child = iter.next();
				if (isImplements(child)) {
					Entity dest = ((Link)child).Destination as Entity;
					if (dest != null) {
						if (isAbstract(dest)) {
							list.Add(dest);
							recursiveInterfaces(list, dest);
						}
					}
				}
			}
			return list;
		}
		/// <summary>
		/// Only interfaces are expanded, by following their generalization links. The Contains
		/// check stops revisits, which also ends cycles.
		/// </summary>
		void recursiveInterfaces(ArrayList list, Entity inh) {
			if (!isInterface(inh)) {
				return;
			}
			EntityEnumeration iter = inh.childEntities();
			while (iter.hasMoreElements()) {
				Entity child = iter.next();
				string regName = child.getPropertyValue("$registrationClass");
				if ("rc:design:GeneralizationLink".Equals(regName) || "Generalization20".Equals(regName)) {
					Entity dest = ((Link) child).Destination as Entity;
					if (dest != null) {
						if (isAbstract(dest) && !list.Contains(dest)) {
							list.Add(dest);
							recursiveInterfaces(list, dest);
						}
					}
				}
			}
		}
	}
}
