/*
 * Static helpers for XMI import and export. They map diagram metaclass names to XMI diagram names
 * and hold the current import and export data in static fields shared by every caller. They also
 * walk the model tree to find packages, projects, references and qualified names, including
 * template bindings. TreeCut records a subtree in a static EntityNode tree, which TreePaste later
 * re-creates under a new root. The language and profile checks read the project from importData if
 * it is set, otherwise from exportData, so one of the two must be set first.
 */
namespace Elrevia.Together.XMIExchange.util {
	using System;
	using System.Collections;
	using Elrevia.Together.InternalAPI.Util;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Enums;
	using Elrevia.Together.OpenAPI3.Model.Utils;
	using Elrevia.Together.XMIExchange.elements;
	using Elrevia.Together.XMIExchange.Wizards;
	
	public class InterchangeUtils {
	
		public const string TEMPLATE_DELETED = "deleted";
	
		/// <summary>
		/// Root of the tree captured by the latest top-level TreeCut; TreePaste does nothing while
		/// it is null, and each new top-level cut replaces it.
		/// </summary>
		private static EntityNode ourRootCutElement = null;
		/// <summary>
		/// Set through the setters below. getProjectLanguage and isUML20 prefer importData, while
		/// isInProject always compares against exportData's project.
		/// </summary>
		private static XMIImportData importData;
		private static XMIExportData exportData;

		/// <summary>
		/// Compared with the project LANGUAGE property through string Equals, so the match is
		/// case-sensitive.
		/// </summary>
		public static string CSHARP = "csharp";
		public static string VBNET = "vbnet";
		public static string DESIGN = "design";
		public static string DELPHI = "delphi";
		public static string CPP = "cpp";
		
		public static string convertConstants(Entity constToConvert)	{
			string newMetatype = constToConvert.getUniqueName().getMetaclass();
			if ("Activity Diagram".Equals(newMetatype)) 			newMetatype = "ActivityDiagram";		
			else if ("Use Case Diagram".Equals(newMetatype)) 		newMetatype = "UseCaseDiagram";			
			else if ("Class Diagram".Equals(newMetatype) && !isDefaultDiagram(constToConvert))	newMetatype = "ClassDiagram";					
			else if ("Interaction Diagram".Equals(newMetatype)) {
				string type = constToConvert.getPropertyValue("@ViewType");					
				if ("Collaboration".Equals(type)) 		newMetatype = "CollaborationDiagram";		
				else if ("Sequence".Equals(type)) 		newMetatype = "SequenceDiagram";			
				else if (type==null)					newMetatype = "CollaborationDiagram"; 
			}
			else if ("State Diagram".Equals(newMetatype))	newMetatype = "StateDiagram";
			else if ("Component Diagram".Equals(newMetatype)) newMetatype = "ModuleDiagram";
			else if ("Deployment Diagram".Equals(newMetatype)) newMetatype = "DeploymentDiagram";
			else if (isDefaultDiagram(constToConvert)) { 						
				if(XMI11Export.isRoseSpecificExport())  newMetatype = "ClassDiagram";  
				else newMetatype = "PackageDiagram"; 
			}
			return newMetatype;
		}

		public static XMIImportData getImportData() {
			return importData;
		}
		public static XMIExportData getExportData() {
			return exportData;
		}
		
		public static void setImportData(XMIImportData data) {
			importData=data;
		}
		
		public static void setExportData(XMIExportData data) {
			exportData=data;
		}
		
		/// <summary>
		/// Starts at the parent, so the element itself is never returned even if it is a Package;
		/// returns null when no ancestor has the Package metaclass.
		/// </summary>
		public static Entity getContainingPackage(Entity element){
            Entity parent=element.getParent();
            while(parent!=null && ! "Package".Equals(parent.getUniqueName().getMetaclass()))
                   parent=parent.getParent();
             return parent;
        }

        /// <summary>
        /// Scans every reference in every child reference collection of the diagram and returns the
        /// first whose entity equals element under ==; returns null if either argument is null or
        /// nothing matches.
        /// </summary>
        public static Reference findReference( Entity element, Entity diagramEntity ){
			if(element==null || diagramEntity==null)
				return null;
			ReferenceCollectionEnumeration rce = diagramEntity.childReferenceCollections();
			while(rce.hasMoreElements()){
			    ReferenceEnumeration re= rce.next().references();
			    while(re.hasMoreElements()){
			         Reference r =re.next();
			         if(r.getEntity()==element) {	return r;}
			         }
			    }
			return null;
		}

