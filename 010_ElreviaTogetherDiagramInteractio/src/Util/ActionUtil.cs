/*
 * Static helpers for interaction-diagram actions that answer model questions about links, messages
 * and object elements. They tell whether an element is an operation, which class an object
 * instantiates through a Dependency Link, whether one class inherits another, and how an
 * operation's signature is written. A message's "@Operation" property holds a signature either
 * plainly or as a template wrapped in single quotes, and GetTemplate, IsValidTemplate and
 * GetSignatureFromTemplate convert between the two forms. RebindMessages and
 * UnlinkMessagesForObject use these helpers to rewrite "@Operation" on each message that
 * CollectMessagesToObject returns for an object. They swallow VetoException per message, so one
 * refused change does not stop the rest.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DiagramInteraction.Actions;
using Elrevia.Together.DiagramInteraction.Signature;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;
namespace Elrevia.Together.DiagramInteraction.Util
{
    public sealed partial class ActionUtil
	{
        /// <summary>
        /// Private constructor, so code outside the class cannot create instances; every member
        /// shown here is static.
        /// </summary>
        private ActionUtil()
		{
		}

		/// <summary>
		/// True only when the link is not null and its Destination passes IsOperation; a null link
		/// gives false.
		/// </summary>
		public static bool IsLinkSupplierOperation(Link link)
		{
			bool result = false;
			if (link != null)
			{
				result = ActionUtil.IsOperation(link.Destination);
			}
			return result;
		}

		/// <summary>
		/// Classifies by the meta type that MetaInfoUtils reports: accessors, constructors,
		/// destructors and design operations all count as operations, while null or any other meta
		/// type gives false.
		/// </summary>
		public static bool IsOperation(Element operation)
		{
			bool result = false;

			if (operation != null)
			{
				MetaInfo minfo = MetaInfoUtils.GetMetaInfo(operation);
				switch (minfo.TheMetaType)
				{
				case "mt:Accessor":
				case "mt:Operation":
				case "mt:Constructor":
				case "mt:Destructor":
				case "mt:design:Operation":
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns null unless the element is an Entity whose Destination is also an Entity;
		/// otherwise it returns the nearest ancestor of that destination whose metaclass is
		/// "Object", or null if there is none.
		/// </summary>
		public static Entity GetObjectElementForLink(Element objElement)
		{
			Entity result;

			result = null;
			Entity link = objElement as Entity;
			if (link != null)
			{
				Entity dest = link.Destination as Entity;
				if (dest != null)
				{
					Entity owner = ModelSearchHelper.FindParentByMetaclass(dest, "Object");
					result = owner;
				}
			}
			return result;
		}

		/// <summary>
		/// Destination side: finds the Object above the link's destination, then the class that
		/// object instantiates; null if either step finds nothing.
		/// </summary>
		public static Entity GetClassObjectForLink(Entity link)
		{
			Entity result;

			result = null;
			Entity instElement = ActionUtil.GetObjectElementForLink(link);
			if (instElement != null)
			{
				result = GetInstantiatedClass(instElement);
			}
			return result;
		}

		/// <summary>
		/// Source-side counterpart of GetClassObjectForLink: the Object is searched for among the
		/// ancestors of the link itself rather than of its destination.
		/// </summary>
		public static Entity GetSourceClassObjectForLink(Entity link)
		{
			Entity result;

			result = null;
			Entity instElement = ModelSearchHelper.FindParentByMetaclass(link, "Object");
			if (instElement != null)
			{
				result = ActionUtil.GetInstantiatedClass(instElement);
			}
			return result;
		}

		public static Entity GetOperationForLink(Entity link)
		{
			Entity result;

			result = null;
			// opId stays -1 when "@OperationId" is missing, blank or not an integer, and that
			// value is still passed to findElement; "42", for example, looks up element 42.
			int opId = - 1;
			string opIdString = link.getPropertyValue("@OperationId");
			if (opIdString != null && opIdString.Trim().Length > 0)
			{
				try
				{
					opId = int.Parse(opIdString);
				}
				catch (Exception)
				{
				}
			}
			result = ModelAccess.getInstance().findElement(opId) as Entity;
			return result;
		}

		/// <summary>
		/// Starts the recursive walk with an empty visited set.
		/// </summary>
		internal static bool IsInherit(Entity class1, Entity class2)
		{
			return ActionUtil.IsInherit(class1, class2, new Hashset());
		}

		/// <summary>
		/// Depth-first search up Generalization and Implementation links from class1; the classes
		/// set records visited classes, so a cyclic hierarchy or a class reached twice returns
		/// false instead of recursing forever.
		/// </summary>
		private static bool IsInherit(Entity class1, Entity class2, Hashset classes)
		{
			bool result = false; ;
			if (classes.Contains(class1))
			{
				return false;
			}

			classes.Add(class1);
			EntityEnumeration children = class1.childEntities();

			while (children.hasMoreElements())
			{
				Entity child = children.next();
				string mt= (child.getUniqueName()).getMetaclass();
				if (( mt== "Generalization Link") || (mt == "Implementation Link"))
				{
					Entity supertype = child.Destination as Entity;
					if (supertype != null)
					{
						// A direct hit ends the search; otherwise it recurses into the supertype,
						// sharing the visited set, and stops at the first branch that reaches
						// class2.
						result = class2.Equals(supertype);

						if (((result)))
						{
							result = true;
						}
						else
						{
							result = ActionUtil.IsInherit(supertype, class2, classes);
						}
						if (result)
						{
							break;
						}
					}
				}
			}

			// When no explicit link reaches class2, class2 still counts as a supertype if it
			// equals the class that ModelSearchHelper.FindBaseSuperClass returns for class1.
			if (!(result))
			{
				Entity baseSuperClass = ModelSearchHelper.FindBaseSuperClass(class1);
				result = class2.Equals(baseSuperClass);
			}

			return result;
		}
		/// <returns> return is never null  </returns>
		public static string GetDesignOperationSignature(Element element, bool includeType)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			string name = entity.getPropertyValue("$qualified_name");
			int idx = name.IndexOf("(");
			if (idx > 0)
			{
				string param = name.Substring(idx);
				string qualifiedName = name.Substring(0, (idx) - (0));
				int nameIdx = qualifiedName.LastIndexOf(".");
				// A dot at position 0 or at the end does not count, and the full qualified name,
				// parameters included, is kept as it is.
				if (nameIdx > 0 && nameIdx < qualifiedName.Length - 1)
				{
					name = qualifiedName.Substring(nameIdx + 1, (qualifiedName.Length) - (nameIdx + 1));
					name = name + param;
				}
			}
			else
			{
				string qualifiedName = name;
				int nameIdx = qualifiedName.LastIndexOf(".");
				if (nameIdx > 0 && nameIdx < qualifiedName.Length - 1)
				{
					name = qualifiedName.Substring(nameIdx + 1, (qualifiedName.Length) - (nameIdx + 1));
				}
			}
			if (includeType)
			{
				string retVal = entity.getPropertyValue("$ReturnTypeName");
				// A blank return type adds no ":" suffix.
				if (retVal != null && retVal.Trim().Length > 0)
				{
					name = name + ":" + retVal;
				}
			}
			return name;
		}

		/// <summary>
		/// Source-code operations, marked by "$isSourceCode" equal to exactly "True" (a
		/// case-sensitive compare with Boolean.TrueString), take their signature from
		/// SignatureProcessor; all others get the design form with the return type.
		/// </summary>
		public static string GetOperationSignature(Element element)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			if (System.Boolean.TrueString==entity.getPropertyValue("$isSourceCode"))
			{
				return GetSciOperationSignature(entity);
			}
			else
			{
				return GetDesignOperationSignature(entity, true);
			}
		}

		/// <summary>
		/// The signature of a source-code operation, as its language's helper makes it.
		/// </summary>
		private static string GetSciOperationSignature(Entity entity)
		{
			return SignatureProcessor.Instance.GetOperationSignature(entity, true, true);
		}

		/// <summary>
		/// A template, after trimming, starts and ends with a single quote and has at least one
		/// character between them; "''" and null are not templates.
		/// </summary>
		public static bool IsValidTemplate(string template)
		{
			bool result = false;
			if (template != null)
			{
				template = template.Trim();
				if (template.Length > 2 && template.StartsWith("'") && template.EndsWith("'"))
				{
					result = true;
				}
			}
			return result;
		}

		public static string GetTemplate(string signature)
		{
			return "'" + signature + "'";
		}

		/// <summary>
		/// Template of a method's full signature as SignatureProcessor builds it, the same form
		/// that GetSciOperationSignature returns.
		/// </summary>
		public static string GetTemplate(Entity method)
		{
			return ActionUtil.GetTemplate(SignatureProcessor.Instance.GetOperationSignature(method, true, true));
		}

		/// <returns> return is never null  </returns>
		public static string GetSignatureFromTemplate(string template)
		{
			string result = "";
			if (ActionUtil.IsValidTemplate(template))
			{
				result = template.Substring(1, (template.Length - 1) - (1));
			}
			return result;
		}

		/// <summary>
		/// Scans the element's children for the first non-deleted Dependency Link whose Destination
		/// is a non-deleted operation, and returns that operation; null when the element is not an
		/// Entity or nothing matches.
		/// </summary>
		public static Entity FindBindedOperation(Element element)
		{
			Entity result = null;
			Entity owner = element as Entity;
			if (owner != null)
			{
				EntityEnumeration children = owner.children();
				while (children.hasMoreElements() && result == null)
				{
					Entity child = children.next();
					if (!child.isDeleted() && "Dependency Link".Equals((child.getUniqueName()).getMetaclass()))
					{
						Element e = child.Destination;
						if (e != null && ActionUtil.IsOperation(e) && !e.isDeleted())
						{
							result = e as Entity;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Only messages ending on an Activation count: the Object owning that activation is found,
		/// then the class it instantiates; any other destination gives null.
		/// </summary>
		public static Entity GetInstantiatedClassForMessageLink(Entity link)
		{
			Entity result = null;
			if (link != null)
			{
				Entity instObject = null;
				Entity dest = link.Destination as Entity;
				if (dest != null)
				{
					string meta = (dest.getUniqueName()).getMetaclass();
					if ("Activation".Equals(meta))
					{
						instObject = ModelSearchHelper.FindParentByMetaclass(dest, "Object");
					}
				}
				if (instObject != null)
				{
					result = GetInstantiatedClass(instObject);
				}
			}
			return result;
		}

		/// <summary>
		/// check if message that links to the class object will be invalid, rebind messages to operations of the class object. </summary>
		/// <param name="objectElement">  </param>
		public static void RebindMessages(Entity objectElement, Entity clazz)
		{
			System.Collections.IList messages=(InteractionModelUtil.CollectMessagesToObject(objectElement));
			foreach(Entity message in messages) 
			{
				if (message != null && !message.isDeleted())
				{
					string opSignature = message.getPropertyValue("@Operation");
					if (opSignature != null && opSignature.Trim().Length != 0)
					{
						bool isTempl = false;
						if (ActionUtil.IsValidTemplate(opSignature))
						{
							opSignature = ActionUtil.GetSignatureFromTemplate(opSignature);
							isTempl = true;
						}
						Entity op = SignatureProcessor.Instance.FindMethod(opSignature, clazz);
						// A VetoException rejects only this message's change, and the loop moves
						// on to the next message.
						try
						{
							if (op != null)
							{
								message.setPropertyValue("@Operation", opSignature);
							}
							else if (!isTempl)
							{
								message.setPropertyValue("@Operation", ActionUtil.GetTemplate(opSignature));
							}
						}
						catch (VetoException)
						{
						}
					}
				}
			}
		 
		}

		/// <summary>
		/// check if message that links to the class object will be invalid, rebind messages to operations of the class object. </summary>
		/// <param name="objectElement">  </param>
		public static void RebindMessages(Entity objectElement)
		{
			// Uses the class the object currently instantiates, which is null when it has none.
			Entity clazz = GetInstantiatedClass(objectElement);
			RebindMessages(objectElement, clazz);
		}

		public static void UnlinkMessagesForObject(Entity entity, bool clearPropertyOnObject, bool cancelable)
		{
			if (entity == null)
			{
				return;
			}
			
			Hashset toMakeName = new Hashset();
			Hashset toMakeTemplate = new Hashset();
			
			// Once ApplyForAllMessages sets presetForAll, no further dialogs appear, and the last
			// savetext choice applies to every remaining bound message.
			bool presetForAll = false;
			bool savetext = false;
			bool cancel = false;
			System.Collections.IList lst=InteractionModelUtil.CollectMessagesToObject(entity);
			foreach(Entity message in lst)
			{
				if (message != null && !message.isDeleted())
				{
					// Messages without a bound operation are skipped and keep their "@Operation".
					Entity bindedOp = ActionUtil.FindBindedOperation(message);
					if (bindedOp != null)
					{
						if (!presetForAll)
						{
							UnlinkClassDialog unlinkDlg = new UnlinkClassDialog(message, cancelable);
							if (DialogResult.OK == unlinkDlg.ShowDialog())
							{
								savetext = unlinkDlg.SaveTextRequested;
								presetForAll = unlinkDlg.ApplyForAllMessages;
							}
							else
							{
								cancel = true;
								break;
							}
						}
						if (savetext)
						{
							toMakeTemplate.Add(message);
						}
						else
						{
							toMakeName.Add(message);
						}
					}
				}
			}
			
			if (!cancel)
			{
				// The current "@Operation" text is wrapped in quotes, so it is kept as a template
				// with no binding.
				foreach(Entity message in toMakeTemplate)
				{
					string opTemplate=ActionUtil.GetTemplate(message.getPropertyValue("@Operation"));
					try
					{
					message.setPropertyValue("@Operation", opTemplate);
					}catch (VetoException)
					{
					}
				}
				foreach(Entity message in toMakeName)
				{
					try
					{
						message.setPropertyValue("@Operation", null);
					}
					catch (VetoException)
					{
					}
				}
				// "$Instantiates" is cleared to an empty string only when requested, after the
				// messages are rewritten.
				if (clearPropertyOnObject)
				{
					try
					{
						entity.setPropertyValue("$Instantiates", "");
					}
					catch (VetoException)
					{
					}
				}
			}
		}
        /// <summary>
        /// determine if the element can be instantiated
        /// type that are not valid to be instantiated by the stick figure 
        /// such as Package
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool CanBeInstantiateByObject(Element element)
        {
            bool result = false;
            if (element != null)
            {
                String mt = MetaInfoUtils.GetMetaType(element);
                switch (mt)
                {
                    case "mt:Class":
                    case "mt:Interface":
                    case "mt:Struct":
                    case "mt:Delegate":
                    case "mt:Module":
                    case "mt:Enum":
                    case "mt:design:Class":
                    case "mt:design:Interface":
                    case "mt:design:AssociationClass":
                        result = true;
                        break;
                }
            }
            return result;
        }

		/// <summary>
		/// Writes the unique-name IDs of the link's Source and Destination into client and
		/// supplier; a null endpoint leaves the caller's preset value untouched.
		/// </summary>
		internal static void ResolveParticipants(Entity link, ref int client, ref int supplier)
		{
			Element endpoint1 = link.Source;
			if (endpoint1 != null)
			{
				client = (link.Source.getUniqueName()).getID();
			}
			Element endpoint2 = link.Destination;
			if (endpoint2 != null)
			{
				supplier = (link.Destination.getUniqueName()).getID();
			}
		}
	
		public static Entity GetInstantiatedClass(Element element)
		{
			Entity instantiation;

			return ActionUtil.GetInstantiatedClass(element, out instantiation);
		}

		/// <summary>
		/// Returns the Destination of the first non-deleted child that passes CheckInstantiatesLink
		/// and puts that child in instantiationLink; both are null when nothing is found, and later
		/// matching links are ignored.
		/// </summary>
		public static Entity GetInstantiatedClass(Element element, out Entity instantiationLink)
		{
			Entity clazz = null;
			instantiationLink = null; 

			Entity entity = ModelSearchHelper.GetEntity(element);
			if (entity != null)
			{
				EntityEnumeration children = entity.children();

				while (children.hasMoreElements())
				{
					Entity child = children.next();
					if (!child.isDeleted() && CheckInstantiatesLink(child) == true)
					{
						clazz = child.Destination as Entity;
						instantiationLink = child;
						break;
					}
				}
			}
			return clazz;
		}
	
		/// <summary>
		/// An instantiation is a Dependency Link whose Destination is a class-like element accepted
		/// by CanBeInstantiateByObject; the same metaclass with an operation as destination is the
		/// binding that FindBindedOperation looks for.
		/// </summary>
		public static bool CheckInstantiatesLink(Entity link)
		{
			bool result = false;
			if (link != null && "Dependency Link".Equals((link.getUniqueName()).getMetaclass()))
			{
				Element dest = link.Destination;
				if (dest != null)
				{
					result = CanBeInstantiateByObject(dest);
				}
			}
			return result;
		}
	}
}
