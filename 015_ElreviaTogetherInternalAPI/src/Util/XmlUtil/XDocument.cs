using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;

using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.InternalAPI.Util.XmlUtil {    

    /// <summary>
    /// Wrapper class to work with an XML document. 
    /// </summary>
    public class XDocument{

        /// <summary>
        /// Constants
        /// </summary>
     public const String DEFAULT_ROOTTAGNAME="tgroot";

     private string m_sFileName;
     private string m_sRootTagName;
     private string m_sEncoding;

        /// <summary>
        /// m_xmlDocument is a .NET document object wich is contained by this class
        /// for further work with xml inside
        /// </summary>
     private XmlDocument m_xmlDocument;

        /// <summary>
        /// m_objRoot is a special XDocNode object wich wraps the root element of m_xmlDocument
        /// </summary>
     private XDocNode m_objRoot;

     /// <summary>
     /// Loads the file if it already exists; otherwise builds a new document in memory with the
     /// given root tag. Nothing is written to disk until a save.
     /// </summary>
     public XDocument(string sFileName, string sRootTagName) {

        m_sFileName=sFileName;
        m_sRootTagName=sRootTagName;
        InitializeDocument();

     }

     public XDocument(string sFileName, string sRootTagName,string sEncoding) {

        // The encoding is set before initialization because Create writes it into the XML
        // declaration.
        m_sEncoding=sEncoding;
        m_sFileName=sFileName;
        m_sRootTagName=sRootTagName;
        InitializeDocument();

     }

     public XDocument(string sFileName) : this(sFileName, DEFAULT_ROOTTAGNAME) {
        
     }
     
     /// <summary>
     /// Root element for XML-document
     /// </summary>
     public XDocNode Root{
            get{
             return m_objRoot;
        }
     }

     /// <summary>
     /// Clears document (cleans root element)
     /// </summary>
     public void Clear(){
         // The root is always set once construction has succeeded.
         m_objRoot.Clear();
     }   

     /// <summary>
     /// Failures are traced, not thrown; false signals that nothing was saved.
     /// </summary>
     public bool Save(string fileName){

      bool returnValue = false;

        try{

            m_xmlDocument.Save(fileName);
            returnValue = true;

        }
        catch (Exception ex){
            DebugMonitor.TraceException(this,ex);
        }

      return returnValue;

     }


     public bool Save(){

      bool returnValue = false;

        try{

            m_xmlDocument.Save(m_sFileName);
            returnValue = true;

        }
        catch (Exception ex){
            DebugMonitor.TraceException(this,ex);
        }

      return returnValue;

     }


     /// <summary>
     /// Writes the stylesheet's output to the constructor file name in the given encoding; the
     /// untransformed document is not saved.
     /// </summary>
     public bool Save(string stylesheetUrl, System.Text.Encoding encoding) {

        bool returnValue = false;

        
        try{

            // Use the XslTransform class to transform the XDocument object.
            XslTransform xslt = new XslTransform();
            xslt.Load(stylesheetUrl);

            //use XDoc - IXPathNavigable  - XMLWriter
            StringBuilder sbuf = new StringBuilder();
            // The document is serialized to text and reparsed as an XPathDocument, which serves as
            // the read-only input for the transform.
            m_xmlDocument.Save(new System.IO.StringWriter(sbuf));
            XPathDocument xDoc = new XPathDocument(new System.IO.StringReader(sbuf.ToString()));

            XmlWriter xmlWriter = new XmlTextWriter(m_sFileName,encoding);
                                    
            xslt.Transform(xDoc, null, xmlWriter, null);
             
            // Close is reached only on success; if the transform throws, the writer is left open.
            xmlWriter.Close();

            returnValue = true;
                             
        }
        catch (Exception ex){
            DebugMonitor.TraceException(this,ex);
        }

        return returnValue;

     }

    private void InitializeDocument(){

        try{

               m_xmlDocument = new XmlDocument();
               // When loading fails, the exception is traced and then rethrown.
               if(File.Exists(m_sFileName))
                   Load();
               else 
                   Create();

        }
         catch (Exception ex){
            DebugMonitor.TraceException(this,ex);
            throw;
        }

        
    }

    private void Load() {

        m_xmlDocument.Load(m_sFileName);        
        m_objRoot=new XDocNode(m_xmlDocument.DocumentElement);

    }
          

    /// <summary>
    /// create
    /// </summary>

    protected void Create()
    {    
        m_xmlDocument = new XmlDocument();

        // With the three-argument constructor unused, the encoding is null and the declaration has
        // no encoding attribute.
        XmlDeclaration xmlDeclaration = m_xmlDocument.CreateXmlDeclaration("1.0", m_sEncoding, null);


        m_xmlDocument.AppendChild(xmlDeclaration);
        XmlNode xmlRootNode=m_xmlDocument.CreateElement(m_sRootTagName);
        m_xmlDocument.AppendChild(xmlRootNode);

        m_objRoot=new XDocNode(xmlRootNode);

    }

        

    
   }

}
