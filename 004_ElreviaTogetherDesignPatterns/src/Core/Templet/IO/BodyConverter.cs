/*
 * Rewrites a loaded templet document in place and returns the document itself. PostLoad finds the
 * first "templet" node under Root and copies display names from its UI section onto matching input
 * parameters. If that step succeeds, it reads the header nodes and rewrites each statement's "in"
 * nodes into the names and values used later. A header "parent-upid" node marks the templet as a
 * participant, which also remaps "#Pattern" and "#Container" references.
 */
using System.Collections;


using Elrevia.Together.DesignPatterns.Core.Registry.IO;
using Elrevia.Together.InternalAPI.Util.XmlUtil;

namespace Elrevia.Together.DesignPatterns.Core.Templet.IO
{
    /// <summary>
    /// Summary description for BodyConverter.
    /// </summary>
    class BodyConverter : HeaderConverter
    {
        private string fileName;
        /// <summary>
        /// Must be set before convetStatements runs, because the reference rewriting there depends
        /// on it.
        /// </summary>
        private bool isParticipant = false;
        protected XDocNode bodyNode;

        public BodyConverter(string sFileName) : base(sFileName)
		{
            fileName = sFileName;
        }
        internal override XDocument PostLoad()
		{
			//BODY GET
			getBodyNode();

			// Statements are converted only when a body with at least one UI parameter exists;
			// otherwise the document is returned unchanged.
			if(convetUI_2_input()){
				getHeaderNodes();
				XDocNode parentUPIDNode = headerNodes["parent-upid"] as XDocNode;
				if(parentUPIDNode != null){
					isParticipant = true;
				}
				//BODY.in
				convetStatements();
			}
			return this;
		}
		
