/*
 * Static helpers for the XMI 1.1 import. Lookups and registrations delegate to the single
 * ElementsStorage instance, which links xmi ids to XMIElements and to created Entities; these
 * helpers print errors and return null instead of raising. Entity creation and property setting
 * each come in Silent, Log and Throw forms over one core method, whose isThrow and isLog flags
 * pick between raising, printing or quietly returning null or false. Data-type ids are resolved to
 * qualified names, with C++ pointer and reference suffixes adjusted on import and export.
 */
using System;
using System.Collections;

namespace Elrevia.Together.XMIExchange.util
{
	
	using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;
	using VetoException = Elrevia.Together.OpenAPI3.Model.Elements.VetoException;
	using XMIElement = Elrevia.Together.XMIExchange.elements.XMIElement;
	
    /// <summary>
    /// This class provides common utils used during import of XMI 1.1 file
    /// </summary>
	public class XMIImportUtils
	{
		public const bool ADD_REF_CHAR_BY_IMPORT = true;
		public const bool REMOVE_REF_CHARS_BY_EXPORT = true;
		
		private XMIImportUtils()
		{
		}
		
        /// <summary>
        /// Returns true if XMIElement is excluded from creation
        /// </summary>
        /// <param name="element"><code>XMIElement</code> to check</param>
		public static bool isExcludedFromCreation(XMIElement element)
		{
			// Returns true for elements marked through preventCreation and for elements that
			// already have an Entity.
			return ElementsStorage.instance().isExcludedFromCreation(element);
		}

        /// <summary>
        /// Excludes <code>XMIElement</code> from creation as entity
        /// </summary>
        public static void  preventCreation(XMIElement element)
		{
			ElementsStorage.instance().preventCreation(element);
		}
		
        /// <summary>
        /// Returns number of elements in storage
        /// </summary>
        public static int getStorageElementsCount()
		{
			return ElementsStorage.instance().ElementsCount;
		}
		
        /// <summary>
        /// Replaces element with other element.
        /// Method is used to replment UMl element with DataType.
        /// </summary>
		public static void  replace(Entity oldElement, Entity newElement)
		{
			ElementsStorage.instance().replace(oldElement, newElement);
		}
		
        /// <summary>
        /// Adds Entity correspondng to XMIElement
        /// </summary>
		public static void  addRwiElement(XMIElement element)
		{
			if (element == null)
				return ;
			try
			{
				// Stores the pair under the element's current id. Storage ignores it when the id
				// or the entity is null or when either is already mapped, so the Entity must exist
				// before this call.
				ElementsStorage.instance().addRwi(element.getXMIID(), element.getRwiElement());
			}
			catch (XMIException e)
			{
				Diagnostic.printError(e);
			}
		}
		
        /// <summary>
        /// Adds XMIElement to storage
        /// </summary>
		public static void  addXMIElement(XMIElement element, XMIElement parent)
		{
			try
			{
				System.String xmiid = null;
				if (element != null)
				{
					// now we have id for every xmi element
					xmiid = element.getXMIID();
					
					// create temporary id
					if (xmiid == null)
					{
						// An element without an id gets a generated one, so it can still be stored
						// and enumerated. A null element leaves xmiid null, and storage drops it.
						xmiid = XMI11Import.getTemporaryID();
					}
				}
				ElementsStorage.instance().add(xmiid, element, parent);
			}
			catch (XMIException e)
			{
				Diagnostic.printError(e);
			}
		}
		
        /// <summary>
        /// Returns Enumeration of storage elements
        /// </summary>
		public static System.Collections.IEnumerator getEnumerator()
		{
			return ElementsStorage.instance().Enumerator;
		}
		
        /// <summary>
        /// Returns element with specified xmi id
        /// </summary>
        public static XMIElement getXMIElement(System.String xmiid)
		{
			try
			{
				// With throwError true, a missing id prints an error here and returns null. A null
				// id returns null without a message.
				return ElementsStorage.instance().get(xmiid, true);
			}
			catch (XMIException e)
			{
				Diagnostic.printError(e);
				return null;
			}
		}
		
        /// <summary>
        /// Returns Entity with specified xmi id
        /// </summary>
        public static Entity getRwiElement(System.String xmiid)
		{
			try
			{
				// Tries the cached entity first, then the element's own entity. An unknown id
				// prints an error; a known element without an entity returns null silently.
				return ElementsStorage.instance().getRwi(xmiid, true);
			}
			catch (XMIException e)
			{
				Diagnostic.printError(e);
				return null;
			}
		}
		
        /// <summary>
        /// Clear storage. Called when unloading file
        /// </summary>
		public static void  clear()
		{
			// Empties all five storage collections, the creation exclusions included, so ids from
			// a previous file no longer resolve.
			ElementsStorage.instance().clear();
		}
		