		public static ReferenceEnumeration references(Entity diagramEntity){
			if(diagramEntity==null)
				return null;
			// Only the first child reference collection is used, unlike findReference, which scans
			// all of them.
			return diagramEntity.childReferenceCollections().next().references();
		}
		

	// Cut a part

		public static void TreeCut( Entity root, EntityNode node ) {
			// A null node starts a new capture rooted at root. Recursive calls pass the parent's
			// node, so the EntityNode tree mirrors the entity subtree depth-first. Example: a
			// package with classes A and B yields a root node with two children.
			if( node == null ) {
				ourRootCutElement = new EntityNode( root );
				node = ourRootCutElement;
			}
			else {
				node = node.addChild( root );
			}
            EntityEnumeration entities = root.childEntities();
			while( entities.hasMoreElements() ) {
				Entity child = entities.next();
			    TreeCut( child, node );
			}
		}

	// Paste a part
	
		public static void TreePaste( Entity root, EntityNode node) {
			bool debug = false;
			// A null node starts pasting from the captured root. For each node the old entity's
			// properties are stored, a child of the same metaclass is created under root and gets
			// those properties, and references are switched from the old entity to the new one.
			// The node's children are then pasted under the new child, and only afterwards is the
			// old entity deleted.
			if( ourRootCutElement != null ) {
				if( node == null ) 
					node = ourRootCutElement;

				Entity entity = node.getEntity();

				// The snapshot is taken from the old entity and applied to the new child by
				// updateProperties below.
				IEnumerator store = XMI11Import.storeProperties( entity ).GetEnumerator();

			if (debug) 
			{
			    Diagnostic.print( "PASTE1: " + entity.getPropertyValue(XMIPropertySet.NAME) );
							   XMIElementImpl.showProperties( entity );			
			}
	
				String type=entity.getUniqueName().getMetaclass();

				Entity child;

				// When the child cannot be created under root, the subtree is not pasted and the
				// original entity stays where it is.
				if(XMIImportUtils.canCreateChildEntity( type, entity , root ))
				{
					String name=entity.getPropertyValue( XMIPropertySet.NAME ); 
					child = XMIImportUtils.createChildSilent( type, entity, root );
	

					if (debug) {
						Diagnostic.print("PASTE2: " + child.getPropertyValue(XMIPropertySet.NAME));
						XMIElementImpl.showProperties(child);
					}

					XMI11Import.updateProperties(child, store, debug);

					if (debug) {
						Diagnostic.print("PASTE3: " + child.getPropertyValue(XMIPropertySet.NAME) + " : " + child.isDeleted());
						XMIElementImpl.showProperties(child);
					}
			
				//new method for updating references
				fixTablesWithThisElement( entity , child );

				IEnumerator enu = node.getChilds();
				while( enu.MoveNext() ) {
					EntityNode subNode = ( EntityNode )enu.Current;
					TreePaste( child, subNode);	
				}

				 // A VetoException is swallowed, so a vetoed delete leaves the old entity in the
				 // model next to its copy.
				 try{entity.delete();}catch(VetoException) {} 
				} //end if

			}
		}



		/// <summary>
		/// Hands the old/new pair to XMIImportUtils.replace so that references to the cut entity
		/// point to the pasted one.
		/// </summary>
		private static void fixTablesWithThisElement(Entity oldElement , Entity newElement)
		{
			XMIImportUtils.replace(oldElement , newElement);
		}


		/// <summary>
		/// Checks the element itself first, then climbs parents recursively; returns null for null
		/// input or when no ancestor has the given metaclass.
		/// </summary>
		public static Element findParentElement( Element element, String metaclass) {
			if( element == null || metaclass == null )
				return null;
			String elementMetaclass=element.getUniqueName().getMetaclass();
			  if( metaclass.Equals(elementMetaclass ))
					return element;
				return findParentElement( element.getParent() , metaclass );
		}



		public static ReferenceCollection findParentDiagram( Reference ref1 ) {
			return ModelSearchHelper.FindParentDiagram( ref1 );
		}

