/*
 * Writes a PatternRegistry to the user's PatternRegistry.xml, the file PatternRegistryLoader
 * reads. Save clears the root and stamps it with the current version and application home. It then
 * writes one `pattern` element per item, with a child element for each property holding a `value`
 * attribute. Items marked Removed are left out, and any error is traced and reported as false.
 */
using System;
using System.Collections;

using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.InternalAPI.Utils;
using Elrevia.Together.InternalAPI.Util.XmlUtil;
using Elrevia.Together.DesignPatterns.Gate;

namespace Elrevia.Together.DesignPatterns.Core.Registry.IO
{
    internal class PatternRegistrySaver
    {
        private PatternRegistry m_objRegistry;
        
        public PatternRegistrySaver (PatternRegistry objRegistry)
        {
            m_objRegistry = objRegistry;
        }
        
        private String FileName
        {
            get
            {
                return FolderGate.GetInstance().GetUserFileToWrite("PatternRegistry.xml");
            }
        }
        
        public bool Save()
        {
            bool bResult = false;
            try
            {
                XDocument xDoc = new XDocument(FileName, "patterns", "UTF-8");
                // Clearing drops any previous `pattern` elements, so the saved file holds only the
                // current items.
                xDoc.Root.Clear();
                xDoc.Root.SetAttribute("version", FolderGate.GetInstance().GetVersion());
                xDoc.Root.SetAttribute("home", FolderGate.GetInstance().GetPatternApplicationHome());
                PatternRegistryItem objRJItem;
                foreach(IPatternRegistryItem objItem in m_objRegistry.Items)
                {
                    objRJItem = objItem as PatternRegistryItem;
                    // Items that are not PatternRegistryItem instances are skipped along with
                    // removed ones.
                    if(objRJItem != null && !objRJItem.HasStatus(PatternStatus.Removed))
                    {
                        SaveRegistryItem(xDoc.Root, objRJItem);
                    }
                }
                xDoc.Save();
                bResult = true;
            }
            catch(Exception exc)
            {
                if(Tracer.Debug && (Tracer.MIN_LEVEL >= Tracer.ERROR))
                    Tracer.Trace(Tracer.ERROR, exc);
            }
            return bResult;
        }
        
        /// <summary>
        /// Property elements follow Hashtable enumeration order, which is unspecified. The loader
        /// finds them by name, so their order does not matter.
        /// </summary>
        private void SaveRegistryItem(XDocNode objXmlParentNode, PatternRegistryItem objRegItem)
        {
            XDocNode objXmlItemNode = objXmlParentNode.AddNode("pattern");
            Hashtable properties = new Hashtable();
            objRegItem.GetProperties(properties);
            IDictionaryEnumerator _it = properties.GetEnumerator();
            while(_it.MoveNext())
            {
                string _namekey = _it.Key as string;
                string _nameValue = _it.Value as string;
                SaveProperty(objXmlItemNode, _namekey, _nameValue);
            }
        }
        
        private void SaveProperty(XDocNode objXmlParentNode, string sName, string sValue)
        {
            XDocNode objXmlPropertyNode = objXmlParentNode.AddNode(sName);
            objXmlPropertyNode.SetAttribute("value", sValue);
        }
    }
}
