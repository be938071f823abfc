using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Collections;

using Elrevia.Together.InternalAPI.Diagnostics;


namespace Elrevia.Together.InternalAPI.Util.XmlUtil {
    /// <summary>
    /// XDocNode wraps work with XmlNode.
    /// Only function that are need get wrapped.
    /// </summary>
    public class XDocNode {

     private XmlNode m_xmlNode;
                    
    
     /// <summary>
     /// The wrapped node is stored as given; a null node makes every member that touches it throw.
     /// </summary>
     public XDocNode(XmlNode xmlNode){
        m_xmlNode=xmlNode;
     }

     public XmlNode NodeApi{
        get{
            return m_xmlNode;
      }


     }

     public XmlNodeType Type{

        get{
            return m_xmlNode.NodeType;
      }

     }

     public String Name{

        get{
        return m_xmlNode.Name;
      }

     }

     /// <summary>
     /// Returns attribute value by name from XML-node.
     /// </summary>
     /// <param name="sName">attribute name</param>
     /// <returns>Attribute value</returns>
     public String GetAttribute(String sName){
        // An empty string is the default, so a missing attribute and an attribute with an empty
        // value look the same to the caller.
        return GetAttribute(sName,"");
     }

      /// <summary>
      /// Returns attribute value(or specyfied default) by name from XML-node.   
      /// </summary>
      /// <param name="sName">attribute name</param>
      /// <param name="sDefaultValue">default value</param>
      /// <returns>Attribute value</returns>
     public String GetAttribute(String sName,String sDefaultValue){
        String sValue=sDefaultValue;

         // Attributes is null for node types that cannot carry attributes, such as text nodes; the
         // default value is returned then.
         XmlAttributeCollection attrColl=m_xmlNode.Attributes;
         if(attrColl!=null){
                  XmlNode attrNm=attrColl.GetNamedItem(sName);
                  if(attrNm!=null){
                    sValue=attrNm.Value;
              }
        }

        return sValue;

     }


      /// <summary>
      /// Sets attribute value by  name in XML-node.
      /// ValueAdded when not exists.
      /// </summary>
      /// <param name="sName">attribute name</param>
      /// <param name="sValue">attribute value</param>
      public void SetAttribute(String sName,String sValue){
         // For nodes without an attribute collection the call does nothing at all; no attribute is
         // created.
         XmlAttributeCollection attrColl=m_xmlNode.Attributes;
         if(attrColl!=null){
                  XmlNode attrNm=attrColl.GetNamedItem(sName);
                  if(attrNm!=null){
                    attrNm.Value=sValue;
                return;
              }

               // The new attribute must come from the owning document before it can be appended to
               // this node's collection.
               XmlAttribute xmlAttr=m_xmlNode.OwnerDocument.CreateAttribute(sName);
               xmlAttr.Value=sValue;
               attrColl.Append(xmlAttr);

              }

     }
     
      /// <summary>
      /// Adds Xml-node element as child of curret node.
      /// </summary>
      /// <param name="sTag">Tag name</param>
     public XDocNode AddNode(string sTag){

       XDocNode datDocNode=null;

       // On failure, for example an invalid tag name, the exception is traced and null is
       // returned, so callers must check the result.
       try{

          XmlNode xmlNode=m_xmlNode.OwnerDocument.CreateElement(sTag);
          m_xmlNode.AppendChild(xmlNode);
          datDocNode=new XDocNode(xmlNode);

        }catch(Exception excC){
            DebugMonitor.TraceException(this,excC);
        }

         return datDocNode;
     }

     
     /// <summary>
     /// Returns the childnodes of current node
     /// </summary>
     /// <returns> All childre nodes</returns>
     public XDocNodes GetChilds(){
         return new XDocNodes(m_xmlNode.ChildNodes);
     }


     /// <summary>
     /// Returns the childnodes of current node by tagName
     /// </summary>
     /// <param name="sTag"> tag name</param>
     /// <returns> Childre nodes with given tagName</returns>
     public XDocNodes GetChilds(string sTag){

         XDocNodes datDocNodes=null;

         // Only elements can search by tag name; for any other node type this returns null, not an
         // empty list.
         if(m_xmlNode is XmlElement){
              // This matches all descendants, not just direct children, so nested tags with the
              // same name are included.
              XmlNodeList tagNodes=((XmlElement) m_xmlNode).GetElementsByTagName(sTag);
              datDocNodes=new XDocNodes(tagNodes);
         }

         return datDocNodes;
     }

      /// <summary>
      /// Clean(Collapse) the childnode of current node
      /// </summary>
     public void Clear(){
         m_xmlNode.RemoveAll();
     }
     
     /// <summary>
     /// Collects all subnodes tags and their attributes into hashtable
     /// </summary>
     /// <param name="sValueAttrName">Attribute to take value of  property</param>
     /// <param name="htOut">Out table</param>
     public void CollectProperties(String sValueAttrName,Hashtable htOut){

         XDocNodes datDocNodes=GetChilds();
         // Rebuilds the indexed list with element children only, so Count and the indexer below
         // skip text and comment nodes.
         datDocNodes.SetElementsOnlyFilter(); //take only tags, no characters

          //cicle thorugh element children
          for(int nI=0;nI<datDocNodes.Count;nI++){

              XDocNode nodeChild=datDocNodes[nI];

               //take name of element
              string sPropName=nodeChild.Name;

               //take value of element
              string sPropValue=nodeChild.GetAttribute(sValueAttrName);
              
              //add property to table
              htOut[sPropName]=sPropValue;
           
          }
     }
     
    }

}
