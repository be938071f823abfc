/*
 * Classifies model metaclass strings into groups: namespaces, top-level source types, member
 * nodes, class diagrams, default package diagrams and design elements. It does this with static
 * Hashtables that serve only as key sets and are filled once by the static constructor. Each Is...
 * test has a string overload that looks up the key and an Element overload that reads the
 * element's "$registrationClass" and passes it on. adaptChildMetaclass turns a child metaclass
 * into its design or design 2.0 counterpart, using two maps built by linksMetaclasses. getFQN
 * walks up the parent chain and hasSourceCode walks down the child tree, both using these tests.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.DesignPatterns.Core.Code
{
    public class SourceMetaclasses
    {
        ////////////////////////////////////////////////////////////////////////////////
        static private Hashtable ns;
        /// <summary>
        /// top holds type-level source metaclasses, node holds member-level ones, incremantal holds
        /// design metaclasses, and the two diagram tables hold diagram registration classes. All
        /// values are empty strings; only the keys matter.
        /// </summary>
        static private Hashtable top, node, incremantal, classDiagram, defaultClassDiagram;
        /// <summary>
        /// Maps a source metaclass or a design 2.0 metaclass to the plain design metaclass. Filled
        /// by linksMetaclasses.
        /// </summary>
        static private Hashtable designTable = null;
        /// <summary>
        /// Maps a source metaclass or a plain design metaclass to the design 2.0 metaclass. Filled
        /// by linksMetaclasses.
        /// </summary>
        static private Hashtable design20Table = null;

        ////////////////////////////////////////////////////////////////////////////////
        static SourceMetaclasses()
        {
            ns = new Hashtable();
            ns["Project"] = "";
            ns["rc:Namespace"] = "";

            top = new Hashtable();
            top["rc:Module"] = "";
            top["rc:Class"] = "";
            top["rc:AssociationClass"] = "";
            top["rc:Interface"] = "";
            top["rc:Enum"] = "";
            top["rc:Struct"] = "";
            top["rc:Delegate"] = "";

            node = new Hashtable();
            node["rc:Operation"] = "";
            node["rc:Operator"] = "";
            node["rc:Destructor"] = "";
            node["rc:Constructor"] = "";
            node["rc:Attribute"] = "";
            node["rc:pure:Attribute"] = "";
            node["rc:Property"] = "";
            node["rc:Indexer"] = "";
            node["rc:EnumValue"] = "";
            node["rc:Event"] = "";

            defaultClassDiagram = new Hashtable();
            defaultClassDiagram["Package Diagram"] = "";
            defaultClassDiagram["rc:Design Package Diagram"] = "";
            defaultClassDiagram["rc:Design Package Diagram 20"] = "";

            classDiagram = new Hashtable();
            classDiagram["Class Diagram"] = "";
            classDiagram["rc:Design Class Diagram"] = "";
            classDiagram["rc:Design Class Diagram 20"] = "";

            // Both maps must exist before the linksMetaclasses calls below write into them. After
            // these calls, designTable["rc:Class"] and designTable["rc:design:Class20"] both give
            // "rc:design:Class". For the three link triples, the 2.0 names carry no "rc:design:"
            // prefix.
            designTable = new Hashtable();
            design20Table = new Hashtable();
            linksMetaclasses("rc:Namespace", "rc:design:Namespace", "rc:design:Namespace20");
            linksMetaclasses("rc:Class", "rc:design:Class", "rc:design:Class20");
            linksMetaclasses("rc:AssociationClass", "rc:design:AssociationClass", "rc:design:AssociationClass20");
            linksMetaclasses("rc:Interface", "rc:design:Interface", "rc:design:Interface20");
            linksMetaclasses("rc:Operation", "rc:design:Operation", "rc:design:Operation20");
            linksMetaclasses("rc:Constructor", "rc:design:Constructor", "rc:design:Constructor20");
            linksMetaclasses("rc:Attribute", "rc:design:Attribute", "rc:design:Attribute20");
            linksMetaclasses("rc:sc:ImplementationLink", "rc:design:ImplementationLink", "Implementation20");
            linksMetaclasses("rc:sc:GeneralizationLink", "rc:design:GeneralizationLink", "Generalization20");
            linksMetaclasses("rc:sc:AssociationLink", "rc:design:AssociationLink", "KernelAssociation20");

            // Design metaclasses that IsIncrementalNode accepts on top of every source and
            // namespace metaclass. The design constructor and design link metaclasses are not in
            // this set.
            incremantal = new Hashtable();
            incremantal["rc:design:Namespace"] = "";
            incremantal["rc:design:Namespace20"] = "";
            incremantal["rc:design:Class"] = "";
            incremantal["rc:design:Class20"] = "";
            incremantal["rc:design:AssociationClass"] = "";
            incremantal["rc:design:AssociationClass20"] = "";
            incremantal["rc:design:Interface"] = "";
            incremantal["rc:design:Interface20"] = "";
            incremantal["rc:design:Operation"] = "";
            incremantal["rc:design:Operation20"] = "";
            incremantal["rc:design:Attribute"] = "";
            incremantal["rc:design:Attribute20"] = "";
        }


        ////////////////////////////////////////////////////////////////////////////////
        private static void linksMetaclasses(string sc,
            string des, string des20)
        {
            // Each triple is stored so that either of the other two names leads to the target. For
            // example, "rc:design:Operation20" maps to "rc:design:Operation", and
            // "rc:design:Operation" maps to "rc:design:Operation20". A repeated key overwrites the
            // earlier value.
            designTable[sc] = des;
            designTable[des20] = des;
            design20Table[sc] = des20;
            design20Table[des] = des20;
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static String adaptChildMetaclass(string parent, string child)
        {
            // parent must not be null, because Equals is called on it. Plain design containers and
            // diagrams use designTable. For example, ("rc:design:Class", "rc:Attribute") gives
            // "rc:design:Attribute".
            if (parent.Equals("rc:design:Namespace") || parent.Equals("rc:design:Class") ||
                parent.Equals("rc:design:AssociationClass") || parent.Equals("rc:design:Interface") ||
                parent.Equals("rc:Design Class Diagram") || parent.Equals("rc:Design Package Diagram"))
            {
                if (designTable.Contains(child))
                    return (designTable[child] as string);
            }
            else if (parent.Equals("rc:design:Namespace20") || parent.Equals("rc:design:Class20") ||
                parent.Equals("rc:design:AssociationClass20") || parent.Equals("rc:design:Interface20") ||
                parent.Equals("rc:Design Class Diagram 20") || parent.Equals("rc:Design Package Diagram 20"))
            {
                // Design 2.0 containers and diagrams use design20Table. For example, ("rc:Design
                // Class Diagram 20", "rc:design:Interface") gives "rc:design:Interface20".
                if (design20Table.Contains(child))
                    return (design20Table[child] as string);
            }
            // Any other parent, or a child missing from the chosen map, passes through unchanged.
            // For example, ("rc:Class", "rc:Operation") stays "rc:Operation".
            return child;
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsDefaultClassDiagram(string metaclass)
        {
            // Hashtable.ContainsKey throws on a null key, so the string overloads need a non-null
            // metaclass.
            return defaultClassDiagram.ContainsKey(metaclass);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static string DefaultClassDiagram
        {
            get
            {
                // Joins the keys with commas and no spaces. The order follows Hashtable
                // enumeration, not insertion order.
                StringBuilder sb = new StringBuilder();
                IEnumerator keys = defaultClassDiagram.Keys.GetEnumerator();
                while( keys.MoveNext() )
                {
                    if( sb.Length > 0 )
                        sb.Append(',');
                    sb.Append(keys.Current.ToString());
                }
                return sb.ToString();
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsClassDiagram(string metaclass)
        {
            return classDiagram.ContainsKey(metaclass);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static string ClassDiagram
        {
            get
            {
                // Same comma-joined form as DefaultClassDiagram, built from the classDiagram keys.
                StringBuilder sb = new StringBuilder();
                IEnumerator keys = classDiagram.Keys.GetEnumerator();
                while( keys.MoveNext() )
                {
                    if( sb.Length > 0 )
                        sb.Append(',');
                    sb.Append(keys.Current.ToString());
                }
                return sb.ToString();
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsAnyClassDiagram(string metaclass)
        {
            return classDiagram.ContainsKey(metaclass) || defaultClassDiagram.ContainsKey(metaclass);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static string AnyClassDiagram
        {
            get
            {
                // Both tables hold three keys, so this yields six comma-separated names.
                return ClassDiagram + "," + DefaultClassDiagram;
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsSourceAndNamespace(string metaclass)
        {
            // True for namespaces (including "Project"), top-level types and members.
            return top.ContainsKey(metaclass)
                || node.ContainsKey(metaclass)
                || ns.ContainsKey(metaclass);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsSourceAndNamespace(Element element)
        {
            // A null element gives false. Otherwise the registration class comes from the entity
            // that ModelSearchHelper resolves for the element.
            return (element != null) ? IsSourceAndNamespace(((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue("$registrationClass")) : false;
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsNamespace(string metaclass)
        {
            return ns.ContainsKey(metaclass);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsNamespace(Element element)
        {
            return (element != null) ? IsNamespace(((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue("$registrationClass")) : false;
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsSource(string metaclass)
        {
            return top.ContainsKey(metaclass)
                || node.ContainsKey(metaclass);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsSource(Element element)
        {
            return (element != null) ? IsSource(((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue("$registrationClass")) : false;
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsSourceTopNode(string metaclass)
        {
            return top.ContainsKey(metaclass);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsSourceTopNode(Element element)
        {
            return (element != null) ? IsSourceTopNode(((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue("$registrationClass")) : false;
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsSourceNode(string metaclass)
        {
            return node.ContainsKey(metaclass);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsSourceNode(Element element)
        {
            return (element != null) ? IsSourceNode(((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue("$registrationClass")) : false;
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsIncrementalNode( Element element )
        {
            return (element != null) ? IsIncrementalNode(((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue("$registrationClass")) : false;
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static bool IsIncrementalNode( string metaclass )
        {
            // Every source or namespace metaclass counts, plus the design names in incremantal.
            return IsSourceAndNamespace(metaclass) || incremantal.ContainsKey(metaclass);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public static string getFQN(Element element)
        {
            // Elements that are neither source nor namespace have no qualified name.
            if (!IsSourceAndNamespace(element))
                return null;

            Elrevia.SCI.SciElement sci = SciModelBridge.FindSciElement((Entity)element);
            // For Delphi elements the SCI qualified name is used, but only if it has a dot after
            // the first character. A bare name such as "Unit1" gives null.
            if (sci != null && "delphi".Equals(sci.Language))
            {
                string result = sci.QualifiedName;
                return (result.IndexOf('.') > 0 ? result : null);
            }

            // Starts from the element's own name and prepends ancestor names in front of it.
            StringBuilder sb = new StringBuilder(
                ((PropertyMap)element).getPropertyValue("$name"));
            bool unique = true;
            // element is reassigned inside the loop, so each getParent call climbs one more level.
            // The loop stops at a null parent or a parent equal to the element itself.
            for (Element parent = element.getParent();
                    parent != null && !parent.Equals(element);
                    parent = element.getParent())
            {
                string metaclass = ((PropertyMap)ModelSearchHelper.GetEntity(parent)).getPropertyValue("$registrationClass");
                // "Project" counts as a namespace metaclass, so it needs its own check to keep the
                // project name out of the result. The walk also stops at the first ancestor that
                // is not source or namespace.
                if (!IsSourceAndNamespace(metaclass) || "Project".Equals(metaclass))
                    break;
                element = parent;
                string name = ((PropertyMap)element).getPropertyValue("$name");
                if (name != null)
                {
                    // unique stays true only if no ancestor with a name was found. For example,
                    // operation "run" in class "Job" in namespace "app" gives "app.Job.run", while
                    // a class placed directly under Project gives null.
                    unique = false;
                    sb.Insert(0, '.');
                    sb.Insert(0, name);
                }
            }
            return (unique ? null : sb.ToString());
        }


        ////////////////////////////////////////////////////////////////////////////////
        public static string hasSourceCode(Entity entity)
        {
            // Depth-first search. A source element returns its own "$language" as it is, even if
            // that is empty. Otherwise the first non-empty language found among its descendants is
            // returned, or null if there is none.
            if (IsSource((Element)entity))
                return ((PropertyMap)entity).getPropertyValue("$language");
            EntityEnumeration iter = entity.childEntities();
            while (iter.hasMoreElements())
            {
                string lang = hasSourceCode(iter.next());
                if (lang != null && lang.Length > 0)
                    return lang;
            }
            return null;
        }
    }
}
