// Stands in for the MDX side of the model import converter that 017's MDXImportWizard runs (the same
// <install>/plugins/mdlimport/mdlimport.exe, with -modelfile naming an .mdx file). It reads an MDX model, an XML file
// whose elements are named by their UML metaclass (any prefix: "Class" or "UML:Class"): Package (walked into, its
// classes join the one unit), Class and Interface (name, visibility, id), their Attribute (name, type, visibility),
// Operation (name, visibility, returnType; its Parameter elements: name, type) and Generalization (parent), and
// Association with two AssociationEnd elements (name, type: the class, isNavigable, multiplicity). A type names a
// model element by its id, or is a type name. The classes and associations are held as the MDL reader holds them,
// so the same Delphi unit is written.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace MDLImport
{
    public class MdxModel : MdlModel
    {
        readonly Dictionary<string, string> names = new Dictionary<string, string>();

        public MdxModel(string file)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(file);
            foreach (XmlElement e in xml.DocumentElement.SelectNodes("descendant-or-self::*").OfType<XmlElement>())
                if (Value(e, "id") != null && e.GetAttribute("name").Length > 0)
                    names[Value(e, "id")] = e.GetAttribute("name");
            Visit(xml.DocumentElement);
        }

        static string Kind(XmlElement e)
        {
            return e.LocalName.ToLowerInvariant();
        }

        static string Value(XmlElement e, string key)
        {
            return e.GetAttribute(key).Length > 0 ? e.GetAttribute(key) : null;
        }

        // A type given by the id of a model element is that element's name.
        string TypeName(string type)
        {
            string name;
            return type != null && names.TryGetValue(type, out name) ? name : type;
        }

        static IEnumerable<XmlElement> Children(XmlElement e, string kind)
        {
            return e.ChildNodes.OfType<XmlElement>().SelectMany(c => Kind(c) == kind ? new[] { c } : Kind(c) == "class" || Kind(c) == "interface" || Kind(c) == "package" || Kind(c) == "operation" || Kind(c) == "association" ? new XmlElement[0] : Children(c, kind));
        }

        static Node Form(string type, string name, params object[] attributes)
        {
            Node node = new Node { Kind = "object", Type = type };
            node.Names.Add(name ?? "");
            for (int i = 0; i + 1 < attributes.Length; i += 2)
                if (attributes[i + 1] != null)
                    node.Attributes.Add(new KeyValuePair<string, object>((string)attributes[i], attributes[i + 1]));
            return node;
        }

        static Node List(IEnumerable<Node> items)
        {
            Node list = new Node { Kind = "list" };
            list.Items.AddRange(items.Cast<object>());
            return list;
        }

        void Visit(XmlElement e)
        {
            string kind = Kind(e);
            if (kind == "class" || kind == "interface")
            {
                Classes.Add(Form("Class", e.GetAttribute("name"), "quid", Value(e, "id"),
                    "class_attributes", List(Children(e, "attribute").Select(a => Form("ClassAttribute", a.GetAttribute("name"),
                        "type", TypeName(Value(a, "type")), "exportControl", Value(a, "visibility")))),
                    "operations", List(Children(e, "operation").Select(Operation)),
                    "superclasses", List(Children(e, "generalization").Select(g => Form("Inheritance_Relationship", "",
                        "quidu", Value(g, "parent"), "supplier", TypeName(Value(g, "parent")))))));
            }
            else if (kind == "association")
            {
                Associations.Add(Form("Association", e.GetAttribute("name"),
                    "roles", List(Children(e, "associationend").Select(r => Form("Role", r.GetAttribute("name"),
                        "quidu", Value(r, "type"), "supplier", TypeName(Value(r, "type")),
                        "client_cardinality", Value(r, "multiplicity"),
                        "is_navigable", string.Equals(Value(r, "isNavigable"), "true", StringComparison.OrdinalIgnoreCase) ? "TRUE" : null)))));
                return;
            }
            foreach (XmlElement child in e.ChildNodes.OfType<XmlElement>())
                Visit(child);
        }

        Node Operation(XmlElement o)
        {
            return Form("Operation", o.GetAttribute("name"),
                "parameters", List(Children(o, "parameter").Select(p => Form("Parameter", p.GetAttribute("name"), "type", TypeName(Value(p, "type"))))),
                "result", TypeName(Value(o, "returnType")),
                "opExportControl", Value(o, "visibility"));
        }
    }
}
