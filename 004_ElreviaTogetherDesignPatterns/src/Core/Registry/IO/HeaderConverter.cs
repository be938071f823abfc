/*
 * Loads a pattern header XML document and rewrites the values of its `patternheader` children in
 * place before anyone reads them. PostLoad indexes the header's child elements by name and then
 * runs two conversion passes in a fixed order. The second pass sees any node the first pass added,
 * because the first pass also registers that node in headerNodes. Metaclass lists are rewritten
 * through a static name table that the static constructor fills once.
 */
using System;
using System.Collections;
using System.Text;

using Elrevia.Together.InternalAPI.Util.XmlUtil;

namespace Elrevia.Together.DesignPatterns.Core.Registry.IO
{
    
    internal class HeaderConverter : XDocument
    {
        /// <summary>
        /// The first `patternheader` element under the root. It stays null when there is none, and
        /// then headerNodes is empty and both passes do nothing.
        /// </summary>
        protected XDocNode headerNode;
        /// <summary>
        /// Element name to node. When names repeat, the last element wins.
        /// </summary>
        protected Hashtable headerNodes;
		/// <summary>
		/// Short metaclass names mapped to whatever DataConverter.ModelMetaList2Template returns
		/// for the listed model names. It is filled in the static constructor.
		/// </summary>
		private static Hashtable ourMetaclasses;

        public HeaderConverter(string sFileName) : base(sFileName)
        {
        }
        
        protected void getHeaderNodes()
        {
            headerNodes = new Hashtable();
            XDocNodes nodes = this.Root.GetChilds("patternheader");
            if(nodes.Count > 0)
            {
                headerNode = nodes[0];
                XDocNodes attrs = headerNode.GetChilds();
                attrs.SetElementsOnlyFilter();
                for(int i = 0; i < attrs.Count; ++i)
                {
                    XDocNode n = attrs[i];
                    string name = n.Name;
                    headerNodes[n.Name] = n;
                }
            }
        }
        
        /// <summary>
        /// getHeaderNodes must run first because both conversion passes look up nodes only through
        /// headerNodes. It returns this same document.
        /// </summary>
        internal virtual XDocument PostLoad()
        {
            getHeaderNodes();
            convet1to2();
            convetTrinityTo3();
            return this;
        }
        
        /// <summary>
        /// Changes language `C#` to `csharp`. When the diagrams value contains `Class Diagram`, it
        /// also makes sure containerMetaclasses holds `Project,Package`, filling an empty value or
        /// adding the node if it is missing.
        /// </summary>
        private void convet1to2()
        {
            XDocNode node = null;
            node = headerNodes["language"] as XDocNode;
            {
                if(node != null)
                {
                    string language = node.GetAttribute("value");
                    if("C#".Equals(language))
                    {
                        node.SetAttribute("value", "csharp");
                    }
                }
            }
            node = headerNodes["diagrams"] as XDocNode;
            if(node != null)
            {
                string value = node.GetAttribute("value");
                if((value != null) && (value.IndexOf("Class Diagram") >= 0))
                {
                    node = headerNodes["containerMetaclasses"] as XDocNode;
                    if(node != null)
                    {
                        value = node.GetAttribute("value");
                        if((value == null) || (value.Length == 0))
                        {
                            node.SetAttribute("value", "Project,Package");
                        }
                    }
                    else
                    {
                        node = headerNode.AddNode("containerMetaclasses");
                        node.SetAttribute("value", "Project,Package");
                        // Registering the new node lets convetTrinityTo3 find and transform it
                        // later.
                        headerNodes["containerMetaclasses"] = node;
                    }
                }
            }
        }
        