        /// <summary>
        /// Converts xmi dataType id into full qualified name of dataType
        /// </summary>
		public static System.String getDataType(System.String typeID, Entity anchor)
		{
			// An unknown typeID has already been printed as an error by getXMIElement and yields
			// null.
			XMIElement element = getXMIElement(typeID);
			if (element == null)
			{
				return null;
			}
			else if (element.getRwiElement() != null)
			{
				// An already created type is used first. Under C++ a non-primitive FQN gains " *",
				// so "Foo" becomes "Foo *", while "int" stays "int".
				System.String fqn = InterchangeUtils.getFQN(element.getRwiElement());
				if (InterchangeUtils.isCPP())
				{
					fqn = correctRefTypeCppByImport(fqn, "");
				}
				return fqn;
			}
			// dataType may be not created yet (from another xmi map ?)
			else if ("xmi:data_type".Equals(element.getRegClass()))
			{
				// The cast holds because the registration class was checked to be xmi:data_type.
				System.String typeName = ((Elrevia.Together.XMIExchange.elements.XMIDataType) element).getDataTypeName();
				if (typeName != null && typeName.Length > 0)
				{
					// cpp ref search support
					
					if (InterchangeUtils.isCPP())
					{
						// Trailing '*', ' ' and '&' are split off, so "Foo &" gives refName "Foo"
						// and refSuffix " &".
						System.String refName = typeName.TrimEnd(CPP_REF_CHARS);
						
						System.String refSuffix = typeName.Substring(refName.Length);
						Entity type = InterchangeUtils.findElementByFQN(refName, anchor);
						System.String fqn = InterchangeUtils.getFQN(type);
						// If getFQN gives null, the raw name, suffix included, is returned.
						// Otherwise correctRefTypeCppByImport turns a non-primitive FQN into FQN
						// plus " *" whatever the suffix was, and a primitive FQN keeps its suffix.
						if (fqn == null)
						{
							fqn = typeName;
						}
						else
						{
							fqn = correctRefTypeCppByImport(fqn, refSuffix);
						}
						return fqn;
					}
					
					// Outside C++, a type found by name gives its FQN; otherwise the name as
					// written is returned.
					Entity foundType = InterchangeUtils.findElementByFQN(typeName, anchor);
					if (foundType == null)
					{
						// dataType may be not imortet yet
						return typeName;
					}
					else
					{
						return InterchangeUtils.getFQN(foundType);
					}
				}
				else
				{
					// A data type with a null or empty name yields this placeholder, not the null
					// returned for unknown ids.
					return "<undefined>";
				}
			}
			else
			{
				// Elements of any other registration class are not data types and yield null.
				return null;
			}
		}
		
		public static bool canCreateChildEntity(System.String metaclass, Entity template, Entity parent)
		{
			try
			{
				// Requires a non-null parent. A VetoException counts as not allowed.
				return parent.canCreateChildEntity(metaclass, template);
			}
			catch (VetoException)
			{
				return false;
			}
		}
		
		public static Entity createChildSilent(System.String metaclass, Entity template, Entity parent)
		{
			try
			{
				// Neither prints nor raises; any XMIException becomes null.
				return createChildEntity(metaclass, template, parent, false, false);
			}
			catch (XMIException)
			{
				return null;
			}
		}

		public static Entity createChildLog(System.String metaclass, Entity template, Entity parent)
		{
			try
			{
				// Prints failures through Diagnostic.printError and returns null.
				return createChildEntity(metaclass, template, parent, false, true);
			}
			catch (XMIException)
			{
				return null;
			}
		}

		public static Entity createChildThrow(System.String metaclass, Entity template, Entity parent)
		{
			// Failures reach the caller as XMIException.
			return createChildEntity(metaclass, template, parent, true, false);
		}
		
