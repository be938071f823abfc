/*
 * Generates proxy members in a model container. Each abstract member of a chosen interface or
 * abstract class, and of its bases, becomes a matching member whose body forwards to a named
 * delegate attribute. Prepare registers two inputs (the implemented type and the delegate
 * attribute) and builds the parameter grid. Apply validates those inputs and hands off to the
 * recursive ProcessInterface. ProcessInterface scans the container for existing members, creates
 * the missing ones through entity templates, and fills their bodies with the static body builders.
 * The builders emit C#, VB.NET, Delphi or C++ text, and CheckTemplateDone compares the created
 * member with its template.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Elrevia.SCI;
using Elrevia.Together.DesignPatterns.Core.Code;
using Elrevia.Together.DesignPatterns.Core.Pattern;
using Elrevia.Together.DesignPatterns.Core.Registry;
using Elrevia.Together.DesignPatterns.Core.Registry.IO;
using Elrevia.Together.DesignPatterns.Core.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.UI;
using Elrevia.Together.DesignPatterns.InternalAPI;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.InternalAPI.UI;
using Elrevia.Together.DesignPatterns.InternalAPI.Utils;
using Elrevia.Together.DesignPatterns.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.DesignPatterns.Core.Pattern
{
	/// <summary>
	/// Serves as a pattern and as its own header: Header returns this instance, so the metadata in
	/// GetProperty and the execution in Prepare and Apply live in one object.
	/// </summary>
	public class CodeProxy : PatternBase, ITempletePropertyListener, IPatternHeader
	{
		public const string NAME = "Create proxy";
		public const string INTERFACE = "interface";
		public const string ATTRIBUTE = "attribute";
		public const string PUBLIC = "public";
		public const string INTERNAL = "internal";
		public const string PROTECTED = "protected";
		public const string PROTECTED_INTERNAL = "protected internal";
		public const string PRIVATE = "protected";

		/// <summary>
		/// Each list is padded with spaces so that IndexOf(" name ") only matches whole type names.
		/// The first entry sits at index 0, which is how the body builders tell the boolean type
		/// (pos 0) from the other value types (pos &gt; 0).
		/// </summary>
		protected static readonly string types = " bool byte float uint char ulong ushort decimal int sbyte short double long ".ToLower();
		protected static readonly string typesVB = " Boolean Byte Char Double Integer Long Short Single ".ToLower();
		protected static readonly string typesDelphi = " boolean byte ansichar char widechar shortint smallint word integer longint cardinal longword comp single double extended real ".ToLower();

		/// <summary>
		/// Holds the grid built by the most recent Prepare; it stays null until Prepare succeeds.
		/// </summary>
		private TempletParametersGrid lastgrid;

		/// <summary>
		/// Forwards the callback only once a grid exists, so a call made before Prepare is silently
		/// dropped.
		/// </summary>
		public void setGridPropertyChanged(GridPropertyChanged callback)
		{
			if (lastgrid != null)
				lastgrid.setGridPropertyChanged(callback);
		}

		public long GetVersion()
		{
			return 0;
		}

		public bool Load(string sFileName)
		{
			return true;
		}

		/// <summary>
		/// Answers header metadata queries: upid, name and description all return NAME, and
		/// "enabled" returns "n". Any unknown key falls through to the empty string.
		/// </summary>
		public string GetProperty(string sName)
		{
			string res = "";
			switch (sName)
			{
				case "upid":
				case "name":
				case "description":
					return NAME;
				case "language":
					return "csharp,vbnet,delphi,cpp";
				case "category":
					return "Class";
				case "goal":
					return "SourceCode";
				case "diagrams":
					return DataConverter.ModelMetaList2Template("Class Diagram,Package Diagram");
				case "containerMetaclasses":
					return DataConverter.ModelMetaList2Template("rc:Class,rc:AssociationClass,rc:Interface,rc:Struct,rc:Namespace,Project");
				case "enabled":
					return "n";
			}
			return res;
		}

		public override string UPID
		{
			get
			{
				return NAME;
			}
		}

		internal override IPatternHeader Header
		{
			get { return this; }
		}

		/// <summary>
		/// Detaches the change callback from the previous grid before rebuilding, so the old grid
		/// no longer reports changes. Both input parameters must be added before the new grid is
		/// constructed, because the grid is built from InputParameters; its UI is then published
		/// under "$ui".
		/// </summary>
		public override bool Prepare()
		{
			if (lastgrid != null)
				lastgrid.setGridPropertyChanged(null);
			if (base.Prepare())
			{
				AddInputParameter(new TempletInputParameter(
					INTERFACE,
					TempletVariableType.TVT_ModelElement,
					INTERFACE,
					"Impemented Interface",
					null,
					null));
				AddInputParameter(new TempletInputParameter(
					ATTRIBUTE,
					TempletVariableType.TVT_String,
					ATTRIBUTE,
					"Delegate attribute",
					null,
					null));
				lastgrid = new TempletParametersGrid(InputParameters, SafeContainerID);
				GetProperties()["$ui"] = lastgrid.UI;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Validates the inputs in order: the interface entity must exist, it must be abstract, and
		/// the delegate attribute name must be non-empty. Each failure adds an error and returns
		/// false; on success the work goes to ProcessInterface with no comment text, and any
		/// exception is traced and also yields false.
		/// </summary>
		public override bool Apply()
		{
			try
			{
				Entity iface = GetEntity(INTERFACE);
				if (iface == null)
				{
					AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_interface", INTERFACE), "");
					return false;
				}
				if (!IsAbstract(iface))
				{
					AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_abstract", INTERFACE), "");
					return false;
				}
				object attribute = GetProperties()[ATTRIBUTE];
				string name; // this can be either string or Entity
				// An Entity value contributes its $name property; any other value is used only if
				// it is a string, otherwise name becomes null and the check below rejects it.
				if (attribute is Entity)
					name = ((Entity)attribute).getPropertyValue("$name");
				else
					name = attribute as string;
				if (name == null || name.Length == 0)
				{
					AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_attribute", ATTRIBUTE), "");
					return false;
				}
				return ProcessInterface(iface, name, null);
			}
			catch (Exception e)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) Tracer.Trace(Tracer.ERROR, e);
				return false;
			}
		}

		/// <summary>
		/// Builds a placeholder property body with an empty setter and a getter that returns a
		/// default value. Example for C# with ret "bool": pos is 0, so the body is "set{}\nget{
		/// return false;}\n"; ret "int" gives pos &gt; 0 and "return 0". A non-null valueType
		/// replaces the null or Nothing default unless ret is a listed primitive; languages other
		/// than vbnet and csharp get null.
		/// </summary>
		public static string GetStubPropertyBody(string lang, string comment, string ret, string valueType)
		{
			string sBody = null;
			if ("vbnet".Equals(lang))
			{
				// The default is chosen in three steps: Nothing, then the structure or enum
				// expression from valueType, then False or 0 when ret is a listed primitive.
				string dftValue = "Nothing";
				if (valueType != null)
					dftValue = valueType;
				int pos = typesVB.IndexOf(" " + ret.ToLower() + " ");
				if (pos == 0)
					dftValue = "False";
				else if (pos > 0)
					dftValue = "0";
				sBody = "Set\nEnd Set\n";
				sBody += "Get\n Return " + dftValue + "\nEnd Get\n";
			}
			else if ("csharp".Equals(lang))
			{
				string dftValue = "null";
				if (valueType != null)
					dftValue = valueType;
				int pos = types.IndexOf(" " + ret.ToLower() + " ");
				if (pos == 0)
					dftValue = "false";
				else if (pos > 0)
					dftValue = "0";
				sBody = "set{}\n";
				sBody += "get{ return " + dftValue + ";}\n";
			}
			return sBody;
		}

		public static string GetStubMethodBody(string lang, string comment, string ret, bool isSub, string valueType)
		{
			string sBody = null;
			if ("vbnet".Equals(lang))
			{
				string dftValue = "Nothing";
				if (valueType != null)
					dftValue = valueType;
				int pos = typesVB.IndexOf(" " + ret.ToLower() + " ");
				if (pos == 0)
					dftValue = "False";
				else if (pos > 0)
					dftValue = "0";
				// isSub alone decides whether VB emits a Return; ret only chooses the default
				// value.
				if (!isSub)
					sBody = "Return " + dftValue + "\n";
				else
					sBody = "";
				if (comment != null)
					sBody = GetCommentText(comment, "'") + sBody;
			}
			else if ("delphi".Equals(lang))
			{
				// Delphi always gets an empty begin/end block, apart from the comment, whatever
				// the return type.
				sBody = "";
				if (comment != null)
					sBody = GetCommentText(comment, "//") + sBody;
				sBody = "begin\n" + sBody + "\nend;";
			}
			else if ("csharp".Equals(lang))
			{
				string dftValue = "null";
				if (valueType != null)
					dftValue = valueType;
				// The C# and C++ branches search with ret as given, so the match depends on the
				// case of ret.
				int pos = types.IndexOf(" " + ret + " ");
				if (pos == 0)
					dftValue = "false";
				else if (pos > 0)
					dftValue = "0";
				if (!"void".Equals(ret.ToLower()))
					sBody = "return " + dftValue + ";";
				else
					sBody = "";
				if (comment != null)
					sBody = GetCommentText(comment, "//") + sBody;
			}
			else if ("cpp".Equals(lang))
			{
				// C++ starts from an empty default, so without valueType or a primitive match a
				// non-void body reads "return ;".
				string dftValue = "";
				if (valueType != null)
					dftValue = valueType;
				int pos = types.IndexOf(" " + ret + " ");
				if (pos == 0)
					dftValue = "false";
				else if (pos > 0)
					dftValue = "0";
				if (!"void".Equals(ret.ToLower()))
					sBody = "return " + dftValue + ";";
				else
					sBody = "";
				if (comment != null)
					sBody = GetCommentText(comment, "//") + sBody;
			}
			return sBody;
		}

		/// <summary>
		/// Strips carriage returns, splits on newlines, and prefixes every line with the marker and
		/// a space, ending each line with CRLF. Example: "a\r\nb" with "//" gives "// a\r\n//
		/// b\r\n"; an empty comment still yields "// \r\n". A null comment would throw, so callers
		/// test for null first.
		/// </summary>
		public static string GetCommentText(string comment, string rem)
		{
			string[] sLineArray = comment.Replace("\r", "").Split('\n');
			StringBuilder output = new StringBuilder();
			foreach (string s in sLineArray)
			{
				output.Append(rem);
				output.Append(' ');
				output.Append(s);
				output.Append("\r\n");
			}
			return output.ToString();
		}

		/// <summary>
		/// Builds a property body that forwards to the delegate. With parameters, C# indexes the
		/// delegate directly ("inner[names]") and ignores sIMethod, while VB calls the named member
		/// or, for a default property, the delegate itself. Without parameters, both languages read
		/// and write delegateName.sIMethod. Other languages return null.
		/// </summary>
		public static string GetDelegatePropertyBody(string lang, string delegateName, string sIMethod, string sIParam, string ret, bool isSub, bool isDefault)
		{
			string sBody = null;
			if (sIParam != null && sIParam.Length > 0)
			{
				if ("vbnet".Equals(lang))
				{
					if (isDefault)
					{
						sBody = "Set\n " + delegateName + "(" + ParametersUtil.ParametersNameList(sIParam, lang) + ")=Value\nEnd Set\n";
						sBody += "Get\n Return " + delegateName + "(" + ParametersUtil.ParametersNameList(sIParam, lang) + ")\nEnd Get\n";
					}
					else
					{
						sBody = "Set\n " + delegateName + "." + sIMethod + "(" + ParametersUtil.ParametersNameList(sIParam, lang) + ")=Value\nEnd Set\n";
						sBody += "Get\n Return " + delegateName + "." + sIMethod + "(" + ParametersUtil.ParametersNameList(sIParam, lang) + ")\nEnd Get\n";
					}
				}
				else if ("csharp".Equals(lang))
				{
					sBody = "set{ " + delegateName + "[" + ParametersUtil.ParametersNameList(sIParam, lang) + "]=value;}\n";
					sBody += "get{ return " + delegateName + "[" + ParametersUtil.ParametersNameList(sIParam, lang) + "];}\n";
				}
			}
			else
			{
				if ("vbnet".Equals(lang))
				{
					sBody = "Set\n " + delegateName + "." + sIMethod + "=value\nEnd Set\n";
					sBody += "Get\n Return " + delegateName + "." + sIMethod + "\nEnd Get\n";
				}
				else if ("csharp".Equals(lang))
				{
					sBody = "set{ " + delegateName + "." + sIMethod + "=value;}\n";
					sBody += "get{ return " + delegateName + "." + sIMethod + ";}\n";
				}
			}
			return sBody;
		}

		/// <summary>
		/// Builds a forwarding call "delegate.member(names)" using the parameter names from
		/// ParametersNameList. VB prefixes Return unless isSub, C# prefixes return unless ret is
		/// void, and Delphi assigns to result and wraps the call in begin/end. Example for C# with
		/// delegate "inner", member "Foo" and ret "int": "return inner.Foo(...);\n".
		/// </summary>
		public static string GetDelegateMethodBody(string lang, string delegateName, string sIMethod, string sIParam, string ret, bool isSub)
		{
			string sBody = null;
			if ("vbnet".Equals(lang))
			{
				sBody = delegateName + "." + sIMethod + "(" + ParametersUtil.ParametersNameList(sIParam, lang) + ")\n";
				if (!isSub)
					sBody = "Return " + sBody;
			}
			else if ("delphi".Equals(lang))
			{
				sBody = delegateName + "." + sIMethod + "(" + ParametersUtil.ParametersNameList(sIParam, lang) + ");\n";
				if (!"void".Equals(ret.ToLower()))
					sBody = "result := " + sBody;
				sBody = "begin\n" + sBody + "\nend;";
			}
			else if ("csharp".Equals(lang))
			{
				sBody = delegateName + "." + sIMethod + "(" + ParametersUtil.ParametersNameList(sIParam, lang) + ");\n";
				if (!"void".Equals(ret.ToLower()))
					sBody = "return " + sBody;
			}
			return sBody;
		}

		/// <summary>
		/// Sets a property through PropertyFactory and turns its status code into a bool. A
		/// negative code throws and lands in the catch, which gives false; 0 (value already
		/// present) and positive (value changed) are only traced, and both give true.
		/// </summary>
		public static bool SetProperty(Entity entity, string propName, string propValue)
		{
			bool res = false;
			try
			{
				int state = PropertyFactory.SetPropertyValue(entity,propName,propValue);
				if (state < 0)
					throw new Exception("Cannot set property " + propName + "=" + propValue);
				else if (state == 0)
				{
					if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) Tracer.Trace(Tracer.INFO,"PROP had set",propName + "=" + propValue);
				}
				else
				{
					if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) Tracer.Trace(Tracer.INFO,"PROP set",propName + "=" + propValue);
				}
				res = true;
				return res;
			}
			catch (Exception e)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) Tracer.Trace(Tracer.ERROR, e);
				return res;
			}
		}

		/// <summary>
		/// Collects operations, properties, indexers and events declared directly on the entity.
		/// For an interface every such member is taken; for a class, only members whose $abstract
		/// is exactly "True". Inherited members are not included here; ProcessInterface reaches
		/// them by walking the generalization links.
		/// </summary>
		public static ICollection<Entity> GetAbstractMembers(Entity iface)
		{
			List<Entity> abstracts = new List<Entity>();
			bool isIface = IsInterface(iface);
			foreach ( Entity ent in new EntityEnumerationAdapter(iface.childEntities()) )
			{
				string type = ent.getPropertyValue("$registrationClass");
				if ("rc:Operation".Equals(type) || "rc:Property".Equals(type) || "rc:Indexer".Equals(type) || "rc:Event".Equals(type))
				{
					if (isIface || bool.TrueString.Equals(ent.getPropertyValue("$abstract")))
						abstracts.Add(ent);
				}
			}
			return abstracts;
		}

		/// <summary>
		/// Interfaces are always abstract. Class and AssociationClass count only when $abstract
		/// equals "True", and every other kind, structs included, is reported as not abstract.
		/// </summary>
		public static bool IsAbstract(Entity iface)
		{
			if (IsInterface(iface))
				return true;
			else if (IsClass(iface))
			{
				string abstractVal = iface.getPropertyValue("$abstract");
				if (bool.TrueString.Equals(abstractVal))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the destination of the first generalization link whose target is an Entity, or
		/// null when the entity is null or has no such link.
		/// </summary>
		public static Entity GetBaseEntity(Entity entity)
		{
			if (entity == null) return null;
			EntityEnumeration children = entity.childEntities();
			while (children.hasMoreElements())
			{
				Entity child = children.next();
				if ("rc:sc:GeneralizationLink".Equals(child.getPropertyValue("$registrationClass")))
				{
					Entity overClass = ((Link)child).Destination as Entity;
					if (overClass != null)
						return overClass;
				}
			}
			return null;
		}

		public static bool IsInterface(Entity entity)
		{
			string type = entity.getPropertyValue("$registrationClass");
			return "rc:Interface".Equals(type);
		}

		public static bool IsClass(Entity entity)
		{
			string type = entity.getPropertyValue("$registrationClass");
			// AssociationClass is treated as a class too, so abstract association classes qualify
			// as proxy sources.
			return "rc:Class".Equals(type) || "rc:AssociationClass".Equals(type);
		}

		public static bool IsStruct(Entity entity)
		{
			string type = entity.getPropertyValue("$registrationClass");
			return "rc:Struct".Equals(type);
		}

		public static bool IsEvent(Entity entity)
		{
			string type = entity.getPropertyValue("$registrationClass");
			return "rc:Event".Equals(type);
		}

		public static bool IsOperation(Entity entity)
		{
			string type = entity.getPropertyValue("$registrationClass");
			return "rc:Operation".Equals(type);
		}

		/// <summary>
		/// Creates the proxy members for one abstract type and then recurses into its bases. The
		/// container language drives code generation, while the source type's language is used to
		/// normalise its parameter lists. Any error leads to a false result: some checks return at
		/// once, while body and property failures only clear ret and processing continues.
		/// </summary>
		protected bool ProcessInterface(ArrayList antiLoop, Entity iface,
			string delegateName, string comment)
		{
			bool ret = true;
			string lang = Container.getPropertyValue("$language");
			string ifaceLang = iface.getPropertyValue("$language");
			try
			{
				if (!IsAbstract(iface))
				{
					AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_abstract", iface.getPropertyValue("$name")), "");
					return false;
				}
				foreach ( Entity ifaceChild in GetAbstractMembers(iface) )
				{
					string kind = ifaceChild.getPropertyValue("$registrationClass");
					string sIVisibility = PUBLIC;
					// Interface members are implemented as public; members of an abstract class
					// keep their declared visibility.
					if (!IsInterface(iface))
						sIVisibility = ifaceChild.getPropertyValue("@visibility");
					bool isIOperation = IsOperation(ifaceChild);
					string sIName = ifaceChild.getPropertyValue("$name");
					string sIParam = ifaceChild.getPropertyValue("$Params");
					string sGenericParams = ifaceChild.getPropertyValue("$generic_parameters_text");
					sIParam = ParametersUtil.CorrectParametersList(Container, sIParam, true, ifaceLang);
					string sIReturn = ifaceChild.getPropertyValue("$typeName");
					// The return type falls back from $typeName to $shortType when the first is
					// empty.
					if (sIReturn == null || sIReturn.Length == 0)
					{
						string shortType = ifaceChild.getPropertyValue("$shortType");
						if (shortType != null && shortType.Length > 0)
							sIReturn = shortType;
					}
					// When an operation comes from a different namespace than the container,
					// $ReturnTypeName is preferred if present.
					if (isIOperation && !((Entity)iface).getPropertyValue("$Namespace").Equals(Container.getPropertyValue("$Namespace")))
					{
						string delegateReply = ifaceChild.getPropertyValue("$ReturnTypeName");
						if (delegateReply != null && delegateReply.Length > 0)
							sIReturn = delegateReply;
					}
					if ("vbnet".Equals(lang) && bool.TrueString.Equals(ifaceChild.getPropertyValue("$issubroutine")))
						sIReturn = "void";
					if ("delphi".Equals(lang))
					{
						if (sIReturn == null || sIReturn.Length == 0)
							sIReturn = "void";
					}
					// The return type is resolved against the container's project, so later
					// comparisons use the same names as the container's own members.
					sIReturn = SciNames.LookupTypeByLocalName(sIReturn, Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciElement(Container).Project);
					bool isIsub = false;
					bool isDefault = false;
					if ("vbnet".Equals(lang))
					{
						isIsub = isIOperation && (bool.TrueString.Equals(ifaceChild.getPropertyValue("$issubroutine")) || "void".Equals(sIReturn));
						isDefault = bool.TrueString.Equals(ifaceChild.getPropertyValue("$default"));
						// VB and Delphi express a C#-style "this" indexer as a default property
						// named Item. The C# branch below does the reverse, turning an Item
						// property into a "this" indexer.
						if ("rc:Indexer".Equals(kind) && "this".Equals(sIName))
						{
							sIName = "Item";
							isDefault = true;
							kind = "rc:Property";
						}
					}
					else if ("delphi".Equals(lang))
					{
						isIsub = isIOperation && "void".Equals(sIReturn);
						if ("rc:Indexer".Equals(kind) && "this".Equals(sIName))
						{
							sIName = "Item";
							isDefault = true;
							kind = "rc:Property";
						}
					}
					else if ("csharp".Equals(lang) && "rc:Property".Equals(kind) && "Item".Equals(sIName))
					{
						sIName = "this";
						kind = "rc:Indexer";
					}
					string qualifiedMethod = null;
					// For interfaces, builds the explicit-implementation name: the qualified
					// interface name, or its bare $name when no matching code element is found,
					// plus the member name, for example "Ns.IFoo.Bar".
					if (IsInterface(iface))
					{
						SciElement sciIface = Code.SciModelBridge.FindSciElement(iface);
						qualifiedMethod = ((Entity)iface).getPropertyValue("$name");
						if (sciIface != null)
							qualifiedMethod = sciIface.QualifiedName;
						qualifiedMethod = qualifiedMethod + "." + sIName;
					}
					bool same = false;
					bool nameConflict = false;
					// Scans the container's members. Members of another kind are recorded in
					// childAttrs only for name-clash checks; members of the same kind are compared
					// by name and parameter types.
					EntityEnumeration childs = Container.childEntities();
					ArrayList childMethods = new ArrayList();
					ArrayList childAttrs = new ArrayList();
					while (childs.hasMoreElements())
					{
						Entity child = childs.next();
						if (!kind.Equals(child.getPropertyValue("$registrationClass")))
						{
							string name = child.getPropertyValue("$name");
							if (name != null)
								childAttrs.Add(name);
							continue;
						}
						string childName = child.getPropertyValue("$name");
						string childParams = child.getPropertyValue("$Params");
						if (childName != null)
						{
							childParams = ParametersUtil.CorrectParametersList(Container, childParams, true, lang);
							//name compare - also hack for overloading problems in vb.NET
							// CSV-6566 Overloading problem in VBNET requires the check to be moved into the delegate case
							if ("vbnet".Equals(lang))
							{
								if (childName.Equals(sIName))
								{
									// Records same-named VB members with identical parameter types
									// so the numbering step below can avoid their names.
									string types1 = ParametersUtil.ParametersTypeList(Container, sIParam, true);
									string types2 = ParametersUtil.ParametersTypeList(Container, childParams, true);
									if (types1.Equals(types2))
										childMethods.Add(childName);
								}
								// A VB member that declares an Implements clause is compared by
								// that clause instead of by its own name.
								string implements = child.getPropertyValue("$MethodImplementsText");
								if (implements != null && implements.Trim().Length > 0)
								{
									childName = implements.Trim();
								}
							}
							// A match is either a dotted name that equals or ends the qualified
							// interface member name, or a plain name equal to the member name.
							// Equal parameter types (flag true) mean the member already exists;
							// types that are equal only with the flag false mark a conflict.
							if (childName.IndexOf('.') > 0 && (childName.Equals(qualifiedMethod) || (qualifiedMethod != null && qualifiedMethod.EndsWith("." + childName))) || childName.Equals(sIName))
							{
								string types1 = ParametersUtil.ParametersTypeList(Container, sIParam, true);
								string types2 = ParametersUtil.ParametersTypeList(Container, childParams, true);
								if (types1.Equals(types2))
									same = true;
								else
								{
									types1 = ParametersUtil.ParametersTypeList(Container, sIParam, false);
									types2 = ParametersUtil.ParametersTypeList(Container, childParams, false);
									if (types1.Equals(types2))
										nameConflict = true;
								}
							}
							// do not check further overridings - risk of overloadings
							if (same)
							{
								// check members return type
								string creturn = child.getPropertyValue("$typeName");
								if (creturn == null || creturn.Length == 0)
								{
									string shortType = ifaceChild.getPropertyValue("$shortType");
									if (shortType != null && shortType.Length > 0)
										creturn = shortType;
									else
										creturn = "void";
								}
								if (isIOperation && !((Entity)iface).getPropertyValue("$Namespace").Equals(Container.getPropertyValue("$Namespace")))
								{
									// delegates and the like
									string childDelegateReply = child.getPropertyValue("$ReturnTypeName");
									if (childDelegateReply != null)
										creturn = childDelegateReply;
								}
								creturn = SciNames.LookupTypeByLocalName(creturn, Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciElement(Container).Project);
								// An existing member with the same return type means nothing needs
								// to be created. For an abstract class a differing return type is
								// fatal; for an interface it is downgraded to a name conflict,
								// which later produces an explicit implementation.
								if (sIReturn.Equals(creturn))
								{
									break; // candidate found
								}
								else if (!IsInterface(iface))
								{
									AddError
										(TempletErrorType.Executor,
										 DPResources.GetString("$error_proxy_return_conflict", sIName, kind, sIReturn, creturn), ""
										);
									return false;
								}
								same = false;
								nameConflict = true;
							}
						}
					}
					if (!same)
					{
						// New members are described by a hashtable attached to an entity template
						// under "ElementProperties"; createChildEntity reads the values from it.
						Entity template = Container.getModel().createEntityTemplate();
						Hashtable props = new Hashtable();
						template.setObjectPropertyValue("ElementProperties", props);
						// A clash with a member of another kind is resolved by explicit
						// implementation for interfaces, but is an error for abstract classes.
						if (!nameConflict && childAttrs.Contains(sIName))
						{
							if (IsInterface(iface))
								nameConflict = true;
							else
							{
								AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_name_conflict", sIName, kind), "");
								return false;
							}
						}
						if (!nameConflict || "vbnet".Equals(lang))
						{
							//parameterized property is the name of child members - for vb.net add a number
							//property name conflict can only be for vb.net
							if ("vbnet".Equals(lang) && childMethods.Contains(sIName))
							{
								// VB resolves overload clashes by appending a number. For example,
								// if "Foo" is taken the name becomes "Foo1", or "Foo2" when "Foo1"
								// is also taken.
								int number = 1;
								while (true)
								{
									if (!childMethods.Contains(sIName + number))
									{
										sIName = sIName + number;
										break;
									}
									number++;
								}
							}
							props["$name"] = sIName;
						}
						else
							props["$name"] = qualifiedMethod;
						// A member gets either the subroutine flag or a return type, never both.
						if (isIsub)
							props["$issubroutine"] = bool.TrueString;
						else
							props["$typeName"] = sIReturn;
						if (sIParam != null && sIParam.Length > 0)
							props["$Params"] = sIParam;
						// Only properties and indexers carry getter and setter flags; Delphi also
						// copies the accessor references.
						if (!isIOperation && !IsEvent(ifaceChild))
						{
							props["$Setter"] = ifaceChild.getPropertyValue("$Setter");
							props["$Getter"] = ifaceChild.getPropertyValue("$Getter");
							if ("vbnet".Equals(lang))
							{
								if (isDefault)
									props["$default"] = bool.TrueString;
							}
							if ("delphi".Equals(lang))
							{
								props["setterReference"] = ifaceChild.getPropertyValue("setterReference");
								props["getterReference"] = ifaceChild.getPropertyValue("getterReference");
							}
						}
						if (IsEvent(ifaceChild))
						{
							// event code template does not fit in this scheme
							if (nameConflict)
							{
								if ("csharp".Equals(lang))
								{
									string empty = "add{}\nremove{}\n";
									props["$Body"] = empty;
								}
							}
						}
						// vb.net can have the same method names for overloading
						if (!nameConflict || "vbnet".Equals(lang))
							props["@visibility"] = sIVisibility;
						// Members that implement an abstract class are marked override; VB members
						// that implement an interface get an Implements clause naming the
						// qualified member.
						if (IsClass(iface))
							props["$Override"] = bool.TrueString;
						if (IsInterface(iface) && "vbnet".Equals(lang))
							props["$MethodImplementsText"] = qualifiedMethod;
						if (sGenericParams != null)
							props["$generic_parameters_text"] = sGenericParams;
						// bugfix for got "default" property ok for interface, here we have a class
						// and vb.net wants the attribute to NOT be a default one
						// another bugfix for vb.net is that here is the name "this" which is invalid
						string sName = null;
						// The real name is put back into props right after creation, so the later
						// checks compare against it, and it is then applied to the created entity
						// through SetProperty.
						if (IsClass(iface) && "vbnet".Equals(lang))
						{
							sName = props["$name"] as string;
							props["$name"] = sName + "_hacked_vb_name";
						}
						Entity result = null;
						try
						{
							result = Container.createChildEntity(kind, template);
						}
						catch (VetoException)
						{
							//ignore - fails on delphi, but works
						}
						if (sName != null)
							props["$name"] = sName;
						// A member that could not be created stops all processing with an error.
						if (result == null)
						{
							AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_create_member", props["$name"] as string, kind), "");
							return false;
						}
						if (sName != null && !SetProperty(result, "$name", sName))
						{
							AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_set_property", "$name",sName,"rc:Operation"), "");
							ret = false;
						}
						if (!CheckTemplateDone(result, props))
							ret = false;
						// Indexer requires stuffing because of discrepancies with the defaultized property in .NET
						//   "this" needs getter and setters
						if (!IsEvent(ifaceChild))
						{
							// Events keep whatever body the template produced, apart from the C#
							// conflict case above. Every other member has its parameters reapplied
							// and a body written.
							if (sIParam != null && sIParam.Length > 0)
							{
								//hack because of database updates save the parameters - normally they are somewhere in/between some generic code updates
								// But since the updating code behaviour could change between releases it must be done here
								SetProperty(result , "$Params" , sIParam);
							}

							string sBody;
							if (delegateName != null)
							{
								if (isIOperation)
								{
									sBody = GetDelegateMethodBody(lang, delegateName, sIName, sIParam, sIReturn, isIsub);
								}
								else
								{
									sBody = GetDelegatePropertyBody(lang, delegateName, sIName, sIParam, sIReturn, isIsub, isDefault);
								}
							}
							else
							{
								// For stub bodies, a structure-typed or enum-typed member gets a
								// concrete default instead of null, for example "new Ns.Point()"
								// or "(Ns.Color)0" in C#.
								string valueType = null;
								SciElement member = Code.SciModelBridge.FindSciElement(ifaceChild);
								SciType memType = null;
								if (member is SciFunction)
									memType = ((SciFunction)member).ReturnType;
								else if (member is SciCompoundMember)
									memType = ((SciCompoundMember)member).Type;
								if (memType != null)
								{
									SciElement sciType = memType.ReferencedElement;
									if (sciType != null)
									{
										if (sciType.Kind == SciElementKind.sekStructure)
										{
											if ("vbnet".Equals(lang))
												valueType = "New " + sciType.QualifiedName;
											else if ("delphi".Equals(lang))
												valueType = "Create " + sciType.QualifiedName;
											else
												valueType = "new " + sciType.QualifiedName + "()";
										}
										else if (sciType.Kind == SciElementKind.sekEnumType)
										{
											if ("vbnet".Equals(lang))
												valueType = "CType(0," + sciType.QualifiedName + ")";
											else if ("delphi".Equals(lang))
												valueType = sciType.QualifiedName + "(0)";
											else
												valueType = "(" + sciType.QualifiedName + ")0";
										}
									}
								}
								if (isIOperation)
								{
									sBody = GetStubMethodBody(lang, comment, sIReturn, isIsub, valueType);
								}
								else
								{
									sBody = GetStubPropertyBody(lang, comment, sIReturn, valueType);
								}
							}
							if (!SetProperty(result, "$Body", sBody))
							{
								AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_set_property", "$Body",sBody,"rc:Operation"), "");
								ret = false;
							}
						}
					}
				}
				// After the members, every generalization target not yet in antiLoop is processed
				// with the same delegate and comment, and its result is ANDed into ret. The list
				// stops any base from being visited twice, which also protects against cycles.
				EntityEnumeration ifaceParents = iface.childEntities();
				while (ifaceParents.hasMoreElements())
				{
					Entity ifaceParent = ifaceParents.next();
					if ("rc:sc:GeneralizationLink".Equals(ifaceParent.getPropertyValue("$registrationClass")))
					{
						Entity overClass = ((Link)ifaceParent).Destination as Entity;
						if (overClass != null && !antiLoop.Contains(overClass))
						{
							antiLoop.Add(overClass);
							ret &= ProcessInterface(antiLoop, overClass, delegateName, comment);
						}
					}
				}
			}
			catch (Exception e)
			{
				// Exceptions are traced and also reported as an executor error that includes the
				// message and stack trace.
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) Tracer.Trace(Tracer.ERROR, e);
				AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_exception", e.Message + "\n" + e.StackTrace), "");
				return false;
			}
			return ret;
		}

		/// <summary>
		/// Starts the recursion with an empty visited list.
		/// </summary>
		protected bool ProcessInterface(Entity iface, string delegateName, string comment)
		{
			return ProcessInterface(new ArrayList(), iface, delegateName, comment);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		protected bool CheckTemplateDone(Entity result, Hashtable template)
		{
			bool ret = CheckProperty("$name", result, template);
			CheckProperty("$issubroutine", result, template);
			CheckProperty("$typeName", result, template);
			CheckProperty("$Params", result, template);
			CheckProperty("$Setter", result, template);
			CheckProperty("$Getter", result, template);
			CheckProperty("$default", result, template);
			CheckProperty("$Body", result, template);
			return ret;
		}

		/// <summary>
		/// Properties that are absent from the template, or are not strings there, are skipped and
		/// count as matching. Any other value must equal the created entity's value exactly,
		/// otherwise an error is added and false is returned.
		/// </summary>
		protected bool CheckProperty(string property, Entity result, Hashtable template)
		{
			string template_value = template[property] as string;
			if (template_value != null)
			{
				string real_value = result.getPropertyValue(property);
				if (!template_value.Equals(real_value))
				{
					string real_class = result.getPropertyValue("$registrationClass");
					AddError(TempletErrorType.Executor, DPResources.GetString("$error_proxy_notequal_property", property, template_value, real_class, real_value), "");
					if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
						Tracer.Trace(Tracer.WARNING, "PROP real", property + "=" + real_value + " should be " + template_value);
					return false;
				}
			}
			return true;
		}
	}
}
