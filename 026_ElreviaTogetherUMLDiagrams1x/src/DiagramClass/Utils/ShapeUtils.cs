/*
 * Builds display text for class shapes from a model element's properties: newline-joined lists of
 * extended types, implemented types and attribute section values. Type names pass through
 * getExtendsText, which drops the namespace prefix unless the diagram's fully-qualified-names
 * option is on and the type's namespace differs from the element's own. Text after "<" is ignored
 * when locating that prefix, so generic arguments keep their full names.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils
{
  using System;
  using System.Text;

  using Elrevia.Together.OpenAPI3.Model.Utils;
  using Elrevia.Together.OpenAPI3.Model.Enums;
  using Elrevia.Together.OpenAPI3.Model.Extension;
  using Elrevia.Together.Diagram.Basics.Diagram;
  using Elrevia.Together.OpenAPI3.Model.Elements;
  using Elrevia.Together.Diagram.Basics.Diagram.Shapes;

  public class ShapeUtils {
    /// <summary>
    /// Reads the "$ExtendsText" subproperty of each "$Extends" property and joins the shortened
    /// names. Properties without subproperties, or with an empty result, are skipped. The newline
    /// depends only on whether more properties remain, not on whether they produce text.
    /// </summary>
    public static string getExtendsList(IDiagramElement diagel) {
      StringBuilder returnvalue = new StringBuilder();
      PropertyEnumeration enumeration = diagel.ElementEntity.properties("$Extends");
      while (enumeration.hasMoreElements()) {
        Property property = enumeration.next();
        PropertyMap map = property.getSubproperties();
        if (map != null) {
          string newItem = getExtendsText(map.getPropertyValue("$ExtendsText"), diagel);
          if (newItem != String.Empty) {
            returnvalue.Append(newItem);
            if (enumeration.hasMoreElements()) returnvalue.Append("\n");
          }
        }
      }
      return returnvalue.ToString();
    }

    /// <summary>
    /// Same as getExtendsList but over "$Implements", still reading each entry's "$ExtendsText"
    /// subproperty.
    /// </summary>
    public static string getImplementsList(IDiagramElement diagel) {
      StringBuilder returnvalue = new StringBuilder();
      PropertyEnumeration enumeration = diagel.ElementEntity.properties("$Implements");
      while (enumeration.hasMoreElements()) {
        Property property = enumeration.next();
        PropertyMap map = property.getSubproperties();
        if (map != null) {
          string newItem = getExtendsText(map.getPropertyValue("$ExtendsText"), diagel);
          if (newItem != String.Empty) {
            returnvalue.Append(newItem);
            if (enumeration.hasMoreElements()) returnvalue.Append("\n");
          }
        }
      }
      return returnvalue.ToString();
    }

    /// <summary>
    /// Returns -1 for null or for text that int.Parse rejects, such as "12a" or a number beyond int
    /// range.
    /// </summary>
    public static int getExtendsId(string entry) {
      int returnvalue = -1;
      try {
        if (entry != null) {
          returnvalue = int.Parse(entry);
        }
      } catch (Exception) {}
      return returnvalue;
    }

    /// <summary>
    /// Alternative shortening, with different edge cases: with the option off, or when the
    /// namespaces match, a name without a dot yields an empty string rather than the name itself,
    /// and only a full name is trimmed.
    /// </summary>
    public static string xgetExtendsText(string entry, IDiagramElement diagel) {
      String returnvalue = "";
      if (entry != null) {
        String diagnamespace = diagel.ElementEntity.getPropertyValue("$Namespace");
        if (diagnamespace == null) {
          diagnamespace = "";
        }
        String entrynamespace = "";

        int i = entry.IndexOf('<');
        if (i == -1) {
          i = entry.Length;
        }
        int dot = entry.Substring(0, i).LastIndexOf('.');
        if (dot != -1) {
          entrynamespace = entry.Substring(0, dot);
        }

        bool showFQN = (!entrynamespace.Equals(diagnamespace) &&
          ViewmapUtil.getPropertyAsBool(diagel.Diagram.getOption("UML.ShowReferencedClassesWithFQN")));

        if (showFQN) {
          returnvalue = entry.Trim();
        }
        else if (dot!= -1) {
          returnvalue = entry.Substring(dot + 1);
        }
      }
      return returnvalue;
    }

    /// <summary>
    /// For "java.util.List&lt;a.B&gt;", the dot search stops at "&lt;", so the namespace is
    /// "java.util". The result is "List&lt;a.B&gt;" unless the option is on and the element's
    /// namespace is not "java.util", in which case the trimmed entry is returned whole.
    /// </summary>
    public static string getExtendsText(string entry, IDiagramElement diagel) {
      if (entry == null) return String.Empty;
      entry = entry.Trim();

      bool showFQN = ViewmapUtil.getPropertyAsBool(diagel.Diagram.getOption("UML.ShowReferencedClassesWithFQN"));
      String diagnamespace = ((PropertyMap)diagel.ElementEntity).getPropertyValue("$Namespace");

      // An element without a namespace shows every name in full when the option is on; otherwise
      // names are compared against the empty namespace.
      if (diagnamespace == null) {
        if (showFQN) {
          return entry;
        }
        diagnamespace = String.Empty;
      }

      int i = entry.IndexOf('<');
      if (i == -1) {
        i = entry.Length;
      }
      int dot = -1;
      // i is 0 only when the entry is empty or starts with "<", and then no dot is searched for.
      if (i > 0) {
        dot = entry.Substring(0, i).LastIndexOf('.');
      }

      // Requiring dot > 0 ignores a leading dot, so ".Name" is returned unchanged.
      if (dot > 0) {
        String entrynamespace = entry.Substring(0, dot);
        if (entrynamespace.Equals(diagnamespace) || !showFQN) {
          entry = entry.Substring(dot + 1);
        }
        
      }
      return entry;
    }

		/// <summary>
		/// Joins the values of every "$attributesection" property, skipping null properties and
		/// empty values, with the same separator rule as getExtendsList.
		/// </summary>
		public static string getMetaAttributeList(IDiagramElement diagel)
		{
			StringBuilder returnvalue = new StringBuilder();

			PropertyEnumeration enumeration = ((PropertyMap)diagel.ElementEntity).properties("$attributesection");
			while (enumeration.hasMoreElements()) {
				Property property = enumeration.next();
				if (property != null) {
					string newItem = property.getValue();
					if (newItem != String.Empty) {
						returnvalue.Append(newItem);
						if (enumeration.hasMoreElements()) returnvalue.Append("\n");
					}
				}
			}
			return returnvalue.ToString();
		}
	}
}