		protected void getBodyNode()
		{
			// headerNodes is replaced by an empty table here, and PostLoad reads it only after
			// getHeaderNodes has run.
			headerNodes = new Hashtable();
			XDocNodes docNodes = this.Root.GetChilds("templet");
			if(docNodes.Count > 0){
				bodyNode = docNodes[0];
			}
		}
        private bool convetUI_2_input()
		{
			if(bodyNode == null){
				return false;
			}
			XDocNodes dNodesUI = bodyNode.GetChilds("UI");
			if(dNodesUI.Count == 0){
				return false;
			}
			dNodesUI = dNodesUI[0].GetChilds("parameter");
			if(dNodesUI.Count == 0){
				return false;
			}
			// Maps each UI parameter name to its node; if names repeat, the last node wins.
			Hashtable nameUINodeMap = new Hashtable ();
			for (int i = 0; i < dNodesUI.Count; i++) {
				XDocNode paramNodeUI = dNodesUI[i];
				string paramNameUI = paramNodeUI.GetAttribute("name","");
				nameUINodeMap[paramNameUI] = paramNodeUI;
			}
			XDocNodes dNodesInput = bodyNode.GetChilds("input");
			if(dNodesInput.Count == 0){
				// UI parameters without an input section still count as success, so the statements
				// are still converted.
				return true;
			}
			dNodesInput = dNodesInput[0].GetChilds("parameter");
			for (int i = 0; i < dNodesInput.Count; i++) {
				XDocNode paramNodeInput = dNodesInput[i];
				string paramNameInput = paramNodeInput.GetAttribute("name","");
				XDocNode paramNodeUI = nameUINodeMap[paramNameInput] as XDocNode;
				// An input parameter with no UI parameter of the same name keeps its own
				// displayname.
				if(paramNodeUI != null){
					paramNodeInput.SetAttribute("displayname",paramNodeUI.GetAttribute("displayname"));
				}
			}
			return true;
		}
		private void convetStatements()
		{
			if(bodyNode == null){
				return ;
			}
			XDocNodes docNodes = bodyNode.GetChilds("body");
			if(docNodes.Count == 0){
				return ;
			}
			docNodes = docNodes[0].GetChilds("stmt");
			if(docNodes.Count == 0){
				return ;
			}
			for (int i=0; i < docNodes.Count; i++) {
				XDocNode stmtNode = docNodes[i];
				string action = stmtNode.GetAttribute("action");
				XDocNodes inNodes = stmtNode.GetChilds("in");
				XDocNode parentNode = null;
				XDocNode clientNode = null;
				XDocNode shapetypeNode = null;
				XDocNode typeNameNode = null;
				XDocNode docAggregationNode = null;
				bool isInterface = false;
				bool constructor = false;
				for (int j=0; j < inNodes.Count; j++) {
					XDocNode inNode = inNodes[j];
					string name = inNode.GetAttribute("name","");
					if(name.Length == 0){
						continue;
					}
					string value = inNode.GetAttribute("value","");
					// A visibility keyword used as a name becomes a single visibility property,
					// e.g. name="private" becomes name="visibility" value="private".
					if(name.Equals("public") || name.Equals("protected") || name.Equals("private")) {
						inNode.SetAttribute("name", "visibility");
						inNode.SetAttribute("value", name);
					} else if(name.Equals("client")){
						clientNode = inNode;
					} else if(name.Equals("parent")){
						parentNode = inNode;
					}else if(name.Equals("shapetype")){
						shapetypeNode = inNode;
						inNode.SetAttribute("value",transformMetaclass(value));
						// Here value is the original shapetype, read before transformMetaclass.
						// Creating one of these kinds sets useExistent, the statement attribute
						// that StatementsLoader reads with "false" as its default.
						if("create".Equals(action) &&
							("Class".Equals(value)
							|| "Operation".Equals(value)
							|| "Attribute".Equals(value)
							|| "AssociatesLink".Equals(value)
							|| "ImplementationLink".Equals(value)
							|| "GeneralizationLink".Equals(value)
							)){
							stmtNode.SetAttribute("useExistent", "true");
						}
					} else if(name.Equals("typeName")){
						typeNameNode = inNode;
					} else if(name.Equals("interface")){
						isInterface = true;
					} else if(name.Equals("constructor")){
						constructor = true;
					} else if(name.Equals("doc.aggregation")){
						docAggregationNode = inNode;
					} else if(value.Length == 0 && name.Equals("abstract")){
						inNode.SetAttribute("value",transformMetaclass("1"));
					}
					if(isParticipant){
						// Tests the value read at the top of the loop, e.g.
						// "#Pattern.Participant(Leaf)" becomes "#Container.Role(Leaf)" and
						// "#Pattern" becomes "#Container".
						if(value.Equals("#Container")){
							inNode.SetAttribute("value","#Container.Parent");
						} else if(value.Equals("#Pattern")){
							inNode.SetAttribute("value","#Container");
						} else if(value.IndexOf("#Pattern.Participant(") >= 0){
							inNode.SetAttribute("value",value.Replace("#Pattern.Participant(","#Container.Role("));
						}
					}
				}
				// A client without a parent gets a new parent in-node that carries the client's
				// value.
				if(clientNode != null && parentNode == null){
					parentNode = stmtNode.AddNode("in");
					parentNode.SetAttribute("name","parent");
					parentNode.SetAttribute("value",clientNode.GetAttribute("value"));
				}
				if(shapetypeNode != null){
					if(isInterface) {
						shapetypeNode.SetAttribute("value", transformMetaclass("Interface"));
					}
				}
				if(shapetypeNode != null){
					if(constructor) {
						XDocNode typenode = stmtNode.AddNode("in");
						typenode.SetAttribute("name", "stereotype");
						typenode.SetAttribute("value", "constructor");
					}
				}
				if(shapetypeNode != null && typeNameNode != null) {
					string shapetypevalue = shapetypeNode.GetAttribute("value");
					// The shapetype value has already passed through transformMetaclass, so it is
					// compared with the transformed "Operation".
					if(shapetypevalue.Equals(transformMetaclass("Operation"))) {
						typeNameNode.SetAttribute("name", "returnType");
					}
				}
				if(docAggregationNode != null){
					string docAggregationValue = docAggregationNode.GetAttribute("name");
					docAggregationNode.SetAttribute("name","linkType");
					// The name is always "doc.aggregation" here, so Substring(4) yields the value
					// "aggregation".
					docAggregationNode.SetAttribute("value", docAggregationValue.Substring(4));
				}
			}
		}
	}
}