        /// <summary>
        /// Runs only when a `upid` header exists and its value does not start with '{'. It maps the
        /// three metaclass lists through transformMetaclass. For headers with a `parent-upid`, it
        /// adds `enabled`=n if that header is absent and replaces containerMetaclasses with the
        /// mapped `Pattern`. It also clears the language value `design`.
        /// </summary>
        private void convetTrinityTo3()
        {
            XDocNode node = null;
            node = headerNodes["upid"] as XDocNode;
            if (node == null)
            {
                return;
            }
            string value = node.GetAttribute("value");
            if( value == null || value.StartsWith("{") ) {
                return;
            }
            string attrValue;
            node = headerNodes["diagrams"] as XDocNode;
            if(node != null)
            {
                attrValue = node.GetAttribute("value");
                if(attrValue != null)
                {
                    node.SetAttribute("value", transformMetaclass(attrValue));
                }
            }
            node = headerNodes["containerMetaclasses"] as XDocNode;
            if(node != null)
            {
                attrValue = node.GetAttribute("value");
                if(attrValue != null)
                {
                    node.SetAttribute("value", transformMetaclass(attrValue));
                }
            }
            node = headerNodes["createdMetaclasses"] as XDocNode;
            if(node != null)
            {
                attrValue = node.GetAttribute("value");
                if(attrValue != null)
                {
                    node.SetAttribute("value", transformMetaclass(attrValue));
                }
            }
            node = headerNodes["parent-upid"] as XDocNode;
            if((node != null) && (headerNodes["enabled"] == null))
            {
                // The added `enabled` node is not put into headerNodes.
                headerNode.AddNode("enabled").SetAttribute("value", "n");
            }
            if((node != null) && (headerNodes["containerMetaclasses"] != null))
            {
                node = headerNodes["containerMetaclasses"] as XDocNode;
                node.SetAttribute("value", transformMetaclass("Pattern"));
            }
            node = headerNodes["language"] as XDocNode;
            if(node != null)
            {
                attrValue = node.GetAttribute("value");
                if("design".Equals(attrValue))
                {
                    node.SetAttribute("value", "");
                }
            }
        }
        
        /// <summary>
        /// Splits on ',' or ';', trims each name, drops empty ones, maps known names through
        /// ourMetaclasses and joins with ','. For example, `Class; Foo, ,` gives the mapped Class
        /// value followed by `,Foo`.
        /// </summary>
        protected string transformMetaclass(string metaclasses)
        {
            StringBuilder sb = new StringBuilder();
            string[] names = metaclasses.Split(new char[]{',', ';'});
            for(int i = 0; i < names.Length; ++i)
            {
                string name = names[i].Trim();
                if(name.Length > 0)
                {
                    if(sb.Length > 0)
                    {
                        sb.Append(',');
                    }
                    if(ourMetaclasses.ContainsKey(name))
                    {
                        sb.Append(ourMetaclasses[name].ToString());
                    }
                    else
                    {
                        sb.Append(name);
                    }
                }
            }
            return sb.ToString();
        }
        
        static HeaderConverter()
        {
            ourMetaclasses = new Hashtable();
            ourMetaclasses["Package"] = DataConverter.ModelMetaList2Template("Project,rc:design:Namespace,rc:design:Namespace20");
            ourMetaclasses["ClassDiagram"] = DataConverter.ModelMetaList2Template("rc:Design Class Diagram,rc:Design Package Diagram");
            ourMetaclasses["ClassDiagram20"] = DataConverter.ModelMetaList2Template("rc:Design Class Diagram 20,rc:Design Package Diagram 20");
            ourMetaclasses["Class"] = DataConverter.ModelMetaList2Template("rc:design:Class");
            ourMetaclasses["Operation"] = DataConverter.ModelMetaList2Template("rc:design:Operation");
            ourMetaclasses["Attribute"] = DataConverter.ModelMetaList2Template("rc:design:Attribute");
            ourMetaclasses["AssociatesLink"] = DataConverter.ModelMetaList2Template("rc:design:AssociationLink");
            ourMetaclasses["GeneralizationLink"] = DataConverter.ModelMetaList2Template("rc:design:GeneralizationLink");
            ourMetaclasses["ImplementationLink"] = DataConverter.ModelMetaList2Template("rc:design:ImplementationLink");
            ourMetaclasses["Pattern"] = DataConverter.ModelMetaList2Template("Pattern");
            ourMetaclasses["DesignPatternLink"] = DataConverter.ModelMetaList2Template("DesignPatternLink");
        }
    }
}
