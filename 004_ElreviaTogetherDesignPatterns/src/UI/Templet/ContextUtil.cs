/*
 * Fills an empty templet design tree from a set of selected model elements so that they can be
 * recreated later. Each selected parameter gets an input variable, an output variable and a create
 * statement, and its contained elements, links and hyperlinks become further create statements.
 * InitializeSelectedElements runs the build in a fixed order: names and macros, then element
 * statements top-down, then link statements, branching fixups, the optional pattern object and
 * finally a shift of diagram positions. The private helpers share tables that map each entity to
 * its reference string, create statement or use-existent flag, and later steps read what earlier
 * steps wrote, so the order matters.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.DesignPatterns.Templet;
using Elrevia.Together.DesignPatterns.MetaInfo;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Code;

using Elrevia.Together.DesignPatterns.Core.Templet.Compiler;
using Elrevia.SCI;



namespace Elrevia.Together.DesignPatterns.UI.Templet
{
	/// <summary>
	/// Keeps the per-build tables; a second InitializeSelectedElements call on a tree that already
	/// has content returns without changes.
	/// </summary>
	class ContextUtil {

		/// <summary>
		/// Whole design tree; the constructor finds the three roots below inside it by node kind.
		/// </summary>
		private CTWTreeNode m_tnDesignTree;
		private CTWTreeNode m_tnDesignInput;
		private CTWTreeNode m_tnDesignOutput;
		private CTWTreeNode m_tnDesignBody;
		/// <summary>
		/// Entities of the selected parameters; membership makes CreateEntityStatement take the
		/// element's name from its input variable, and an empty list suppresses the pattern object.
		/// </summary>
		private ArrayList m_enElements = new ArrayList();
		private Hashtable m_enAllElements = new Hashtable();
		/// <summary>
		/// Entities whose create statement reuses an existing element; CreateLinkStatement reuses
		/// existing links whose container is a key here.
		/// </summary>
		private Hashtable m_enUseExistent = new Hashtable();
		/// <summary>
		/// Parameter entity to "@" plus parameter name, the reference to its input variable.
		/// </summary>
		private Hashtable m_enInputNames = new Hashtable();
		private Hashtable m_enOutputNames = new Hashtable();
		/// <summary>
		/// Ordered DictionaryEntry pairs of element name to output macro, passed to
		/// StringUtil.replaceTypeReference whenever property text is rewritten.
		/// </summary>
		private ArrayList m_htMacros = new ArrayList();
		/// <summary>
		/// Element entity to its create statement node, so link-derived properties can be added to
		/// that statement after all elements exist.
		/// </summary>
		private Hashtable m_enAllCreateStatement = new Hashtable();
		/// <summary>
		/// Link entity to its create statement node, walked by BranchinhHack.
		/// </summary>
		private Hashtable m_enAllCreateLinkStatement = new Hashtable();
		/// <summary>
		/// Positions of shapes that sit directly on a diagram, shifted together at the end of
		/// InitializeSelectedElements.
		/// </summary>
		private ArrayList m_arrPositions = new ArrayList();
		/// <summary>
		/// Supplies the pattern name, UPID and the context diagram used by findReference.
		/// </summary>
		private CTWData.General m_objGeneralData = null ;

		/// <summary>
		/// Later code dereferences all three roots, so the tree must already contain input, output
		/// and statement root nodes.
		/// </summary>
		public ContextUtil (CTWTreeNode objDesignTree, CTWData.General generalData) {
			m_tnDesignTree = objDesignTree;
			m_objGeneralData = generalData;
			m_tnDesignInput = m_tnDesignTree.Find (CTWTreeNode.Kind.InputRoot);
			m_tnDesignOutput = m_tnDesignTree.Find (CTWTreeNode.Kind.OutputRoot);
			m_tnDesignBody = m_tnDesignTree.Find (CTWTreeNode.Kind.StatementRoot);
		}

		private string getOutVariableMacro (TemplateUIParameter parameter) {
			StringBuilder buffer = new StringBuilder ();
			buffer.Append ('$');
			buffer.Append ('@');
			buffer.Append (getOutVariableName (parameter));
			buffer.Append ('$');

			return buffer.ToString ();
		}

		/// <summary>
		/// The same string names the output node and, prefixed with "@", fills the output and
		/// element reference tables.
		/// </summary>
		private string getOutVariableName (TemplateUIParameter parameter) {
			return "Result_" + parameter.Name; 
		}

		/// <summary>
		/// Returns at once if any of the three roots already has children, so an existing design is
		/// left alone; isCreatePattern adds a pattern element linked to the selected classes.
		/// </summary>
		public void InitializeSelectedElements (TemplateUIParameterTable parameters, bool isCreatePattern) {

			if ((m_tnDesignInput.Count + m_tnDesignOutput.Count + m_tnDesignBody.Count) > 0) {

				return;
			}

			// First pass registers each parameter entity and its input reference, and queues
			// macros keyed by the fully qualified name.
			for (int i = 0; i < parameters.Count; i++) {

				TemplateUIParameter parameter = parameters.GetTemplateUIParameter(i);

				Entity entity = parameter.Entity;

				m_enElements.Add (entity);

				m_enInputNames [entity] = "@" + parameter.Name;

				string name = entity.getPropertyValue ("$name");

				if (name != null) {

					String fqn = SourceMetaclasses.getFQN(entity);

					if (fqn != null) {
						m_htMacros.Add (new DictionaryEntry (fqn, getOutVariableMacro (parameter)));
					}
				}
			}

			// Short-name macros are added only after all fully qualified ones, so in m_htMacros
			// every FQN entry precedes every $name entry.
			for (int i = 0; i < parameters.Count; i++) {

				TemplateUIParameter parameter = parameters.GetTemplateUIParameter(i);

				Entity entity = parameter.Entity;

				//append this entity to theoutVariableMacros Array List
				if (entity.getPropertyValue ("$name") != null) {
					m_htMacros.Add (new DictionaryEntry (entity.getPropertyValue ("$name"), getOutVariableMacro (parameter)));
				}
			}

			// Third pass builds the variables; it must precede the child pass because
			// CreateChildNodes reads the parent references set here.
			for (int i = 0; i < parameters.Count; i++) {

				TemplateUIParameter parameter = parameters.GetTemplateUIParameter(i);

				Entity entity = parameter.Entity;

				//create input statement
				CTWTreeNode tnCurrent = m_tnDesignInput.Add ();

				CTWDataInput objCurrent = tnCurrent.Data as CTWDataInput;

				objCurrent.DefaultValue = parameter.DefaultValue;
				objCurrent.Description = parameter.Description;
				objCurrent.DisplayName = parameter.DisplayName;
				objCurrent.Name = parameter.Name;
				// String typed because CreateEntityStatement binds the element's name property to
				// this input variable.
				objCurrent.Type = TempletVariableType.TVT_String;

				//create output statement
				tnCurrent = m_tnDesignOutput.Add ();
				CTWDataOutput objCurrentOut = tnCurrent.Data as CTWDataOutput;

				objCurrentOut.Name = getOutVariableName (parameter); 
				objCurrentOut.Type = TempletVariableType.TVT_ModelElement;

				m_enOutputNames [entity] = "@" + objCurrentOut.Name;

				// Set before CreateEntityStatement runs, so the parameter keeps its "@Result_..."
				// reference instead of receiving a "#Get(...)" one.
				m_enAllElements [entity] = "@" + objCurrentOut.Name;

				// Only top parameters are created under "#Container" here; a non-top parameter
				// gets a statement only if CreateChildNodes reaches it as a child.
				if (parameters.isTopUIParameter (i)) {
					//create create statement
					CreateEntityStatement ("#Container", entity, parameter.Reference, parameter.UseExistent);
				}
			}

			// Children are created only after every top statement exists, so each top element
			// already has its reference in m_enAllElements.
			for (int i = 0; i < parameters.Count; i++) {
				if (parameters.isTopUIParameter (i)) {

					TemplateUIParameter parameter = parameters.GetTemplateUIParameter(i);
					
					Entity entity = parameter.Entity;
					
					CreateChildNodes (entity, parameter.UseExistent);
				}
			}

			// Links come after all elements so both endpoints have references; CreateLinks adds no
			// keys to m_enAllElements, so this enumeration stays valid.
			IEnumerator e = m_enAllElements.Keys.GetEnumerator ();

			while (e.MoveNext ()) {
				CreateLinks (e.Current as Entity); 
			}

			// Needs every link statement in m_enAllCreateLinkStatement, so it runs after the link
			// pass.
			BranchinhHack ();

			if (isCreatePattern) {
				CreatePatternObject (parameters);
			}

			// Finds the smallest left and top among recorded positions, e.g. shapes at (120,40)
			// and (80,200) give left 80 and top 40, which are passed to every Positions.Move; with
			// no positions both loops do nothing.
			int top = int.MaxValue;
			int left = int.MaxValue;
			for (int i = 0; i < m_arrPositions.Count; i++) {
				Positions positions = m_arrPositions[i] as Positions;
				if (left > positions.Left) {
					left = positions.Left;
				}
				if (top > positions.Top) {
					top = positions.Top;
				}
			}

			for (int i = 0; i < m_arrPositions.Count; i++) {
				Positions positions = m_arrPositions[i] as Positions;
				positions.Move (left, top);
			}
		}

		private void BranchinhHack () {
			Hashtable ilegaits = new Hashtable() ;

			IEnumerator ee = m_enAllCreateLinkStatement.Keys.GetEnumerator ();
			while (ee.MoveNext ()) {
				Entity entity = ee.Current as Entity;

				var branchingUidFor = entity.getPropertyValue ("@branchingAnchorUid") ;
				
				if (branchingUidFor != null && branchingUidFor.Length > 0) {
					ilegaits [branchingUidFor] = entity ;
					
					var nodeToFix = m_enAllCreateLinkStatement [entity] as CTWTreeNode;

					// Only rewrites a property CreateLinkStatement already wrote; none is added
					// here.
					updateStatemantProperty (nodeToFix, "branchingAnchorUin", branchingUidFor + "_old_uin");
				}
			}

			ee = m_enAllCreateLinkStatement.Keys.GetEnumerator ();
			while (ee.MoveNext ()) {
				Entity entity = ee.Current as Entity;

				var uin = entity.getUniqueName().getUin () ;

				if (ilegaits.ContainsKey (uin)) {
					// Fixup Branching
					
					var nodeToFix = m_enAllCreateLinkStatement [entity] as CTWTreeNode;

					if (!hasStatemantProperty (nodeToFix, "oldUin")) {
						CTWTreeNode nodeProperty = nodeToFix.Add ();
						CTWDataStatementProperty tnpProperty = nodeProperty.Data as CTWDataStatementProperty;
						tnpProperty.Name = "oldUin";
						tnpProperty.Value = uin + "_old_uin";
					}
				}
			}
		}

		/// <summary>
		/// Sets every direct StatementProperty child with that name; if none exists, nothing is
		/// added.
		/// </summary>
		private void updateStatemantProperty (CTWTreeNode tnCurrent, string property, string val) {
			for (int i = 0; i < tnCurrent.Count; i++) {
				CTWTreeNode item = tnCurrent [i];
				if (CTWTreeNode.Kind.StatementProperty.Equals (item.NodeKind)) {
					CTWDataStatementProperty tnpProperty = item.Data as CTWDataStatementProperty;
					if (tnpProperty.Name.Equals (property)) {
						tnpProperty.Value = val;
					}
				}
			}
		}

		/// <summary>
		/// True when a direct StatementProperty child has that name; used to avoid adding "oldUin"
		/// twice.
		/// </summary>
		private bool hasStatemantProperty (CTWTreeNode tnCurrent, string property) {
			for (int i = 0; i < tnCurrent.Count; i++) {
				CTWTreeNode item = tnCurrent [i];
				if (CTWTreeNode.Kind.StatementProperty.Equals (item.NodeKind)) {
					CTWDataStatementProperty tnpProperty = item.Data as CTWDataStatementProperty;
					if (tnpProperty.Name.Equals (property)) {
						return true ;
					}
				}
			}
			return false ;
		}

		/// <summary>
		/// Turns links owned by parent into statements, skipping association links owned by source
		/// elements and automatic dependency links. A link is used only when its client is in
		/// m_enAllElements; if the supplier is also known it becomes a link statement, otherwise
		/// convertLinkToNodeProperty folds it into the client's text properties.
		/// </summary>
		private void CreateLinks (Entity parent) {

			EntityEnumeration objChilds = parent.childEntities ();

			while (objChilds.hasMoreElements ()) {

				Entity child = objChilds.next ();

				string metaChild = child.getPropertyValue ("$registrationClass");

				if ((child != null) && CompilerTables.IsLinkMetaclass (metaChild)) {

					if ((!("rc:sc:AssociationLink".Equals (metaChild) && SourceMetaclasses.IsSource (parent)))
						&& (!("rc:design:DependencyLink".Equals (metaChild) && Elrevia.Together.ModelPerformers.Basics.SciUtils.IsAutoDependencyLink (child)))) {

						Entity client = child.Source as Entity;
						Entity supplier = child.Destination as Entity;

						if ((client != null) && (supplier != null) && m_enAllElements.Contains (client)) {

							if (m_enAllElements.Contains (supplier)) {
								CreateLinkStatement (child, parent, client, supplier);
							}
							else {
								convertLinkToNodeProperty (client, supplier, metaChild);
							}
						}
					}
				}
			}

			// Model element hyperlinks are emitted only when the target is in the set; any other
			// hyperlink type is emitted with its URL text.
			var txtLinks = Elrevia.Together.HyperLinks.HyperlinkManagerAccess.HyperlinkManager.GetHyperlinks (parent);

			while (txtLinks.hasMoreElements ()) {
				var txtLink = txtLinks.next ();
				if (txtLink.Type == Elrevia.Together.HyperLinks.UrlType.ModelElement) {
					var objSupplier = Elrevia.Together.HyperLinks.HyperlinkManagerAccess.HyperlinkManager.GetElement (txtLink.Url);
					
					if (m_enAllElements.Contains (objSupplier)) {
						CreateHyperLinkStatement (parent, parent, objSupplier);
					}
				}
				else { // External URL
					CreateHyperLinkStatement (parent, parent, txtLink.Url);
				}
			}
		}

		/// <summary>
		/// Maps generalization, implementation, dependency and instantiation links to a client
		/// property; other metaclasses are ignored. The value is the supplier's name, or its SCI
		/// qualified name for source top nodes. Returns if the client has no create statement or no
		/// meta info. Several links append with ", ", e.g. implementations of I1 and I2 give "I1,
		/// I2".
		/// </summary>
		private void convertLinkToNodeProperty (Entity client, Entity supplier, string metaChild) {

			string linkProperty;

			if ("rc:sc:GeneralizationLink".Equals (metaChild) || "rc:design:GeneralizationLink".Equals (metaChild) || "Generalization20".Equals (metaChild)) {
				linkProperty = "$ExtendsText";
			}
			else if ("rc:sc:ImplementationLink".Equals (metaChild) || "rc:design:ImplementationLink".Equals (metaChild) || "Implementation20".Equals (metaChild)) {
				linkProperty = "$ImplementsText";
			}
			else if ("rc:design:DependencyLink".Equals (metaChild)) {
				linkProperty = "$Instantiates";
			}
			else if ("InstantiatesLink20".Equals (metaChild)) {
				linkProperty = "$Instantiates";
			}
			else {
				return;
			}

			String strValue = supplier.getPropertyValue("$name") ;

			if (SourceMetaclasses.IsSourceTopNode (supplier)) {
				SciElement element = SciModelBridge.FindSciElement (supplier) ;
				
				if (element != null) {
					strValue = element.QualifiedName;
				}
			}

			CTWTreeNode tnCreate = m_enAllCreateStatement [client] as CTWTreeNode;
			if (tnCreate == null) {

				return;
			}

			String strMetaclass = client.getPropertyValue ("$registrationClass") ;
			IPatternMetaMetaclass pmm = getPatternMetaInfo(strMetaclass) ;

			if (pmm == null) {

				return;
			}

			// Only the meta property whose Name matches linkProperty is written, into the
			// statement property keyed by its PersistentId.
			foreach (IPatternMetaProperty pmp in pmm) {
				
				if (pmp.Name != linkProperty) {
					continue ;
				}

				CTWDataStatementProperty tnpProperty = alreadySet (tnCreate, pmp) ;

				if (pmp.IsSourceCodeProperty) {
					// handle templet variable
					strValue = StringUtil.replaceTypeReference (strValue, m_htMacros) ;
				}

				if (tnpProperty.Value.Length == 0) {
					tnpProperty.Value = strValue;
				}
				else {
					tnpProperty.Value = tnpProperty.Value + ", " + strValue;
				}
			}
		}

		/// <summary>
		/// Returns the direct StatementProperty child keyed by PersistentId or adds one with an
		/// empty value, so repeated calls accumulate into a single property.
		/// </summary>
		private CTWDataStatementProperty alreadySet (CTWTreeNode tnCurrent, IPatternMetaProperty patternProperty) {

			for (int i = 0; i < tnCurrent.Count; i++) {
				CTWTreeNode tnCurrentChild = tnCurrent [i];

				if (CTWTreeNode.Kind.StatementProperty.Equals (tnCurrentChild.NodeKind)) {
					CTWDataStatementProperty tnpProperty = tnCurrentChild.Data as CTWDataStatementProperty;
					if (tnpProperty.Name.Equals (patternProperty.PersistentId)) {
						return tnpProperty ;
					}
				}
			}

			CTWTreeNode tnNew = tnCurrent.Add () ;
			CTWDataStatementProperty tnpNew = tnNew.Data as CTWDataStatementProperty;

			tnpNew.Name = patternProperty.PersistentId ;
			tnpNew.Value = "";
			
			return tnpNew ;
		}

		/// <summary>
		/// Null for entities that are not parameters.
		/// </summary>
		private string getInVariableRef (Entity entity) {

			return m_enInputNames [entity] as string;
		}

		private string getOutVariableRef (Entity entity) {

			return m_enOutputNames [entity] as string;
		}

		/// <summary>
		/// Emits a use-existent hyperlink statement; supplier is either an element reference from
		/// m_enAllElements or the URL text from ToString, and callers pass the same entity as
		/// container and client.
		/// </summary>
		private void CreateHyperLinkStatement (Entity container, Entity client, object supplier) {

			CTWTreeNode tnCreateStatement = m_tnDesignBody.Add();
			
			CTWDataStatement objUVDStatement = tnCreateStatement.Data as CTWDataStatement;
			
			objUVDStatement.Type = TempletStatementAction.Create;
			objUVDStatement.UseExistent = true;					
			
			CTWTreeNode tnChild = tnCreateStatement.Add();
			
			CTWDataStatementProperty objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "parent";
			objCurrentVariable.Value = m_enAllElements [container] as string;
			
			tnChild = tnCreateStatement.Add();
			objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "client";
			objCurrentVariable.Value = m_enAllElements [client] as string;
			
			tnChild = tnCreateStatement.Add();
			objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "supplier";
			if (supplier is Entity) {
				objCurrentVariable.Value = m_enAllElements [supplier] as string;
			} else { // external url
				objCurrentVariable.Value = supplier.ToString();
			}
			
			tnChild = tnCreateStatement.Add();
			objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "shapetype";
			objCurrentVariable.Value = "Hyper Link";
		}

		/// <summary>
		/// An unknown metaclass yields no statement; the trace is written only when Debug is on and
		/// MIN_LEVEL is at least INFO.
		/// </summary>
		private void CreateLinkStatement (Entity link, Entity container, Entity client, Entity supplier) {

			String strMetaclass = link.getPropertyValue ("$registrationClass");

			IPatternMetaMetaclass pmm = getPatternMetaInfo(strMetaclass);
			
			if (pmm == null) {

				if (!Tracer.Debug || Tracer.MIN_LEVEL < Tracer.INFO)
					return;
				
				Tracer.Trace (Tracer.INFO, "Not Find", strMetaclass);

				return;
			}

			CTWTreeNode tnCreate = m_tnDesignBody.Add();
			// Recorded so BranchinhHack can patch this statement later.
			m_enAllCreateLinkStatement [link] = tnCreate;

			CTWDataStatement objUVDStatement = tnCreate.Data as CTWDataStatement;
			
			objUVDStatement.Type = TempletStatementAction.Create;
			// The link reuses an existing one when its container was created as use-existent;
			// "classifierBehavior" links are always reused.
			objUVDStatement.UseExistent = m_enUseExistent.ContainsKey (container); 
			if (strMetaclass.Equals ("classifierBehavior")) {
				objUVDStatement.UseExistent = true;					
			}

			CTWTreeNode tnChild = tnCreate.Add();
			
			CTWDataStatementProperty objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "parent";
			objCurrentVariable.Value = m_enAllElements [container] as string;
			
			tnChild = tnCreate.Add();
			objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "client";
			objCurrentVariable.Value = m_enAllElements [client] as string;

			tnChild = tnCreate.Add();
			objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "supplier";
			objCurrentVariable.Value = m_enAllElements [supplier] as string;

			tnChild = tnCreate.Add();
			objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "shapetype";
			objCurrentVariable.Value = CompilerTables.GetTempletMetaclass (strMetaclass);

			// Only non-default meta properties are written; names and source-code properties are
			// rewritten through m_htMacros first.
			foreach (IPatternMetaProperty pmp in pmm) {

				string strIdName = pmp.PersistentId;
				string strValue = PropertyFactory.GetPropertyValue (link, pmp.Name);
				
				if (!pmp.IsDefaultValue (strValue)) {
					strValue = pmp.GetPersistentValue (strValue);

					if (strIdName.Equals ("name")) {

						strValue = StringUtil.replaceTypeReference (strValue, m_htMacros);
					}
					else if (pmp.IsSourceCodeProperty) {
						// handle templet variable
						strValue = StringUtil.replaceTypeReference (strValue, m_htMacros);
					}
						
					tnChild = tnCreate.Add();
					objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
					objCurrentVariable.Name = strIdName;
					objCurrentVariable.Value = strValue;
				}
			}
		}

		private void CreatePatternObject (TemplateUIParameterTable parameters) {

			if (m_enElements.Count == 0) {

				return;
			}
			CTWTreeNode tnCreate = m_tnDesignBody.Add();
						
			CTWDataStatement objCreate = tnCreate.Data as CTWDataStatement;
			objCreate.Type = TempletStatementAction.Create;
			
			CTWTreeNode tnChild = tnCreate.Add();
			CTWDataStatementProperty objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "parent";
			objCurrentVariable.Value = "#Container";

			tnChild = tnCreate.Add();

			objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "shapetype";
			objCurrentVariable.Value = CompilerTables.GetTempletMetaclass ("Pattern");

			tnChild = tnCreate.Add();
			
			objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "name";
			objCurrentVariable.Value = m_objGeneralData.Name;


			tnChild = tnCreate.Add();

			objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "patternUPID";
			objCurrentVariable.Value = m_objGeneralData.UPID;

			string strPatternName = "Result_FirstClassCitizen";

			//set as an output variable
			tnChild = tnCreate.Add();
			
			objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Type = TempletStatementPropertyKind.Out;
			objCurrentVariable.Name = "Result";
			objCurrentVariable.Value = "@" + strPatternName; ;

			//create output statement
			tnCreate = m_tnDesignOutput.Add ();
			CTWDataOutput objCurrentVar = tnCreate.Data as CTWDataOutput;

			objCurrentVar.Name = strPatternName; 
			objCurrentVar.Type = TempletVariableType.TVT_ModelElement;

			//create UseVariableDefinition : for each First Class Cityzen create a link

			for (int i = 0; i < parameters.Count; i++) {

				TemplateUIParameter parameter = parameters.GetTemplateUIParameter (i);

				Entity child = parameter.Entity;
				
				String strMetaclass = child.getPropertyValue ("$registrationClass");
							
				// Every parameter, top or not, whose metaclass is a class, interface or
				// association class gets a DesignPatternLink from the pattern to its output
				// variable, with role "_" plus DisplayName, e.g. "Subject" gives "_Subject".
				if ("rc:Class".Equals (strMetaclass)
				    || "rc:AssociationClass".Equals (strMetaclass)
				    || "rc:Interface".Equals (strMetaclass)
				    || "rc:design:Class".Equals (strMetaclass)
				    || "rc:design:AssociationClass".Equals (strMetaclass)
				    || "rc:design:Interface".Equals (strMetaclass)
				    || "rc:design:Class20".Equals (strMetaclass)
				    || "rc:design:AssociationClass20".Equals (strMetaclass)
				    || "rc:design:Interface20".Equals (strMetaclass)) {
				
					tnCreate = m_tnDesignBody.Add();
					
					CTWDataStatement objCreateStatement = tnCreate.Data as CTWDataStatement;
					objCreateStatement.Type = TempletStatementAction.Create;
					
					tnChild = tnCreate.Add();

					objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
					objCurrentVariable.Name = "parent";
					objCurrentVariable.Value = "@" + strPatternName;
					
					tnChild = tnCreate.Add();
					objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
					objCurrentVariable.Name = "client";
					objCurrentVariable.Value = "@" + strPatternName;
					
					tnChild = tnCreate.Add ();
					objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
					objCurrentVariable.Name = "supplier";
					objCurrentVariable.Value = getOutVariableRef (child);
					
					tnChild = tnCreate.Add();
					objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
					objCurrentVariable.Name = "shapetype";
					objCurrentVariable.Value = CompilerTables.GetTempletMetaclass ("DesignPatternLink");
					
					tnChild = tnCreate.Add();
					objCurrentVariable = tnChild.Data as CTWDataStatementProperty;
					objCurrentVariable.Name = "supplierRole";
					objCurrentVariable.Value = "_" + parameter.DisplayName;
				}
			}
		}

		/// <summary>
		/// Creates statements for the non-link children of entity, with the entity's
		/// m_enAllElements value as parent. All siblings are created before any grandchild, and
		/// only non-diagram containers are descended; useExistent passes down unchanged.
		/// </summary>
		private void CreateChildNodes (Entity entity, bool useExistent) {

			ArrayList list = new ArrayList ();
			
			EntityEnumeration children = entity.childEntities ();
			
			while (children.hasMoreElements ()) {
				
				Entity child = children.next ();
				
				if ((child != null)
					&& !CompilerTables.IsLinkMetaclass (child.getPropertyValue ("$registrationClass"))) {
					
					list.Add (child);
				}
			}

			// Children of source top nodes are ordered by SourceCodeComparer; other children keep
			// enumeration order.
			sortChild (entity, list);
					
			for (int i = 0; i < list.Count; i++) {

				Entity child = list [i] as Entity;
				Reference reference = findReference (entity, child);
				CreateEntityStatement (m_enAllElements [entity] as string, child, reference, useExistent);
			}
					
			for (int i = 0; i < list.Count; i++) {
				
				Entity child = list [i] as Entity;
				
				if (CompilerTables.IsNonDiagramContainer (child.getPropertyValue ("$registrationClass"))) {
					CreateChildNodes (child, useExistent);
				}
			}
		}

		private void sortChild (Entity entity, ArrayList childList) {

			if (SourceMetaclasses.IsSourceTopNode (entity)) {
				childList.Sort (new SourceCodeComparer (entity));
			}		
		}

		/// <summary>
		/// Parent is the container's reference string, "#Container" for top parameters. An unknown
		/// metaclass produces neither a statement nor a reference.
		/// </summary>
		private void CreateEntityStatement (string Parent, Entity entity, Reference reference, bool useExistent) {

			string strMetaclass = entity.getPropertyValue ("$registrationClass");

			IPatternMetaMetaclass pmm = getPatternMetaInfo(strMetaclass) ;
			
			if (pmm == null) {

				if (!Tracer.Debug || Tracer.MIN_LEVEL < Tracer.INFO)
					return;
				
				Tracer.Trace (Tracer.INFO, "Not Find", strMetaclass);

				return;
			}

			// ValueSpecification and Behavior elements are always reused rather than created anew.
			if("ValueSpecification".Equals (strMetaclass) || "Behavior".Equals (strMetaclass)) {
				useExistent = true;
			}
			
			CTWTreeNode tnCreate = m_tnDesignBody.Add();

			CTWDataStatement objUVDStatement = tnCreate.Data as CTWDataStatement;
			objUVDStatement.Type = TempletStatementAction.Create;
			objUVDStatement.UseExistent = useExistent;
			// Lets convertLinkToNodeProperty find this statement later.
			m_enAllCreateStatement [entity] = tnCreate;

			// Non-parameter elements are referred to by statement number, e.g. statement 7 gives
			// "#Get(7,default)"; parameters keep their earlier reference.
			if (!m_enAllElements.ContainsKey (entity)) {

				m_enAllElements.Add (entity, "#Get(" + objUVDStatement.Number + ",default)");
			}

			// Only true is stored, since CreateLinkStatement tests key presence.
			if (useExistent) {
				m_enUseExistent [entity] = useExistent;
			}
						
			CTWTreeNode objChild = tnCreate.Add();
			
			CTWDataStatementProperty objCurrentVariable = objChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "parent";
			objCurrentVariable.Value = Parent;
								
			objChild = tnCreate.Add();
			objCurrentVariable = objChild.Data as CTWDataStatementProperty;
			objCurrentVariable.Name = "shapetype";
			objCurrentVariable.Value = CompilerTables.GetTempletMetaclass (strMetaclass);

			// A link-metaclass element uses its container as client and the "#Supplier"
			// placeholder as supplier.
			if (CompilerTables.IsLinkMetaclass (entity.getPropertyValue ("$registrationClass"))) {

				objChild = tnCreate.Add();
				objCurrentVariable = objChild.Data as CTWDataStatementProperty;
				objCurrentVariable.Name = "client";
				objCurrentVariable.Value = Parent;
				
				objChild = tnCreate.Add();
				objCurrentVariable = objChild.Data as CTWDataStatementProperty;
				objCurrentVariable.Name = "supplier";
				objCurrentVariable.Value = "#Supplier";
			}

			// Extends, implements and instantiates text is skipped here because it is built only
			// from links by convertLinkToNodeProperty.
			foreach (IPatternMetaProperty pmp in pmm) {
				
				// java or corba handle base special

				if ("$ExtendsText".Equals (pmp.Name)) {

					continue ;
				}
				if ("$ImplementsText".Equals (pmp.Name)) {
				
					continue ;
				}
				if ("$Instantiates".Equals (pmp.Name)) {

					continue ;
				}

				string strIdName = pmp.PersistentId;
				string strValue = PropertyFactory.GetPropertyValue (entity, pmp.Name);

				// Subroutines get no type name; otherwise a non-empty $shortType replaces the full
				// type value.
				if ("$typeName".Equals (pmp.Name)) {
					if (bool.TrueString.Equals (entity.getPropertyValue ("$issubroutine"))) {

						continue ;
					}
					else {
						Property property = entity.getProperty ("$shortType");
						if ((property != null) && (property.getValue () != null) && (property.getValue ().Length > 0)) {

							strValue = property.getValue ();
						}
					}
				}

				if (!pmp.IsDefaultValue (strValue)) {

					strValue = pmp.GetPersistentValue (strValue);
					
					string strParentMetaclass = (entity.getParent () as Entity).getPropertyValue ("$registrationClass");

					// A selected element's name becomes its input variable reference such as
					// "@Name", so the name entered later replaces it; other names are rewritten
					// through m_htMacros.
					if (strIdName.Equals ("name")) {
						// handle templet variable
						
						if (m_enElements.Contains (entity)) { // It's an input selection						
							strValue = getInVariableRef (entity);
						}
						else {
							// handle templet variable
							strValue = StringUtil.replaceTypeReference (strValue, m_htMacros);
						}
					}
					else if (pmp.IsSourceCodeProperty) {
						// handle templet variable
						strValue = StringUtil.replaceTypeReference (strValue, m_htMacros);
					}
					else if (strIdName.Equals ("visibility")
					         && "rc:Interface".Equals (strParentMetaclass)
					         && "public".Equals (strValue)) {
						
						// Public visibility on members of an rc:Interface parent is left out.
						continue ;
					}

					objChild = tnCreate.Add();
					objCurrentVariable = objChild.Data as CTWDataStatementProperty;
					
					objCurrentVariable.Name = strIdName;
					objCurrentVariable.Value = strValue;
				}
			}

			// When a source element's SCI element links to a model element with a different ID,
			// that element's non-default properties except $name are copied as "link." plus
			// PersistentId; "@link" is copied only if the tags contain "link_" plus its sanitized
			// name or the sanitized name alone.
			if (SourceMetaclasses.IsSourceNode (strMetaclass)) {

				SciElement element = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciElement (entity);
				
				Entity source = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindModelLink (element) as Entity;
				
				if (source != null && (source.getUniqueName ().getID () != entity.getUniqueName ().getID ())) {
					
					// Tag name to value from the SCI element; tags without a name are skipped.
					Hashtable properties = new Hashtable();
					
					SciTagList lst = element.TagList;
					
					if (lst != null) {
						
						foreach (SciTag tag in lst.Tags ()) {
							
							string key = tag.Name;
							string val = tag.Value;
							
							if (key != null) {
								properties [key] = val;
							}
						}
					}
					
					string strOrigMeta = source.getPropertyValue ("$registrationClass");
					IPatternMetaMetaclass pmmOrig = getPatternMetaInfo (strOrigMeta);
					
					if (pmmOrig != null) foreach (IPatternMetaProperty pmp in pmmOrig) {
						
						if ("$name".Equals (pmp.Name)) {
							
							continue;
						}
						
						string strIdName = pmp.PersistentId;
						string strValue = PropertyFactory.GetPropertyValue (source, pmp.Name);
						
						if (!pmp.IsDefaultValue (strValue)) {
							
							if (!"@link".Equals (pmp.Name) || properties.ContainsKey ("link_" + Elrevia.Together.ModelPerformers.Basics.SciUtils.ReplaceNonXmlChars (pmp.Name)) || properties.ContainsKey (Elrevia.Together.ModelPerformers.Basics.SciUtils.ReplaceNonXmlChars (pmp.Name))) {
								strValue = pmp.GetPersistentValue (strValue);
								
								objChild = tnCreate.Add ();
								objCurrentVariable = objChild.Data as CTWDataStatementProperty;
								objCurrentVariable.Name = "link." + strIdName;
								objCurrentVariable.Value = strValue;
							}
						}
					}
				}
			}
			
			// Layout comes from the element's diagram reference, when findReference found one.
			addReferenceProperties (tnCreate, reference);
			
			// Only top statements export their result, into the parameter's output variable.
			if (Parent.Equals ("#Container")) {
				objChild = tnCreate.Add ();
				objCurrentVariable = objChild.Data as CTWDataStatementProperty;
				objCurrentVariable.Type = TempletStatementPropertyKind.Out;
				objCurrentVariable.Name = "Result";
				objCurrentVariable.Value = getOutVariableRef (entity);
			}

			// Association classes also get statements for the elements their connector aspects
			// point to.
			AddAutoCreatedChild (Parent, entity);
		}

		/// <summary>
		/// Copies diagram view settings into the statement. Bounds are stored as given; colors only
		/// when non-empty; size, location and circle flags become "1" only when the value is
		/// exactly "True".
		/// </summary>
		private void addReferenceProperties (CTWTreeNode tnCurrent, Reference reference) {

			if (reference == null) {

				return;
			}

			CTWTreeNode objChild;
			CTWDataStatementProperty objCurrentVariable;

			string bounds = reference.getPropertyValue ("bounds");
			
			if (bounds != null) {
				
				System.Drawing.Rectangle rectBounds = Elrevia.Together.OpenAPI3.Utils.BoundsUtil.createPositionsFromBounds (bounds);

				string str = "," + rectBounds.Width + "," + rectBounds.Height ;

				objChild = tnCurrent.Add();
				
				objCurrentVariable = objChild.Data as CTWDataStatementProperty;
				objCurrentVariable.Name = "positions";
				objCurrentVariable.Value = bounds;

				// Only references directly inside a ReferenceCollection are shifted later,
				// recorded with left, top and a ",W,H" suffix, e.g. width 100 and height 60 give
				// ",100,60".
				if (reference.getParent () as Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection != null) {
					m_arrPositions.Add (new Positions (objCurrentVariable, rectBounds.Left, rectBounds.Top, str));
				}
			}
			
			string strColor = reference.getPropertyValue ("background_color");
			
			if ((strColor != null) && (strColor.Length > 0)) {
				
				objChild = tnCurrent.Add();
				
				objCurrentVariable = objChild.Data as CTWDataStatementProperty;
				objCurrentVariable.Name = "backgroundColor";
				objCurrentVariable.Value = strColor;
			}
			
			strColor = reference.getPropertyValue ("foreground_color");
			
			if ((strColor != null) && (strColor.Length > 0)) {

				objChild = tnCurrent.Add();
				
				objCurrentVariable = objChild.Data as CTWDataStatementProperty;
				objCurrentVariable.Name = "foregroundColor";
				objCurrentVariable.Value = strColor;
			}
			
			string strUserSize = reference.getPropertyValue ("UserSize");
			
			if (bool.TrueString.Equals (strUserSize)) {
				
				objChild = tnCurrent.Add();
				
				objCurrentVariable = objChild.Data as CTWDataStatementProperty;
				objCurrentVariable.Name = "userSize";
				objCurrentVariable.Value = "1";
			}
			
			string strUserLocation = reference.getPropertyValue ("location_set_by_user");
			
			if (bool.TrueString.Equals (strUserLocation)) {
				
				objChild = tnCurrent.Add();
				
				objCurrentVariable = objChild.Data as CTWDataStatementProperty;
				objCurrentVariable.Name = "userLocation";
				objCurrentVariable.Value = "1";
			}
			
			string strCircleView = reference.getPropertyValue ("$circleView");
			
			if (bool.TrueString.Equals (strCircleView)) {
				
				objChild = tnCurrent.Add();
				
				objCurrentVariable = objChild.Data as CTWDataStatementProperty;
				objCurrentVariable.Name = "circleView";
				objCurrentVariable.Value = "1";
			}
		}

		/// <summary>
		/// For association classes, each connector-aspect child with a destination gets a
		/// use-existent statement for that destination under the same Parent, with the association
		/// class as client. The association class is marked use-existent so its links reuse
		/// existing ones; destination properties are copied without macro rewriting and layout
		/// comes from its reference in its own parent.
		/// </summary>
		private void AddAutoCreatedChild (string Parent, Entity entity) {

			String strMetaclass = entity.getPropertyValue ("$registrationClass");

			if ("rc:AssociationClass".Equals (strMetaclass)
			    || "rc:design:AssociationClass".Equals (strMetaclass)
			    || "rc:design:AssociationClass20".Equals (strMetaclass)) {
				
				EntityEnumeration childen = entity.childEntities ();
				
				while (childen.hasMoreElements ()) {
					
					Entity child = childen.next ();
					string asscconn = child.getPropertyValue ("$registrationClass");
					
					if ("rc:sc:AssociationClassConnectorAspect".Equals (asscconn)
					    || "rc:design:AssociationClassConnectorAspect".Equals (asscconn)
					    || "rc:design:AssociationClassConnectorAspect20".Equals (asscconn)) {
						
						if (child.Destination != null) {
							
							Entity other = child.Destination as Entity;
							
							strMetaclass = other.getPropertyValue ("$registrationClass");
							
							CTWTreeNode tnCreate = m_tnDesignBody.Add();
							
							CTWDataStatement objCreateStatement = tnCreate.Data as CTWDataStatement;
							objCreateStatement.Type = TempletStatementAction.Create;
							objCreateStatement.UseExistent = true;
							m_enAllCreateStatement [other] = tnCreate;

							if (!m_enAllElements.ContainsKey (other)) {				

								m_enAllElements.Add (other, "#Get(" + objCreateStatement.Number + ",default)");
							}

							m_enUseExistent [entity] = true;
							
							CTWTreeNode objChild = tnCreate.Add();
							
							CTWDataStatementProperty objCurrentVariable = objChild.Data as CTWDataStatementProperty;
							objCurrentVariable.Name = "parent";
							objCurrentVariable.Value = Parent;
							
							objChild = tnCreate.Add();
							objCurrentVariable = objChild.Data as CTWDataStatementProperty;
							objCurrentVariable.Name = "shapetype";
							objCurrentVariable.Value = CompilerTables.GetTempletMetaclass (strMetaclass);
							
							objChild = tnCreate.Add();
							objCurrentVariable = objChild.Data as CTWDataStatementProperty;
							objCurrentVariable.Name = "client";
							objCurrentVariable.Value = m_enAllElements [entity] as string;
							
							IPatternMetaMetaclass pmm = getPatternMetaInfo (strMetaclass);
							
							if (pmm != null) {

								foreach (IPatternMetaProperty pmp in pmm) {
									
									string strIdName = pmp.PersistentId;
									string strValue = PropertyFactory.GetPropertyValue (other, pmp.Name);
									
									if (!pmp.IsDefaultValue (strValue)) {
										strValue = pmp.GetPersistentValue (strValue);
										
										objChild = tnCreate.Add();
										objCurrentVariable = objChild.Data as CTWDataStatementProperty;
										objCurrentVariable.Name = strIdName ;
										objCurrentVariable.Value = strValue;
									}
								}
							}
							
							Reference reference = findReference (other.getParent (), other);
							
							if (reference != null) {

								addReferenceProperties (tnCreate, reference);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Chooses where to look for child's diagram reference: the parent itself if it is a
		/// collection, none for source top nodes, the first default class diagram of a namespace or
		/// project, otherwise the context diagram or the diagram found for parent, searched
		/// recursively; null when nothing matches.
		/// </summary>
		private Reference findReference (Entity parent, Entity child) {

			string strMetaclass = parent.getPropertyValue ("$registrationClass");

			if (parent is ReferenceCollection) {

				return find_reference (parent as ReferenceCollection , child, false);
			}
			else if (SourceMetaclasses.IsSourceTopNode (parent)) {

				return null;
			}
			else if ("rc:Namespace".Equals (strMetaclass)
			         || "rc:design:Namespace".Equals (strMetaclass)
			         || "rc:design:Namespace20".Equals (strMetaclass)
			         || "Project".Equals (strMetaclass)) {

				ReferenceCollectionEnumeration children = parent.childReferenceCollections ();
				
				while (children.hasMoreElements ()) {
					
					ReferenceCollection rc = children.next ();
					
					string rcMetaclass = rc.getPropertyValue ("$registrationClass");

					if (SourceMetaclasses.IsDefaultClassDiagram (rcMetaclass)) {

						return find_reference (rc, child, false);
					}
				}
			}
			else {
				ReferenceCollection refCol = m_objGeneralData.ContextDiagram;
				if (refCol == null) {
					refCol = ModelSearchHelper.FindDiagramForEntity (parent) as ReferenceCollection;
				}

				if (refCol != null) {
					return find_reference (refCol, child, true);
				}
			}
			return null ;
		}

		/// <summary>
		/// Depth-first search of rc's references by unique name ID; with recursive set, each
		/// reference's own references are searched right after it is checked, and the first match
		/// is returned.
		/// </summary>
		private Reference find_reference (Reference rc, Entity child, bool recursive) {

			ReferenceEnumeration refs = rc.references ();

			while (refs.hasMoreElements ()) {
				
				Reference reference = refs.next ();
				
				if (reference != null) {
					Entity refChild = reference.getEntity ();

					if (refChild != null) {
					
						if (refChild.getUniqueName ().getID () == child.getUniqueName ().getID ()) {
						
							return reference;
						}
					}
				}

				if (recursive) {
					Reference inner = find_reference (reference, child, recursive);
					if (inner != null) {
						return inner;
					}
				}
			}
			return null;
		
		}

		/// <summary>
		/// Callers treat a null result as an unsupported metaclass and skip the element.
		/// </summary>
		private IPatternMetaMetaclass getPatternMetaInfo(string metaclass) {
			
			return MetaInfoConverter.PatternMetaInfo[metaclass];
		}

	}
}