        /// <summary>
        /// Creates child Entity.
        /// </summary>
        public static Entity createChildEntity(System.String metaclass, Entity template, Entity parent, bool isThrow, bool isLog)
		{
			// With no parent nothing can be created; isThrow raises, isLog prints, and otherwise
			// null is returned.
			if (parent == null)
			{
				if (isThrow)
				{
					throw new XMIException("xmi.import.error.cannot.create.null", metaclass);
				}
				if (isLog)
				{
					Diagnostic.printError(new XMIException("xmi.import.error.cannot.create.null", metaclass));
				}
				return null;
			}
			Entity element = null;
			try
			{
				if (parent.canCreateChildEntity(metaclass, template))
				{
					// core validation
					element = parent.createChildEntity(metaclass, template);
					
					try
					{
						// When creating a Class yields an entity registered as rc:Enum, its first
						// child is deleted. A failure there is only printed, and the created
						// element is still returned.
						if ("Class".Equals(metaclass) && element != null && "rc:Enum".Equals(element.getMetaInfo().TheRegistrationClass))
						{
							Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration elements = element.children();
							if (elements.hasMoreElements())
							{
								elements.next().delete();
							}
						}
					}
					catch (System.Exception)
					{
						Diagnostic.print("Unable to remove default elemtnt from Enumeration");
					}
				}
				else if ("Attribute".Equals(metaclass) && parent.canCreateChildEntity("rc:EnumValue", template))
				{
					// If the parent refuses an Attribute, or an rc:Attribute, but accepts
					// rc:EnumValue, an enum value is created instead.
					element = parent.createChildEntity("rc:EnumValue", template);
				}
				else if ("rc:Attribute".Equals(metaclass) && parent.canCreateChildEntity("rc:EnumValue", template))
				{
					element = parent.createChildEntity("rc:EnumValue", template);
				}
				else
				{
					if (isThrow)
					{
						// Nothing was created here, so element stays null and the flags decide how
						// this is reported.
						throw new XMIException("xmi.import.error.cannot.create", metaclass);
					}
					if (isLog)
					{
						Diagnostic.printError(new XMIException("xmi.import.error.cannot.create", metaclass));
					}
				}

			}
			catch (VetoException e)
			{
				// Only a VetoException from the model lands here. Its message goes into the raised
				// XMIException or the printed one, and element is returned as it stands.
				if (isThrow)
				{
					throw new XMIException("xmi.import.error.cannot.create.element.veto", e.Message);
				}
				if (isLog)
				{
					Diagnostic.printError(new XMIException("xmi.import.error.cannot.create.veto", e.Message));
				}
			}
			// Null means nothing was created, unless an exception was raised instead.
			return element;
		}
		
		public static bool addPropertySilent(Element element, System.String propertyName, System.String propertyValue)
		{
			try
			{
				// These three wrappers mirror the createChild ones: Silent returns false quietly,
				// Log prints, and Throw raises.
				return addProperty(element, propertyName, propertyValue, false, false);
			}
			catch (XMIException)
			{
				return false ;
			}
		}
		
		public static bool addPropertyLog(Element element, System.String propertyName, System.String propertyValue)
		{
			try
			{
				return addProperty(element, propertyName, propertyValue, false, true);
			}
			catch (XMIException)
			{
				return false ;
			}
		}

		public static bool addPropertyThrow(Element element, System.String propertyName, System.String propertyValue)
		{
			return addProperty(element, propertyName, propertyValue, true, false);
		}
		
        /// <summary>
        /// Add Property to Entity - like Documentation, ordering, etc...
        /// </summary>
		public static bool addProperty(Element element, System.String propertyName, System.String propertyValue, bool isThrow, bool isLog)
		{
			try
			{
				if (element == null)
				{
					if (isThrow)
					{
						throw new XMIException("xmi.import.error.cannot.set.property.null", propertyName);
					}
					if (isLog)
					{
						Diagnostic.printError(new XMIException("xmi.import.error.cannot.set.property.null", propertyName));
					}
					return false;
				}
				// Returns true only when canAddProperty accepts the value and addProperty
				// completes. It returns false for a null element, a rejected value or a veto.
				if (element.canAddProperty(propertyName, propertyValue))
				{
					// core validation
					element.addProperty(propertyName,propertyValue);
				}
				else
				{
					if (isThrow)
					{
						throw new XMIException("xmi.import.error.cannot.set.property2", propertyName, propertyValue);
					}
					if (isLog)
					{
						Diagnostic.printError(new XMIException("xmi.import.error.cannot.set.property2", propertyName, propertyValue));
					}
					return false;
				}
				return true;
			}
			catch (VetoException e)
			{
				if (isThrow)
				{
					throw new XMIException("xmi.import.error.cannot.set.property.veto", e.Message);
				}
				if (isLog)
				{
					// A veto is printed with printMessage, unlike the other failures, which go
					// through printError.
					Diagnostic.printMessage("xmi.import.error.cannot.set.property.veto", e.Message);
				}
			}
			return false;
		}
		
		public static bool setPropertySilent(Element element, System.String propertyName, System.String propertyValue)
		{
			try
			{
				return setPropertyValue(element, propertyName, propertyValue, false, false);
			}
			catch (XMIException)
			{
				return false ;
			}
		}
		
		public static bool setPropertyLog(Element element, System.String propertyName, System.String propertyValue)
		{
			try
			{
				return setPropertyValue(element, propertyName, propertyValue, false, true);
			}
			catch (XMIException)
			{
				return false ;
			}
		}

		public static bool setPropertyThrow(Element element, System.String propertyName, System.String propertyValue)
		{
			return setPropertyValue(element, propertyName, propertyValue, true, false);
		}
		
