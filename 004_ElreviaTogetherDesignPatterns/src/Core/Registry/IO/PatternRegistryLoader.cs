/*
 * Fills a PatternRegistry from the user's PatternRegistry.xml. Load first checks that the file's
 * recorded `home` equals the current pattern application home. It then turns each `pattern` child
 * into a PatternRegistryItem and adds it to the registry. Each item is read as a fixed set of
 * named child elements carrying `value` attributes, the layout PatternRegistrySaver writes.
 */
namespace Elrevia.Together.DesignPatterns.Core.Registry.IO
{

using System;
using System.Collections;

using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

using Elrevia.Together.DesignPatterns.InternalAPI.Utils;

using Elrevia.Together.InternalAPI.Util.XmlUtil;

using Elrevia.Together.DesignPatterns.Gate;

    using System.IO;
internal class PatternRegistryLoader

    {

    /// <summary>
    /// Resolved through FolderGate on every access rather than cached.
    /// </summary>
    static private String FileName  {  get  {  return FolderGate.GetInstance().GetUserFileToWrite("PatternRegistry.xml"); }  }

    public static bool isRegestryExist()
    {
        return File.Exists(FileName);
    }

    private PatternRegistry m_objRegistry;

    public PatternRegistryLoader( PatternRegistry objRegistry )
    {
        m_objRegistry = objRegistry;
    }

// Methods

    public bool Load( )
    {
        bool bResult = false;
        try    {
            XDocument xDoc = new XDocument( FileName, "patterns" );
            String AsPatternApplicationHome = xDoc.Root.GetAttribute( "home" );
            // An exact string comparison. A file written under a different home adds no items and
            // returns false.
            if    ( AsPatternApplicationHome != FolderGate.GetInstance().GetPatternApplicationHome() )
                return false;

            XDocNodes nodes = xDoc.Root.GetChilds( "pattern" );
            {    for    ( int i=0; i<nodes.Count; ++i )
                {
                    XDocNode objNode = nodes[i];
                    PatternRegistryItem objItem = LoadNode( objNode );
                    // If a later node throws, the items already added stay in the registry and
                    // Load returns false.
                    m_objRegistry.AddItem( objItem );
                }
            }
            bResult = true;
        }
        catch (Exception exc) {
            if(Tracer.Debug && (Tracer.MIN_LEVEL>=Tracer.ERROR))
                Tracer.Trace(Tracer.ERROR, exc);
        }
        return bResult;
    }


    /// <summary>
    /// Reads fourteen fixed property names, so every item gets every key, with "" for any that is
    /// missing.
    /// </summary>
    private PatternRegistryItem LoadNode( XDocNode objNode )
    {
        PatternRegistryItem objResult = new PatternRegistryItem( m_objRegistry );
        Hashtable htItemProperties = new Hashtable();
        LoadProperty( objNode, "category", "", htItemProperties );
        LoadProperty( objNode, "default", "", htItemProperties );
        LoadProperty( objNode, "enabled", "", htItemProperties );
        LoadProperty( objNode, "description", "", htItemProperties );
        LoadProperty( objNode, "diagrams", "", htItemProperties );
        LoadProperty( objNode, "goal", "", htItemProperties );
        LoadProperty( objNode, "language", "", htItemProperties );
        LoadProperty( objNode, "name", "", htItemProperties );
        LoadProperty( objNode, "path", "", htItemProperties );
        LoadProperty( objNode, "containerMetaclasses", "", htItemProperties );
        LoadProperty( objNode, "createdMetaclasses", "", htItemProperties );
        LoadProperty( objNode, "type", "", htItemProperties );
        LoadProperty( objNode, "parent-upid", "", htItemProperties );
        LoadProperty( objNode, "upid", "", htItemProperties );
        objResult.SetProperties( htItemProperties );
        return objResult;
    }


    /// <summary>
    /// Takes the `value` attribute of the first child with that name, or the default. Hashtable.Add
    /// throws on a repeated name, but LoadNode passes each name only once.
    /// </summary>
    private void LoadProperty ( XDocNode objNode, String sName, String sDefaultValue, Hashtable htOut ) 
    {
        String sValue = sDefaultValue;
        XDocNodes arrNodes = objNode.GetChilds( sName );
        if ( arrNodes.Count > 0 ) {
            XDocNode objFoundNode = arrNodes[0];
            sValue = objFoundNode.GetAttribute( "value", sDefaultValue );
        }
        htOut.Add( sName, sValue );
    }

    }


}