		/// <summary>
		/// False when either element has no Project ancestor; otherwise true only when both resolve
		/// to equal Project elements.
		/// </summary>
		public static bool checkIfElementsInOneProject(Element first, Element second) {
			Element par = findParentElement(first , "Project");
			Element act = findParentElement(second , "Project");
			if (par == null || act == null) return false;
			return par.Equals(act);
		}

		
		public static Entity findElementByFQN(string fqn,Entity anchor) {
			return findElementByFQN(fqn, anchor, true);
		}
		
		/// <summary>
		/// With mbrenamed true, the FQN is first mapped through Renamer.getNewFqn, so lookups
		/// follow renames made during the exchange.
		/// </summary>
		public static Entity findElementByFQN(string fqn,Entity anchor, bool mbrenamed) {
			Entity res = ProjectUtils.FindEntityByQName(mbrenamed? Renamer.getNewFqn(fqn):fqn,anchor);
			return res;
		}

		public static string getFQN(Elrevia.Together.OpenAPI3.Model.Elements.Element element) {
			if (element == null) return null;
			string name = element.getPropertyValue("$name");
			return getFQN(element,name);
		}
		
		/// <summary>
		/// Prefixes name with the parent's $qualified_name: parent "a.b" and name "C" give "a.b.C".
		/// A missing parent, or a null or empty parent qualified name, returns name alone.
		/// </summary>
		public static string getFQN(Elrevia.Together.OpenAPI3.Model.Elements.Element element,string name) {
			Elrevia.Together.OpenAPI3.Model.Elements.Element parent = element.getParent();
			if (parent == null) return name;
			string parentfqn = parent.getPropertyValue("$qualified_name");	
			if(parentfqn != null && parentfqn.Length> 0) {
				return parentfqn+"."+name;
			}
			else return name;
		}
		
		/// <summary>
		/// When importData is null, exportData must be set. Returns null when the chosen data holds
		/// no project.
		/// </summary>
		public static string getProjectLanguage() {
			Entity proj;
			if( importData != null ) 
				proj = importData.getProject();
			else 
				proj = exportData.getProject();

			if( proj == null )
				return null;
			return proj.getPropertyValue( XMIPropertySet.LANGUAGE );
		}
	   public static bool isUML20()	{
			Entity proj;
			if( importData != null ) 	proj = importData.getProject() ;
			else 						proj = exportData.getProject() ;
			if (proj != null) {	
				string profile = ProjectUtils.GetProfile(proj);
				if ("uml20".Equals(profile)) return true;
			}
			return false;
		}

		public static bool isCSHARP() {
			return CSHARP.Equals(getProjectLanguage());
		}
		public static bool isVBNET() {
			return VBNET.Equals(getProjectLanguage());
		}
		public static bool isDESIGN() {
			return DESIGN.Equals(getProjectLanguage());
		}	
		public static bool isDELPHI() {
			return DELPHI.Equals(getProjectLanguage());
		}
		public static bool isCPP() {
			return CPP.Equals(getProjectLanguage());
		}
		
		public static bool isModelProperty(string propertyName) {
			return PropertyUtils.IsModelProperty( propertyName );
		}

		/// <summary>
		/// True for every Package Diagram, and for a Class Diagram whose IS_DEFAULT_DIAGRAM value
		/// is "true" in any letter case.
		/// </summary>
		public static bool isDefaultDiagram(Entity diagram) {
			if(diagram==null) return false;
			string mclass=diagram.getUniqueName().getMetaclass();
			string dd = diagram.getPropertyValue(XMIPropertySet.IS_DEFAULT_DIAGRAM);
			return ( "Package Diagram" .Equals(mclass) || ( "Class Diagram" .Equals(mclass) && dd!=null &&  dd.Equals("true", StringComparison.InvariantCultureIgnoreCase)));
		}
		
		/// <summary>
		/// Compares the nearest Project ancestor with exportData's project, so it depends on export
		/// data being set.
		/// </summary>
		public static bool isInProject(Entity element) {
			return (element != null && ModelSearchHelper.FindParentByMetaclass(element, new String[] { "Project" } ) == exportData.getProject());
		} 

		public static bool isLink(Entity element) {
			if (element == null) return false;
			return "Category_Link".Equals(element.getMetaInfo().TheMetaCategory);
		}