        /// <summary>
        /// Sets Entity's property - like Documentation, ordering, etc...
        /// </summary>
		public static bool setPropertyValue(Element element, System.String propertyName, System.String propertyValue, bool isThrow, bool isLog)
		{
			try
			{
				if (element == null)
				{
					if (isThrow)
					{
						throw new XMIException("xmi.import.error.cannot.set.property.null", propertyName);
					}
					if (isLog)
					{
						Diagnostic.printError(new XMIException("xmi.import.error.cannot.set.property.null", propertyName));
					}
					return false;
				}
				// Same flow as addProperty, but through canSetPropertyValue and setPropertyValue.
				if (element.canSetPropertyValue(propertyName, propertyValue))
				{
					// core validation
					element.setPropertyValue(propertyName,propertyValue);
				}
				else
				{
					if (isThrow)
					{
						throw new XMIException("xmi.import.error.cannot.set.property2", propertyName, propertyValue);
					}
					if (isLog)
					{
						Diagnostic.printError(new XMIException("xmi.import.error.cannot.set.property2", propertyName, propertyValue));
					}
					return false;
				}
				return true;
			}
			catch (VetoException e)
			{
				if (isThrow)
				{
					throw new XMIException("xmi.import.error.cannot.set.property.veto", e.Message);
				}
				if (isLog)
				{
					Diagnostic.printMessage("xmi.import.error.cannot.set.property.veto", e.Message);
				}
			}
			return false;
		}
		
        /// <summary>
        /// Add ref char internally to let the import process identify that passed type
        /// is a reference to type. This char should be removed at export
        /// </summary>
        public static readonly char[] CPP_REF_CHARS = new char[]{'*', ' ', '&'};
        /// <summary>
        /// These tables feed isPrimitiveCppType: exact names, names ending in " int" and the like
        /// (so "unsigned int" matches), and names starting with "long " and the like (so "long
        /// long" matches).
        /// </summary>
        public static readonly System.String[] PRIMITIVE_TYPES_TABLE = new System.String[]{"void", "byte", "bool", "char", "double", "float", "int", "long", "short"};
        public static readonly System.String[] PRIMITIVE_TYPES_TABLE1 = new System.String[]{" void", " byte", " bool", " char", " double", " float", " int", " long", " short"};
        public static readonly System.String[] PRIMITIVE_TYPES_TABLE2 = new System.String[]{"void ", "byte ", "bool ", "char ", "double ", "float ", "int ", "long ", "short "};

        /// <summary>
        /// cpp ref search support - not allowed to store ref type
        /// </summary>
		public static System.String correctRefTypeCppByImport(System.String type, System.String refSuffix)
		{
			System.String result = type;
			bool isCommonType = isPrimitiveCppType(type);
			if (!isCommonType)
			{
				// A non-primitive type always gets " *" and drops refSuffix, so ("Foo", "&") gives
				// "Foo *". A primitive type keeps the suffix, so ("int", " &") gives "int &".
				result += " *";
				Diagnostic.print(">> correctRefTypeCpp(1): type " + type + " replaced to " + result);
			}
			else
			{
				result += refSuffix;
				Diagnostic.print(">> correctRefTypeCpp(2): standardType " + type + " saved: " + result);
			}

            return result;
		}

        public static System.String correctRefTypeCppByExport(System.String typeName)
		{
			System.String result = typeName;
			// Reverses the import step for non-primitive types: "Foo *" loses its trailing '*', '
			// ' and '&' and becomes "Foo". When the stripped name is primitive, the full name is
			// kept, so "int &" stays "int &".
			System.String refName = typeName.TrimEnd(CPP_REF_CHARS);
			
			System.String refSuffix = typeName.Substring(refName.Length);
			bool isCommonType = isPrimitiveCppType(refName);
			if (!isCommonType)
			{
				Diagnostic.print(">> correctRefTypeCpp(3): type " + typeName + " replaced to " + refName);
				result = refName;
			}
			return result;
		}

        private static bool isPrimitiveCppType(System.String type)
        {
            if (type == null)
            {
                // Null counts as non-primitive.
                return false;
            }
            // The three checks are tried in turn. "char*" matches none of them, because no space
            // separates the name, so it is treated as non-primitive.
            for (int i = 0; i < PRIMITIVE_TYPES_TABLE.Length; i++)
            {
                if (type.Equals(PRIMITIVE_TYPES_TABLE[i]))
                {
                    return true;
                }
            }
            for (int i = 0; i < PRIMITIVE_TYPES_TABLE1.Length; i++)
            {
                if (type.EndsWith(PRIMITIVE_TYPES_TABLE1[i]))
                {
                    return true;
                }
            }
            for (int i = 0; i < PRIMITIVE_TYPES_TABLE2.Length; i++)
            {
                if (type.StartsWith(PRIMITIVE_TYPES_TABLE2[i]))
                {
                    return true;
                }
            }
            return false;
        }
	}
}