		/// <summary>
		/// A template is any entity with at least one GENERIC_PARAMS property.
		/// </summary>
		public static bool isTemplate(Entity element) {
			if( element == null )
				return false;
			PropertyEnumeration props = element.properties( XMIPropertySet.GENERIC_PARAMS );
			return ( props != null && props.hasMoreElements() );
		}
		
		/// <summary>
		/// Maps each parameter name to its spec, with a missing spec becoming "". A repeated name
		/// keeps its first spec. Hashtable enumeration order is unspecified, so callers may list
		/// parameters in an order other than the declared one.
		/// </summary>
		public static Hashtable extractParametersBinding(Entity element) {
			if( ! isTemplate(element) )
				return null;
			Hashtable result = new Hashtable();
			PropertyEnumeration props = element.properties(XMIPropertySet.GENERIC_PARAMS);
			while ( props.hasMoreElements() ) {
				PropertyMap subprops = props.next().getSubproperties();
				String name = subprops.getPropertyValue( "$g$name");
				String spec = subprops.getPropertyValue("$g$spec");
				if( spec == null ) spec = "";
				if( ! result.ContainsKey(name) ) result[name] = spec;
			}
			return result;
		}
 
		/// <summary>
		/// Recursion stops at null or at a Project, returning "", so the project name never
		/// appears. A blank name is skipped, though the dot is still added. Example: a project
		/// holding package "p" with template "List" whose parameter T has an empty spec gives "p"
		/// plus "." plus "List", then "&lt;T&gt;", producing "p.List&lt;T&gt;".
		/// </summary>
		public static String getQualifiedName( Entity entity ) {
			if( entity == null || (entity.getMetaInfo() != null && "Project".Equals(entity.getMetaInfo().TheMetaclass)) )
				return "";
			String result = getQualifiedName(entity.getParent());
			if (result.Length > 0) 
				result += ".";
			String name = entity.getPropertyValue(XMIPropertySet.NAME);
			if( name != null && name.Trim().Length > 0 )
				result += name;
			if( ! isTemplate(entity) )
				return result;

			result += "<";
			Hashtable bindings = extractParametersBinding(entity);
			IEnumerator keys = bindings.Keys.GetEnumerator();
			// The iterator is advanced one step ahead so that the loop knows whether to add a
			// comma after the current entry.
			bool hasNext = keys.MoveNext();
			while( hasNext ) {
				String key = (String)keys.Current;
				hasNext = keys.MoveNext();
				String value = (String)bindings[ key ];
				if( value != null && value.Length > 0 ) {
					// A spec that resolves to no entity is used as raw text. An entity outside the
					// export project contributes its FULL_NAME, and one inside contributes its own
					// qualified name, computed recursively.
					Entity bindEntity = ModelSearchHelper.GetEntity(entity.getModel().findElement(value));
					if( bindEntity == null )
						result += value;
					else if( ! isInProject(bindEntity) )
						result += bindEntity.getPropertyValue(XMIPropertySet.FULL_NAME);
					else
						result += getQualifiedName(bindEntity);
				}
				else result += key; 
				if( hasNext )
					result += ",";
			}
			result += ">";
			return result;
		}

		/// <summary>
		/// Builds the name from the binding link's destination and the link's own GENERIC_PARAMS.
		/// Unlike getQualifiedName, every value is looked up, including empty ones, and the
		/// parameter name is never used as a fallback.
		/// </summary>
		public static String getQualifiedTemplateName( Link bindinglink ) {
			Element realizeelement = bindinglink.Destination;
			String result = getQualifiedName( realizeelement.getParent() );
			if( result.Length > 0 ) 
				result += ".";
			result += realizeelement.getPropertyValue(XMIPropertySet.NAME) + "<";
			Hashtable bindings = extractParametersBinding((Entity)bindinglink);
			IEnumerator keys = bindings.Keys.GetEnumerator();
			bool hasNext = keys.MoveNext();
			while( hasNext ) {
				String key = (String)keys.Current;
				hasNext = keys.MoveNext();
				String value = (String)bindings[ key ];
				Entity bindEntity = ModelSearchHelper.GetEntity(realizeelement.getModel().findElement(value));
				if( bindEntity == null )
					result += value;
				else if( ! isInProject(bindEntity) )
					result += bindEntity.getPropertyValue(XMIPropertySet.FULL_NAME);
				else
					result += getQualifiedName(bindEntity);
				if( hasNext )
					result += ",";
			}
			return result+">";
		}
}
}
