/*
 * Writes the project model to an XMI 1.x document and offers a static set of methods that element
 * writers call back into while the export runs. internalExport resets every static collector and
 * ID manager, opens the XML writer, writes the header and root model, then walks packages and
 * diagrams in two passes through recursiveDiagramWriter. During the walk, writers register
 * associations, stereotypes, tagged values, bindings, dummy classes and other items through the
 * add methods, and internalExport writes them all out after the walk. Collaborations and state
 * machines sit on two list-backed stacks, and items are added to the top entry of each.
 */
using Elrevia.Together.HyperLinks;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.Wizards;
using System;
using System.Collections;
using System.IO;
namespace Elrevia.Together.XMIExchange.util
{
	/// <summary>
	/// All state is static and rebuilt at the start of internalExport, so two exports would share
	/// the same fields, and the accessors and add methods here depend on that setup having run.
	/// </summary>
	public class XMI11Export
	{
		/// <summary>
		/// Name written as the XMI.exporter CDATA in the header; the exporter version written after
		/// it depends on the Rose flag.
		/// </summary>
		public const System.String EXPORTER_NAME = "ZalveTor RAD Studio Edition";
		public const System.String EXPORTER_NAME_OLD = "Together Edition for Visual Studio .NET";
		public const System.String EXPORTER_VERSION = "1.0";
		public const System.String EXPORTER_VERSION_FOR_ROSE = "1.0.01";
		/// <summary>
		/// Value of the xmi.version attribute on the root XMI element, separate from the metamodel
		/// version (1.4, or 1.3 in Unisys mode) written in the header.
		/// </summary>
		public const System.String XMI_VERSION = "1.2";
		public const System.String EXPORTER_NAME_TWSE = "Together";
		public const System.String EXPORTER_VERSION_TWSE = "6.1";
		public const System.String EXPORTER_VERSION_FOR_ROSE_TWSE = "6.1.01";
		/// <summary>
		/// Diagram whose references are being written; set for each diagram in
		/// recursiveDiagramWriter, cleared after it, and readable by other writers through
		/// getCurrentDiagram.
		/// </summary>
		private static Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection ourCurrentDiagram = null;
		/// <summary>
		/// Export mode code set by internalExport: 2 for Rose, 1 for TCC, 0 otherwise.
		/// </summary>
		private static System.String xmiver = null;
		/// <summary>
		/// Project language from InterchangeUtils, returned by getLanguage.
		/// </summary>
		private static System.String lang = null;
		/// <summary>
		/// Maps a parent package entity to the ArrayList of binding elements to be written inside
		/// it; getBindings removes the entry when it reads it.
		/// </summary>
		private static System.Collections.Hashtable ourBindings = null;
		/// <summary>
		/// Maps a qualified template name to the dummy class ID created for it, so addBinding
		/// builds the binding for each instantiation only once.
		/// </summary>
		private static System.Collections.Hashtable ourBindedElements = null;
		/// <summary>
		/// Mode flags copied from the internalExport arguments and read through the is...Export
		/// accessors; ourExportExtendedXMI changes only through setExportExtendedXMI and is not
		/// reset for each export.
		/// </summary>
		private static System.Boolean ourUnisysExtension = false;
		private static System.Boolean ourRoseSpecific = false;
		private static System.Boolean ourTCCSpecific = false;
		private static System.Boolean ourExportExtendedXMI = false;
		/// <summary>
		/// Set true by internalExport and returned by isSubpackageProcessing.
		/// </summary>
		private static System.Boolean ourProcessSubpackages;
		/// <summary>
		/// Three managers, each created with its own prefix, hold separate ID spaces for elements,
		/// models and diagram elements; findElementID and findParentID check them in different
		/// orders.
		/// </summary>
		private static IDManager ourElementIDManager = null;
		private static IDManager ourModelIDManager = null;
		private static IDManager ourDiagramElementIDManager = null;
		/// <summary>
		/// These collectors are filled during the package walk and written out in bulk near the end
		/// of internalExport, in a fixed order: dependencies, associations, stereotypes, events,
		/// signals.
		/// </summary>
		private static XMIElementCollector ourAssociations = null;
		private static XMIElementCollector ourDependencies = null;
		/// <summary>
		/// XMIDiagram objects gathered during the walk; exportDiagrams writes them after the root
		/// UML:Model closes, and only in Unisys mode.
		/// </summary>
		private static System.Collections.ArrayList ourDiagrams = null;
		/// <summary>
		/// Maps a dummy-class ID to its name; writeDummyClasses writes each one as a bare public
		/// UML:Class.
		/// </summary>
		private static System.Collections.Hashtable ourDummyClasses = null;
		private static XMIElementCollector ourStereotypeCollector = null;
		private static XMLWriter ourWriter = null;
		private static Elrevia.Together.OpenAPI3.Model.Elements.Entity ourScopePackage = null;
		private static Elrevia.Together.OpenAPI3.Model.Elements.Entity ourScopeDiagram = null;
		private static DataTypeCollector ourDataTypeCollector = null;
		private static XMIElementCollector ourEventCollector = null;
		private static XMIElementCollector ourSignalCollector = null;
		/// <summary>
		/// Use case diagrams held back in Rose mode and written by writeUseCaseModel inside a
		/// separate Use Case View model.
		/// </summary>
		private static XMIDiagramCollector ourUseCaseDiagramCollector = null;
		private static XMIElementCollector ourTaggedValueCollector = null;
		/// <summary>
		/// Filled by addExportedElement with the UniqueName object as key and the XMI ID as value;
		/// isExported(string) and getIdref look it up by a string key instead.
		/// </summary>
		private static System.Collections.Hashtable ourExportedElements = null;
		/// <summary>
		/// Maps an XMI ID to an entity outside the export scope; writeOutOfScopeElements writes
		/// these entities under a __NotInProject__ model.
		/// </summary>
		private static System.Collections.Hashtable ourOutOfScopeElements = null;
		/// <summary>
		/// XMI ID of the root UML:Model, taken from the project entity.
		/// </summary>
		private static System.String ourMainModelID = null;
		/// <summary>
		/// Diagram metaclass filter used by isExportedType; a null list accepts every type.
		/// </summary>
		private static System.Collections.ArrayList ourDiagramTypes = null;
		/// <summary>
		/// $uniqueName strings of diagrams already exported; looked up with a linear Contains.
		/// </summary>
		private static System.Collections.ArrayList ourExportedDiagrams = null;
		/// <summary>
		/// Maps each incompatible entity to its parent, or to itself when no parent was given, for
		/// the warning list shown at the end.
		/// </summary>
		private static System.Collections.Hashtable ourIncompatibleElements = null;
		/// <summary>
		/// ArrayLists used as stacks: the last entry is the current state machine or collaboration,
		/// and the add methods write into it.
		/// </summary>
		private static System.Collections.ArrayList ourStateMachineStack = null;
		private static System.Collections.ArrayList ourCollaborationStack = null;
		/// <summary>
		/// Fetched lazily by getHyperlinkManager and cleared at the end of internalExport.
		/// </summary>
		private static Elrevia.Together.HyperLinks.IHyperlinkManager hyperlinkManager = null;
		/// <summary>
		/// Reset to false at the start of each export and set only by setWarningGenerated.
		/// </summary>
		private static System.Boolean ourWarningsGenerated;
		/// <summary>
		/// Lazy set of classes used as association classes; built on the first isClassAssociated
		/// call and cleared at the end of the export, so the next export rebuilds it.
		/// </summary>
		private static SupportClass.HashSetSupport ourAssociatedClasses;
		/// <summary>
		/// Runs the export as a batch process through the model's transaction helper, passing every
		/// argument unchanged to an XMIExportProcessor.
		/// </summary>
		public static void  export(System.String output, System.Boolean extensions, System.Boolean roseSpecific, System.Boolean tccSpecific, System.String logFile)
		{
			Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new XMIExportProcessor(output, extensions, roseSpecific, tccSpecific, logFile), null);
		} //endof method export
		
		
		/// <summary>
		/// Returns the mode code set by internalExport, or null before any export has run.
		/// </summary>
		public static System.String getVersion()
		{
			return xmiver;
		} // getVersion
		
		
		/// <summary>
		/// Returns the language captured at the start of the last internalExport, or null before
		/// one has run.
		/// </summary>
		public static System.String getLanguage()
		{
			return lang;
		} // getLanguage
		
		
		/// <summary>
		/// Writes the full export to the file at output. The order matters: static state is reset
		/// first, then the header and root model are opened and the packages walked. The collected
		/// items are written inside the model, and diagrams and tagged values come after it. Any
		/// exception is logged and rethrown; the finally block closes the writer and finishes
		/// diagnostics in every case.
		/// </summary>
		public static void  internalExport(System.String output, System.Boolean extensions, System.Boolean roseSpecific, System.Boolean tccSpecific, System.String logFile)
		{
			try
			{
				System.String paneTitle = XMIInterchangeMessages.getString("xmiexport.panetitle");
				Diagnostic.initPane(paneTitle);
				Diagnostic.init(logFile);
				
				Diagnostic.print("Starting export");
				
				Diagnostic.print("Parameters:");
				Diagnostic.print("  to file: " + output);
				Diagnostic.print("  isUnisysExtension: " + extensions);
				Diagnostic.print("  isRoseExtension: " + roseSpecific);
				Diagnostic.print("  isTCCExtension: " + tccSpecific);
				Diagnostic.print("  logFile: " + logFile);


                // The flags must be set before the walk, because element writers read them through
                // the is...Export accessors while they write.
                ourUnisysExtension = extensions;
                ourRoseSpecific = roseSpecific;
                ourTCCSpecific = tccSpecific;
                
                // Rose takes priority over TCC: with both flags true the code is 2, with only TCC
                // it is 1, and with neither it is 0.
                xmiver = "0";
                if (ourRoseSpecific)
                {
                    xmiver = "2";
                }
                else if (ourTCCSpecific)
                {
                    xmiver = "1";
                }

				lang = InterchangeUtils.getProjectLanguage();


                // Every collector, map and stack is replaced here, so entries from an earlier
                // export do not carry into this one.
                ourWarningsGenerated = false;
                ourProcessSubpackages = true;
                // id managers
                ourElementIDManager = new IDManager("S");
                ourModelIDManager = new IDManager("G");
                ourDiagramElementIDManager = new IDManager("XX");
                // core collectors
                ourAssociations = new XMIElementCollector();
                ourDependencies = new XMIElementCollector();
                ourDiagrams = new System.Collections.ArrayList(50);
                // other collectos
                ourDummyClasses = new System.Collections.Hashtable(); // for storing dummy classes names created from elements which is added from other model		
                ourStereotypeCollector = new XMIElementCollector();
                ourDataTypeCollector = new DataTypeCollector();
                ourEventCollector = new XMIElementCollector();
                ourSignalCollector = new XMIElementCollector();
                ourUseCaseDiagramCollector = new XMIDiagramCollector();
                ourTaggedValueCollector = new XMIElementCollector();
                // out-of-scope elelements collector
                ourExportedElements = new System.Collections.Hashtable(); // for storing UID-ID pairs for exported elements (need for references export)
                ourExportedDiagrams = new System.Collections.ArrayList(50);
                ourOutOfScopeElements = new System.Collections.Hashtable();
                ourIncompatibleElements = new System.Collections.Hashtable();
                ourStateMachineStack = new System.Collections.ArrayList();
                ourCollaborationStack = new System.Collections.ArrayList();
                ourBindings = new System.Collections.Hashtable();
                ourBindedElements = new System.Collections.Hashtable();

				
				
				// tagged values initialization
				XMITaggedValue.initTables();
				// XML writer Initialization
				System.String encoding = InterchangeUtils.getExportData().getEncodingForJava();
				// If the writer cannot be created with the configured encoding, the export data is
				// switched to its default encoding and creation is tried once more; a failure on
				// that second try goes to the outer catch.
				try
				{
					ourWriter = new XMLWriter(output, encoding);
				}
				catch (System.IO.IOException)
				{
					Diagnostic.print("UnsupportedEncodingException *1* " + encoding);
					
					InterchangeUtils.getExportData();

					InterchangeUtils.getExportData().setEncoding(XMIExportData.getDefaultEncoding());
					
					encoding = InterchangeUtils.getExportData().getEncodingForJava();
					ourWriter = new XMLWriter(output, encoding);
				}
				
				// Pushes the outermost collaboration; it stays on the stack through both package
				// walks and is popped and written after them.
				createCollaboration();
				
				// The declared encoding is read back from the export data, so after a fallback it
				// names the default encoding that the writer uses.
				System.String xmlVersion = "<?xml version = '1.0' encoding = '" + InterchangeUtils.getExportData().getEncoding() + "' ?>";
				ourWriter.Write(xmlVersion);
				ourWriter.writeStartTag("XMI");
				ourWriter.writeAttribute("xmi.version", XMI_VERSION);
				ourWriter.writeAttribute("xmlns:UML", "//org.omg/UML/1.3");
				ourWriter.writeCloseBrasket();
				
				// The header nests exporter and exporterVersion inside XMI.documentation, followed
				// by the self-closed XMI.metamodel element.
				ourWriter.writeStartTag("XMI.header", true);
				ourWriter.writeStartTag("XMI.documentation", true);
				ourWriter.writeStartTag("XMI.exporter", true);
				ourWriter.writeCDATA(EXPORTER_NAME);
				ourWriter.writeEndTag("XMI.exporter");
				ourWriter.writeStartTag("XMI.exporterVersion", true);
				//DETERMINE EXPORTER VERSION
				if (isRoseSpecificExport())
				{
					{
						ourWriter.writeCDATA(EXPORTER_VERSION_FOR_ROSE);
					}
				}
				else
				{
					ourWriter.writeCDATA(EXPORTER_VERSION);
				}
				ourWriter.writeEndTag("XMI.exporterVersion");
				ourWriter.writeEndTag("XMI.documentation");
				ourWriter.writeStartTag("XMI.metamodel");
				ourWriter.writeAttribute("xmi.name", "UML");
				
				// The metamodel version is 1.4 by default and 1.3 in Unisys mode.
				System.String exportVersion = "1.4";
				if (isUnisysExport())
				{
					exportVersion = "1.3";
				}
				ourWriter.writeAttribute("xmi.version", exportVersion);
				ourWriter.writeCloseBrasket(true);
				ourWriter.writeEndTag("XMI.header");
				
				ourWriter.writeStartTag("XMI.content", true);
				
				ourWriter.writeStartTag("UML", "Model");
				
				Elrevia.Together.OpenAPI3.Model.Elements.Entity project = InterchangeUtils.getExportData().getProject();
				// The project entity's element ID becomes the root model ID, and the same ID owns
				// the top-level state machine pushed next.
				ourMainModelID = getElementID(project);
				ourWriter.writeAttribute("xmi.id", ourMainModelID);
				
				ourWriter.writeAttribute("name", "Project");
				ourWriter.writeAttribute("visibility", "public");
				ourWriter.writeCloseBrasket();
				
				// Matched by writeCurrentStateMachine after the walk; each recursiveDiagramWriter
				// call pushes and pops its own machine above this one.
				createStateMachine(ourMainModelID);
				ourWriter.writeStartTag("UML", "Namespace.ownedElement", true);
				
				// those packages should be exported even if they are not contained in output package.
				
				recursiveDiagramWriter(project, true);
				recursiveDiagramWriter(project, false);
				
				//writing bindings
				System.Collections.ArrayList bindings = getBindings(project);
				if (bindings != null && bindings.Count > 0)
				{
					{
						System.Collections.IEnumerator el = bindings.GetEnumerator();
						while (el.MoveNext())
						{
							Elrevia.Together.XMIExchange.elements.XMIElement elem = (Elrevia.Together.XMIExchange.elements.XMIElement) el.Current;
							elem.writeXMI11Element();
						}
					}
				}

				// Pops and writes the state machine pushed for the root model.
				writeCurrentStateMachine();
				
				// Pops and writes the collaboration pushed before the header; the Count check
				// keeps the pop away from an empty stack.
				if (ourCollaborationStack.Count > 0)
				{
					Diagnostic.print("writing Collaboration");
					XMICollaboration collaboration = (XMICollaboration) SupportClass.StackSupport.Pop(ourCollaborationStack);
					collaboration.writeXMI11Element();
				}

				// writing dependencies
				ourDependencies.write(ourWriter);

				// writing associations
				ourAssociations.write(ourWriter);
                ourStereotypeCollector.write(ourWriter);
                ourEventCollector.write(ourWriter);
                ourSignalCollector.write(ourWriter);
				// Dummy classes include the ones created by addBinding for template instantiations
				// during the walk.
				writeDummyClasses();
				writeOutOfScopeElements();
				
				// writing datatypes
				ourDataTypeCollector.write(ourWriter);
				ourWriter.writeEndTag("UML", "Namespace.ownedElement");
				ourWriter.writeEndTag("UML", "Model");
				
				// Diagrams are written after the root model closes but still inside XMI.content;
				// tagged values follow them.
				exportDiagrams();
				
				ourTaggedValueCollector.write(ourWriter);
				
				// Lazily built caches and the binding maps are released here; the next export
				// fetches or rebuilds them.
				hyperlinkManager = null;
				ourAssociatedClasses=null;
				
				ourBindings = null;
				ourBindedElements = null;
				
				ourWriter.writeEndTag("XMI.content");
				
				ourWriter.writeEndTag("XMI");
				// Incompatible elements are reported only after the document has been completely
				// written.
				showIncompatibleElementsList();
			}
			catch (System.Exception e)
			{
				// The exception is logged to the diagnostic pane and then rethrown to the caller.
				Diagnostic.print("Exception: " + e);
				throw e;
			}
			finally
			{
                // The writer can be null here if both creation attempts failed.
                if (ourWriter != null)
                {
                    ourWriter.Close();
                }

				ElementWriter.stopProgress();
				
				
				Diagnostic.printMessage("Export_finished", output);
				Diagnostic.finish();
			}
		} // end of method export
		
		
		/// <summary>
		/// Returns null outside diagram processing, since recursiveDiagramWriter clears the field
		/// after each diagram.
		/// </summary>
		public static Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection getCurrentDiagram()
		{
			return ourCurrentDiagram;
		} // end of method getCurrentDiagram
		
		
		/// <summary>
		/// Builds an XMIPackage for rwiPackage and pushes a collaboration, an interaction and a
		/// state machine owned by the package ID. It then writes every direct child entity except
		/// diagrams.
		/// </summary>
		private static void  writeEntities(Elrevia.Together.OpenAPI3.Model.Elements.Entity rwiPackage)
		{
			Diagnostic.print("Package:" + " metaclass=" + rwiPackage.getUniqueName().getMetaclass() + " name= " + rwiPackage.getPropertyValue(XMIPropertySet.NAME));
			XMIPackage pack = new XMIPackage(ourWriter, rwiPackage, null, true);
			createCollaboration();
			createInteraction(ourWriter);
			createStateMachine(pack.getId());
			EntityEnumeration childEntities = rwiPackage.childEntities();
			while (childEntities.hasMoreElements())
			{
				Elrevia.Together.OpenAPI3.Model.Elements.Entity element = childEntities.next();
				if (!(element is ReferenceCollection))
				{
					ElementWriter.writeElement(ourWriter, element);
				}
			}
		} // end of method writeEntities
		
		
		/// <summary>
		/// Walks the package tree depth first and writes each diagram found among the children. A
		/// subpackage is descended into as soon as it is reached in child order, so its diagrams
		/// are written before those of later siblings.
		/// </summary>
		private static void  collectReferences(Elrevia.Together.OpenAPI3.Model.Elements.Entity rwiPackage)
		{
			Diagnostic.print("Element:" + " metaclass=" + rwiPackage.getUniqueName().getMetaclass() + " name= " + rwiPackage.getPropertyValue(XMIPropertySet.NAME));
			
			EntityEnumeration elements = rwiPackage.children();
			while (elements.hasMoreElements())
			{
				Elrevia.Together.OpenAPI3.Model.Elements.Entity element = elements.next();
				if (element.getUniqueName().getMetaclass().Equals("Package"))
				{
					collectReferences(element);
				}
				if (element is ReferenceCollection)
				{
					ElementWriter.writeElement(ourWriter, element);
				}
			}
		} // end of method collectReferences
		
		
		/// <summary>
		/// Handles one package in one of two passes, chosen by useEntity. It builds an XMIPackage
		/// and pushes a collaboration, an interaction and a state machine owned by the package ID,
		/// then walks the package's diagrams. At the end it writes and pops what it pushed.
		/// </summary>
		private static void  recursiveDiagramWriter(Elrevia.Together.OpenAPI3.Model.Elements.Entity rwiPackage, System.Boolean useEntity)
		{
			Diagnostic.print("recursiveDiagramWriter " + rwiPackage.getUniqueName().getMetaclass() + " " + rwiPackage.getPropertyValue(XMIPropertySet.NAME) + " " + useEntity);
			XMIPackage pack = new XMIPackage(ourWriter, rwiPackage, null, true);
			createCollaboration();
			createInteraction(ourWriter);
			createStateMachine(pack.getId());
			ReferenceCollectionEnumeration enum0 = rwiPackage.childReferenceCollections();
			
			while (enum0.hasMoreElements())
			{
				ReferenceCollection diagrama = enum0.next();
				// Element writers can read this diagram through getCurrentDiagram while its
				// references are written.
				ourCurrentDiagram = diagrama;
				try
				{
					Diagnostic.print("RC: " + diagrama.getUniqueName().getMetaclass() + " " + diagrama.getPropertyValue(XMIPropertySet.NAME));
					if (useEntity)
					{
						ReferenceEnumeration elements = diagrama.references();
						// In Rose mode a use case diagram's references are not written here; the
						// diagram is queued for writeUseCaseModel and the loop moves on to the
						// next diagram.
						if (isRoseSpecificExport() && diagrama.getUniqueName().getMetaclass().Equals("Use Case Diagram"))
						{
							addUseCaseDiagram(diagrama);
							continue;
						}
						
						while (elements.hasMoreElements())
						{
							Elrevia.Together.OpenAPI3.Model.Elements.Reference reference = elements.next();
							Elrevia.Together.OpenAPI3.Model.Elements.Entity entity = reference.getEntity();
							Diagnostic.print("Ref: " + entity.getUniqueName().getMetaclass() + " " + entity.getPropertyValue(XMIPropertySet.NAME));
							// Diagrams placed on other diagrams are only logged in this pass, not
							// written.
							if (!(entity is ReferenceCollection))
							{
								ElementWriter.writeElement(ourWriter, entity);
							}
							else
							{
								Diagnostic.print("Skip diagram !!!");
							}
						}
					} // if(useEntity)
					else
					{
						// Second pass: the diagram object itself is written.
						ElementWriter.writeElement(ourWriter, diagrama);
					} // end of else
				} // try
				catch (CancelException ce)
				{
					throw ce;
					
				} // end of catch
				catch (System.Exception e)
				{
					Diagnostic.print("Exception while write elements " + e.Message);
				}
				ourCurrentDiagram = null;
			}


			// The method goes down into subpackages only in the second pass, and only into
			// packages that the export data marks as exported.
			if (!useEntity)
			{
				EntityEnumeration children = rwiPackage.childEntities();

				while (children.hasMoreElements())
				{
					Elrevia.Together.OpenAPI3.Model.Elements.Entity child = children.next();
					if ("Package".Equals(child.getUniqueName().getMetaclass()))
					{
						if (InterchangeUtils.getExportData().isExportedPackage(child))
							recursiveDiagramWriter(child, useEntity);
					}
				}
			}
			// Pops in the reverse order of the pushes above; writeUseCaseModel then writes any
			// queued use case diagrams in Rose mode.
			writeCurrentCollaboration();
			writeCurrentStateMachine();
			writeUseCaseModel();
		} // end of method recursiveDiagramWriter
		
		#region Singletone access staticts
		public static void  addStereotype(XMIStereotype xmiStereotype)
		{
			ourStereotypeCollector.addXMIElement(xmiStereotype);
		} // end of method addStereotype
		/// <summary>
		/// Returns the dummy class ID used for a template instantiation, with the qualified
		/// template name as the cache key. The first call creates a dummy class and an XMIBinding
		/// that points at the template class's element ID. It files the binding under the
		/// template's parent package. Later calls with the same name return the cached ID and add
		/// nothing.
		/// </summary>
		public static System.String addBinding(Elrevia.Together.OpenAPI3.Model.Elements.Link instantiation)
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity templateClass = ModelSearchHelper.GetEntity(instantiation.Destination);
			System.String qName = InterchangeUtils.getQualifiedTemplateName(instantiation);
			if (ourBindedElements.ContainsKey(qName))
			{
				return (System.String) ourBindedElements[qName];
			}
			System.String newUniqueName = addDummyClass(qName);
			System.String id = getElementID(templateClass);
			XMIBinding binding = new XMIBinding(ourWriter, newUniqueName, id, (Elrevia.Together.OpenAPI3.Model.Elements.Entity) instantiation);
			Elrevia.Together.OpenAPI3.Model.Elements.Entity ppackage = ModelSearchHelper.FindParentPackage(templateClass);
			addBinding(binding, ppackage);
			ourBindedElements[qName] = newUniqueName;
			return newUniqueName;
		} // end of method addBinding
		
		
		/// <summary>
		/// Asks the model ID manager; hasModelID queries the same manager by the entity's
		/// UniqueName.
		/// </summary>
		public static System.String getModelID(System.Object object1)
		{
				System.String id = ourModelIDManager.getID(object1);
				return id;
		} // end of method getModelID
		
		
		/// <summary>
		/// Returns false for a null entity; otherwise asks the model ID manager about the entity's
		/// UniqueName.
		/// </summary>
		public static System.Boolean hasModelID(Elrevia.Together.OpenAPI3.Model.Elements.Entity object1)
		{
			if (object1 == null)
			{
				return false;
			}
			return ourModelIDManager.ContainsKey(object1.getUniqueName());
		} // end of method hasModelID
		
		/// <summary>
		/// Same check against the element ID manager, which findElementID tries first.
		/// </summary>
		public static System.Boolean hasElementID(Elrevia.Together.OpenAPI3.Model.Elements.Entity object1)
		{
			if (object1 == null)
			{
				return false;
			}
			return ourElementIDManager.ContainsKey(object1.getUniqueName());
		} // end of method hasElementID
		
		/// <summary>
		/// Same check against the diagram element ID manager, the last one that findElementID and
		/// findParentID try.
		/// </summary>
		public static System.Boolean hasDiagramElementID(Elrevia.Together.OpenAPI3.Model.Elements.Entity object1)
		{
			if (object1 == null)
			{
				return false;
			}
			return ourDiagramElementIDManager.ContainsKey(object1.getUniqueName());
		} // end of method hasDiagramElementID
		
		
		public static System.String getElementID(System.Object object1)
		{
				System.String id = ourElementIDManager.getID(object1);
				return id;
		} // end of method getElementID
		
		
		/// <summary>
		/// Draws from the diagram element ID space, kept separate from element and model IDs.
		/// </summary>
		public static System.String getDiagramElementID(System.Object object1)
		{
            return ourDiagramElementIDManager.getID(object1);
        } // end of method getDiagramElementID
		
		
		
		public static void  addSignal(XMISignal xmiSignal)
		{
			ourSignalCollector.addXMIElement(xmiSignal);
		} // end of method addSignal
		
		
		/// <summary>
		/// Returns false for null; otherwise does a direct key lookup in ourExportedElements.
		/// </summary>
		public static System.Boolean isExported(System.String uniqueName)
		{
			if (uniqueName == null)
			{
				return false;
			}
			if (ourExportedElements.ContainsKey(uniqueName))
			{
				return true;
			}
			return false;
		} // end of method isExported
		
		
		/// <summary>
		/// Looks up the entity's UniqueName object; a null entity or a null UniqueName gives false.
		/// </summary>
		public static System.Boolean isExported(Elrevia.Together.OpenAPI3.Model.Elements.Entity rwiElement)
		{
			if (rwiElement == null)
			{
				return false;
			}
			Elrevia.Together.OpenAPI3.Model.Elements.UniqueName uniqueName = rwiElement.getUniqueName();
			if (uniqueName == null)
			{
				return false;
			}
			if (ourExportedElements.ContainsKey(uniqueName))
			{
				return true;
			}
			return false;
		} // end of method isExported
		
		
		/// <summary>
		/// Records the element's XMI ID under its UniqueName, replacing any earlier ID for the same
		/// element; a null element or UniqueName is ignored.
		/// </summary>
		public static void  addExportedElement(Elrevia.Together.OpenAPI3.Model.Elements.Entity rwiElement, System.String id)
		{
			if (rwiElement == null)
			{
				return ;
			}			
			Elrevia.Together.OpenAPI3.Model.Elements.UniqueName uniqueName = rwiElement.getUniqueName();
			if (uniqueName == null)
			{
				return ;
			}
			ourExportedElements[uniqueName] = id;
		} // end of method addExportedElement
		
		
		/// <summary>
		/// Matches the $uniqueName property string against the diagrams recorded by
		/// addExportedDiagram; a null diagram or property gives false.
		/// </summary>
		public static System.Boolean isExportedDiagram(Elrevia.Together.OpenAPI3.Model.Elements.Entity rwiDiagram)
		{
			if (rwiDiagram == null)
			{
				return false;
			}			
			System.String uniqueName = rwiDiagram.getPropertyValue("$uniqueName");
			if (uniqueName == null)
			{
				return false;
			}
			if (ourExportedDiagrams.Contains(uniqueName))
			{
				return true;
			}
			return false;
		} // end of method isExportedDiagram
		
		
		public static System.String addDataType(Elrevia.Together.OpenAPI3.Model.Elements.Entity dataType)
		{
			return ourDataTypeCollector.addDataType(dataType);
		} // end of method addDataType
		
		
		public static System.String addDataType(System.String dataTypeName)
		{
			return ourDataTypeCollector.addDataType(dataTypeName);
		} // end of method addDataType
		
		
		/// <summary>
		/// Null tag values are ignored; the rest are queued and written after the diagrams.
		/// </summary>
		public static void  addTaggedValue(XMITaggedValue tagValue)
		{
			if (tagValue != null)
			{
				ourTaggedValueCollector.addXMIElement(tagValue);
			}
		} // end of method addTaggedValue
		
		
		public static void  addTaggedValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, XMLWriter writer, System.String idref, System.String property)
		{
			addTaggedValue(element, writer, idref, property, false);
		} // end of method addTaggedValue
		
		
		/// <summary>
		/// Adds one tagged value for each value of a multi-valued property. When the property has
		/// no enumerated values, the single property is used instead, if it exists.
		/// </summary>
		public static void  addTaggedValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, XMLWriter writer, System.String idref, System.String property, System.Boolean needMapping)
		{
			Elrevia.Together.OpenAPI3.Model.Enums.PropertyEnumeration props = element.properties(property);
			Elrevia.Together.OpenAPI3.Model.Elements.Property prop = null;

			if (props.hasMoreElements())
			{
				while (props.hasMoreElements())
				{
					prop = props.next();
					_addTaggedValue(prop, element, writer, idref, property, false);
				}
			}
			else
			{
				prop = element.getProperty(property);
				if (prop != null)
				{
					_addTaggedValue(prop, element, writer, idref, property, false);
				}
			}
		} // end of method addTaggedValue
		
		/// <summary>
		/// Null or empty values produce no tagged value. The tag name is the property name, so a
		/// property "author" with value "A" gives a tag "author" = "A" on idref.
		/// </summary>
		private static void _addTaggedValue(Elrevia.Together.OpenAPI3.Model.Elements.Property prop, Elrevia.Together.OpenAPI3.Model.Elements.Element element, XMLWriter writer, System.String idref, System.String property, System.Boolean needMapping)
		{
			System.String val = prop.getValue();
			
			if (val != null && val.Length > 0)
			{
				//now tag name = this the copy of property name (later may be some mapping will be applied)
				System.String tagName = property;
				XMITaggedValue tagValue = new XMITaggedValue(writer, idref, tagName, val);
				addTaggedValue(tagValue);
			}
		} // end of _addTaggedValue
		
		/// <summary>
		/// Keyed by ID, so a repeated ID replaces the stored entity; the element is also marked as
		/// exported so that idref lookups find this ID.
		/// </summary>
		public static void  addOutOfScopeElement(Elrevia.Together.OpenAPI3.Model.Elements.Entity rwiElement, System.String id)
		{
			ourOutOfScopeElements[id] = rwiElement;
			addExportedElement(rwiElement, id);
		} // end of method addOutOfScopeElement
		
		
		/// <summary>
		/// Trims the name and gets an ID for it from the element ID manager; the map keeps the
		/// first name stored under an ID. A null or blank name falls back to the numbered overload.
		/// </summary>
		public static System.String addDummyClass(System.String expectedName)
		{
			if (expectedName == null || expectedName.Trim().Length == 0)
			{
				Diagnostic.print("invalid name for class : name must be not empty, default name will be created");
				return addDummyClass();
			}
			
			System.String normalizedName = expectedName.Trim();
			System.String id = getElementID(normalizedName);
			
			if (!ourDummyClasses.ContainsKey(id))
			{
				ourDummyClasses[id] = normalizedName;
			}
			return id;
		} // end of method addDummyClass
		
		/// <summary>
		/// Builds the name from the current dummy-class count; for example, with 3 entries the name
		/// is _DummyClass3_. It then gets that name's element ID and stores the pair.
		/// </summary>
		public static System.String addDummyClass()
		{
			System.Int32 count = ourDummyClasses.Count;
			System.String uid = "_DummyClass" + count + "_";
			System.String id = getElementID(uid);
			ourDummyClasses[id] = uid;
			return id;
		} // end of method addDummyClass
		
		
		/// <summary>
		/// Adds to the collaboration on top of the stack; the stack must not be empty, since
		/// indexing Count - 1 on an empty list throws.
		/// </summary>
		public static void  addAction(XMIAction xmiAction)
		{
			XMICollaboration collaboration = (XMICollaboration) ourCollaborationStack[ourCollaborationStack.Count - 1];
			if (collaboration != null)
				collaboration.addAction(xmiAction);
		} // end of method addAction
		
		
		/// <summary>
		/// The state-machine add methods below follow the same pattern: the machine on top of
		/// ourStateMachineStack receives the item, and an empty stack throws on the index.
		/// </summary>
		public static void  addFlow(XMIFlow xmiFlow)
		{
			XMIStateMachine stateMachine = (XMIStateMachine) ourStateMachineStack[ourStateMachineStack.Count - 1];
			if (stateMachine != null)
				stateMachine.addFlow(xmiFlow);
		} // end of method addFlow
		
		
		public static void  addEvent(XMIEvent xmiEvent)
		{
			ourEventCollector.addXMIElement(xmiEvent);
		} // end of method addEvent
		/// <summary>
		/// Appends element to the list filed under parent, creating the list on first use.
		/// </summary>
		public static void  addBinding(XMIElement element, Elrevia.Together.OpenAPI3.Model.Elements.Entity parent)
		{
			if (ourBindings.ContainsKey(parent))
			{
				System.Collections.ArrayList arr = (System.Collections.ArrayList) ourBindings[parent];
				arr.Add(element);
			}
			else
			{
				System.Collections.ArrayList bindings = new System.Collections.ArrayList(50);
				bindings.Add(element);
				ourBindings[parent] = bindings;
			}
		} // end of method addBinding
		
		/// <summary>
		/// The loop runs up to the root, so ppackage ends up as the outermost Package ancestor; for
		/// a class in package B inside package A, it is A. An element with no Package ancestor is
		/// logged and dropped.
		/// </summary>
		public static void  addBindingToPackage(XMIElement element, Elrevia.Together.OpenAPI3.Model.Elements.Entity parent)
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity ppackage = null;
			for (Elrevia.Together.OpenAPI3.Model.Elements.Entity next = parent; next != null; next = next.getParent())
			{
				if ("Package".Equals(next.getMetaInfo().TheMetaclass))
				{
					ppackage = next;
				}
			}
			if (ppackage == null)
			{
				Diagnostic.print("Cannot find parent package for template parameter " + element);
				return ;
			}
			if (ourBindings.ContainsKey(ppackage))
			{
				System.Collections.ArrayList arr = (System.Collections.ArrayList) ourBindings[ppackage];
				arr.Add(element);
			}
			else
			{
				System.Collections.ArrayList bindings = new System.Collections.ArrayList(10);
				bindings.Add(element);
				ourBindings[ppackage] = bindings;
			}
		} // end of method addBindingToPackage
		
		/// <summary>
		/// Removes and returns the list, so each package's bindings are handed out only once;
		/// returns null when none are filed.
		/// </summary>
		public static System.Collections.ArrayList getBindings(Elrevia.Together.OpenAPI3.Model.Elements.Entity ppackage)
		{
			System.Object ans = ourBindings[ppackage];
			ourBindings.Remove(ppackage);
			return (System.Collections.ArrayList) ans;
		} // end of method getBindings
		
		
		public static void  addAssociation(XMIAssociation associationLink)
		{
			ourAssociations.addXMIElement(associationLink);
		} // end of method addAssociation
		
		
		public static void  addDependency(XMIDependency dependencyLink)
		{
			ourDependencies.addXMIElement(dependencyLink);
		} // end of method addDependency
		
		
		public static void  addState(XMIState xmiState)
		{
			XMIStateMachine stateMachine = (XMIStateMachine) ourStateMachineStack[ourStateMachineStack.Count - 1];
			if (stateMachine != null)
				stateMachine.addState(xmiState);
		} // end of method addState
		
		
		public static void  addTransition(XMITransition xmiTransition)
		{
			XMIStateMachine stateMachine = (XMIStateMachine) ourStateMachineStack[ourStateMachineStack.Count - 1];
			if (stateMachine != null)
				stateMachine.addTransition(xmiTransition);
		} // end of method addTransition
		
		public static void  addPartition(XMIPartition xmiPartition)
		{
			XMIStateMachine stateMachine = (XMIStateMachine) ourStateMachineStack[ourStateMachineStack.Count - 1];
			if (stateMachine != null)
				stateMachine.addPartition(xmiPartition);
		} // end of method addPartition
		
		public static void  addStateObject(XMIClassifierRole xmiObject)
		{
			XMIStateMachine stateMachine = (XMIStateMachine) ourStateMachineStack[ourStateMachineStack.Count - 1];
			if (stateMachine != null)
				stateMachine.addObject(xmiObject);
		} // end of method addStateObject		
		
		public static void  addClassifierRole(XMIClassifierRole xmiClassifierRole)
		{
			XMICollaboration collaboration = (XMICollaboration) ourCollaborationStack[ourCollaborationStack.Count - 1];
			if (collaboration != null)
				collaboration.addClassifierRole(xmiClassifierRole);
		} // end of method addClassifierRole
		
		
		public static void  addMessage(XMIMessage xmiMessage)
		{
			XMICollaboration collaboration = (XMICollaboration) ourCollaborationStack[ourCollaborationStack.Count - 1];
			if (collaboration != null)
				collaboration.addMessage(xmiMessage);
		} // end of method addMessage
		
		
		/// <summary>
		/// Returns the collaboration on top of the stack; an empty stack throws on the index.
		/// </summary>
		public static XMICollaboration getCurrentCollaboration()
		{
			XMICollaboration collaboration = (XMICollaboration) ourCollaborationStack[ourCollaborationStack.Count - 1];
			if (collaboration != null)
				return collaboration;
			else
				return null;
		} // end of method getCurrentCollaboration
		
		
		public static void addDiagram(XMIDiagram diagram)
		{
			ourDiagrams.Add(diagram);
		} // end of void addDiagram
		
		
		/// <summary>
		/// Records the diagram's $uniqueName string; a null diagram or property is ignored, and a
		/// repeated diagram is added again.
		/// </summary>
		public static void  addExportedDiagram(Elrevia.Together.OpenAPI3.Model.Elements.Entity rwiDiagram)
		{
			if (rwiDiagram == null)
			{
				return ;
			}			
			System.String uniqueName = rwiDiagram.getPropertyValue("$uniqueName");
			if (uniqueName == null)
			{
				return ;
			}
			ourExportedDiagrams.Add(uniqueName);
		} // end of method addExportedDiagram

        /// <summary>
        /// Only Rose mode queues use case diagrams, and only when the metaclass is Use Case
        /// Diagram.
        /// </summary>
        public static void addUseCaseDiagram(ReferenceCollection diagram)
        {
			if (!isRoseSpecificExport())
			{
				return;
			}

            if (diagram != null && "Use Case Diagram".Equals(diagram.getUniqueName().getMetaclass()))
            {
                ourUseCaseDiagramCollector.addElement(diagram);
            }
        }
        /// <summary>
        /// Writes a separate UML:Model named Use Case View that holds the queued diagrams. It then
        /// registers a useCaseModel stereotype for the same model ID, which is written later along
        /// with the other stereotypes. Outside Rose mode, or when the queue is empty, nothing is
        /// written.
        /// </summary>
        public static void writeUseCaseModel()
        {
            if (!isRoseSpecificExport())
            {
                return;
            }
            if (ourUseCaseDiagramCollector.isEmpty())
            {
                return;
            }

            ourWriter.writeStartTag("UML", "Model");
            ourWriter.writeAttribute("xmi.id", getUseCaseModelID());
            ourWriter.writeAttribute("name", "Use Case View");
            ourWriter.writeAttribute("visibility", "public");
            ourWriter.writeAttribute("isSpecification", "false");
            ourWriter.writeAttribute("isAbstract", "false");
            ourWriter.writeCloseBrasket();
            ourWriter.writeStartTag("UML", "Namespace.ownedElement", true);



            ourUseCaseDiagramCollector.write(ourWriter);
      

            ourWriter.writeEndTag("UML", "Namespace.ownedElement");
            ourWriter.writeEndTag("UML", "Model");
            addStereotype(new Elrevia.Together.XMIExchange.elements.XMIStereotype(ourWriter, "useCaseModel", "Model", getUseCaseModelID()));
        }
        /// <summary>
        /// The same fixed key is passed on every call, so the model element and its stereotype ask
        /// the element ID manager for the same key.
        /// </summary>
        public static string getUseCaseModelID()
        {
            return getElementID("UseCaseModel");
        }
        /// <summary>
        /// Returns null for a null name or when the name is not a key in ourExportedElements.
        /// </summary>
        public static string getIdref(string uniqueName)
        {
            if (uniqueName == null)
            {
                return null;
            }
            return (string)ourExportedElements[uniqueName];
        }
        /// <summary>
        /// Uses the entity's $uniqueName property string as the key; a null entity or property
        /// gives null.
        /// </summary>
        public static string getIdref(Entity rwiElement)
        {
            if (rwiElement == null)
            {
                return null;
            }
            string uniqueName = rwiElement.getPropertyValue("$uniqueName");
            if (uniqueName == null)
            {
                return null;
            }
            return (string)ourExportedElements[uniqueName];
        }
        /// <summary>
        /// The mode accessors below return the flags exactly as internalExport stored them.
        /// </summary>
        public static bool isUnisysExport()
        {
            return ourUnisysExtension;
        }
        public static string getMainModelID()
        {
            return ourMainModelID;
        }
        public static bool isRoseSpecificExport()
        {
            return ourRoseSpecific;
        }
        public static bool isTCCSpecificExport()
        {
            return ourTCCSpecific;
        }
        /**
		 * Adds an element with parent to incompatible elements collection.
		 */
        public static void addIncompatibleElement(Entity rwiElement, Entity parent)
        {
            // A null parent makes the element its own parent, which showIncompatibleElementsList
            // reports as a warning about the element alone; a null element is ignored.
            if (parent == null)
            {
                parent = rwiElement;
            }
            if (rwiElement != null)
            {
                ourIncompatibleElements[rwiElement] = parent;
            }
        }
        /// <summary>
        /// With no filter list every diagram type is accepted; otherwise the diagram's metaclass
        /// must appear in the list.
        /// </summary>
        public static bool isExportedType(Entity rwiDiagram)
        {
            if (rwiDiagram == null)
            {
                return false;
            }
            string diaType = rwiDiagram.getUniqueName().getMetaclass();
            "Interaction Diagram".Equals(diaType);
            if (ourDiagramTypes != null && !ourDiagramTypes.Contains(diaType))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Only Unisys mode writes diagram definitions; entries that are not XMIDiagram objects are
        /// skipped.
        /// </summary>
        private static void exportDiagrams()
        {
            // if export not extended then quit
            if (!isUnisysExport())
            {
                return;
            }
            if (ourDiagrams != null)
            {
                for (int i = 0; i < ourDiagrams.Count; i++)
                {
                    if (ourDiagrams[i] is XMIDiagram)
                    {
                        XMIDiagram xmiDiagram = (XMIDiagram)ourDiagrams[i];
                        xmiDiagram.writeXMI11Diagram();
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Returns the value set in internalExport, so it is true during an export.
        /// </summary>
        public static bool isSubpackageProcessing()
        {
            return ourProcessSubpackages;
        }
		/// <summary>
		/// Writes a separate UML:Model named __NotInProject__, nested inside the root model's owned
		/// elements, with one XMINotInProjectElement for each stored entity. Nothing is written
		/// when the map is empty.
		/// </summary>
		public static void  writeOutOfScopeElements()
		{
			if (ourOutOfScopeElements == null || ourOutOfScopeElements.Count == 0)
			{
				return ;
			}
			System.Collections.IEnumerator elements = ourOutOfScopeElements.Values.GetEnumerator();
			ourWriter.writeStartTag("UML", "Model");
			ourWriter.writeAttribute("xmi.id", getElementID("outOfProjectElements"));
			ourWriter.writeAttribute("name", "__NotInProject__");
			ourWriter.writeCloseBrasket();
			ourWriter.writeStartTag("UML", "Namespace.ownedElement", true);
			while (elements.MoveNext())
			{
				Elrevia.Together.OpenAPI3.Model.Elements.Entity rwiElement = (Elrevia.Together.OpenAPI3.Model.Elements.Entity) elements.Current;
				XMINotInProjectElement elem = new XMINotInProjectElement(ourWriter, rwiElement);
				elem.writeXMI11Element();
			}
			ourWriter.writeEndTag("UML", "Namespace.ownedElement");
			ourWriter.writeEndTag("UML", "Model");
		} // end of method writeOutOfScopeElements
		
		
		/// <summary>
		/// Pushes a new machine owned by ownerID; it receives addState, addTransition, addFlow,
		/// addPartition and addStateObject until it is popped.
		/// </summary>
		public static void  createStateMachine(System.String ownerID)
		{
			XMIStateMachine stateMachine = new XMIStateMachine(ourWriter, ownerID);
			ourStateMachineStack.Add(stateMachine);
		} // end of method createStateMachine
		
		/// <summary>
		/// Writes and then pops the top machine, so each createStateMachine needs exactly one
		/// matching call here.
		/// </summary>
		public static void  writeCurrentStateMachine()
		{
			XMIStateMachine sm = (XMIStateMachine) ourStateMachineStack[ourStateMachineStack.Count - 1];
			if (sm != null)
				sm.writeXMI11Element();
			SupportClass.StackSupport.Pop(ourStateMachineStack);
		} // end of method writeCurrentStateMachine
		
		/// <summary>
		/// ID of the machine currently on top of the stack; an empty stack throws on the index.
		/// </summary>
		public static System.String getStateMachineID()
		{
			XMIStateMachine sm = (XMIStateMachine) ourStateMachineStack[ourStateMachineStack.Count - 1];
			if (sm != null)
				return sm.getId();
			else
				return null;
		} //end of method getStateMachineID

        /// <summary>
        /// Pushes a collaboration that receives classifier roles, messages and actions until
        /// writeCurrentCollaboration pops it.
        /// </summary>
        public static void createCollaboration()
        {
            Diagnostic.print("createCollaboration");
            XMICollaboration collaboration = new XMICollaboration(ourWriter);
            ourCollaborationStack.Add(collaboration);
        } // end of method createCollaboration

        /// <summary>
        /// Both overloads create the interaction inside the collaboration on top of the stack and
        /// return its result.
        /// </summary>
        public static System.String createInteraction(XMLWriter writer, XMIDiagram diagram)
        {
            XMICollaboration collaboration = (XMICollaboration) ourCollaborationStack[ourCollaborationStack.Count - 1];
		    return collaboration.createInteraction(writer, diagram);
	    }

        public static string createInteraction(XMLWriter writer)
        {
            XMICollaboration collaboration = (XMICollaboration) ourCollaborationStack[ourCollaborationStack.Count - 1];
            return collaboration.createInteraction(writer);
        }

		// end of method createInteraction
		
		public static void  writeCurrentCollaboration()
		{
			// Writes and then pops the top collaboration; it pairs with createCollaboration.
			Diagnostic.print("writeCurrentCollaboration");
			XMICollaboration collaboration = (XMICollaboration) ourCollaborationStack[ourCollaborationStack.Count - 1];
			if (collaboration != null)
				collaboration.writeXMI11Element();
			SupportClass.StackSupport.Pop(ourCollaborationStack);
		} // end of method writeCurrentCollaboration
		
		/// <summary>
		/// Each dummy class becomes an empty public UML:Class with its stored ID and name; the
		/// order follows Hashtable enumeration, not insertion order.
		/// </summary>
		public static void  writeDummyClasses()
		{
			System.Collections.IEnumerator keys = ourDummyClasses.Keys.GetEnumerator();
			while (keys.MoveNext())
			{
				System.String id = (System.String) keys.Current;
				System.String name = (System.String) ourDummyClasses[id];
				ourWriter.writeStartTag("UML", "Class");
				ourWriter.writeAttribute("xmi.id", id);
				ourWriter.writeAttribute("name", name);
				ourWriter.writeAttribute("visibility", "public");
				ourWriter.writeCloseBrasket(true);
			}
		} // end of method writeDummyClasses
		
		
		/// <summary>
		/// Runs unless the export is TCC-only (TCC on and Rose off). For each recorded element, the
		/// message also names the parent when the parent differs from the element, and names only
		/// the element when it is its own parent.
		/// </summary>
		protected internal static void showIncompatibleElementsList()
		{
			if (ourRoseSpecific || !ourTCCSpecific)
			{
				if (ourIncompatibleElements.Count != 0)
				{
					System.Collections.IEnumerator keys = ourIncompatibleElements.Keys.GetEnumerator();
					Elrevia.Together.OpenAPI3.Model.Elements.Entity el = null;
					Elrevia.Together.OpenAPI3.Model.Elements.Entity parent = null;
					while (keys.MoveNext())
					{
						el = (Elrevia.Together.OpenAPI3.Model.Elements.Entity) keys.Current;

						if (el != null)
						{
							parent = (Elrevia.Together.OpenAPI3.Model.Elements.Entity) ourIncompatibleElements[el];
							System.String elMetaclassString = XMIInterchangeMessages.getMetaclassString(el);
							System.String elName = el.getPropertyValue(XMIPropertySet.NAME);
							if (parent != el)
							{
								System.String parentName = parent.getPropertyValue(XMIPropertySet.NAME);
								System.String parentMetaclassString = XMIInterchangeMessages.getMetaclassString(parent);
								Diagnostic.printError(XMIInterchangeMessages.getFormattedString("xmi.export.warning.element.unsupported.in", elMetaclassString, elName, parentMetaclassString, parentName), parent.getModel().getUniqueName(), el.getUniqueName());
							}
							else
							{
								if (parent != null)
									Diagnostic.printError(XMIInterchangeMessages.getFormattedString("xmi.export.warning.element.unsupported", elMetaclassString, elName), parent.getModel().getUniqueName(), el.getUniqueName());
								else
									Diagnostic.printError(XMIInterchangeMessages.getFormattedString("xmi.export.warning.element.unsupported", elMetaclassString, elName), null, null);
							}
						}
					}
				} // if(ourIncompatibleElements.size() != 0)
			}
		} // end of method showIncompatibleElementsList
		
		/// <summary>
		/// Decides whether a diagram reference can be exported in Rose mode, using rules on the
		/// element's metaclass and the parent diagram's metaclass (empty when no parent diagram is
		/// found). For example, a Component on a Class Diagram fails the Component rule, and any
		/// Component or Object on a Deployment Diagram fails. An incompatible element is recorded
		/// with the diagram as its parent unless it already appears among the stored parent values.
		/// </summary>
		public static System.Boolean isReferenceRoseCompatible(Elrevia.Together.OpenAPI3.Model.Elements.Reference reference)
		{
			if (reference == null)
			{
				return false;
			}			
			Elrevia.Together.OpenAPI3.Model.Elements.Entity element = reference.getEntity();

			string parentMetaclass = "";
			var parentDiagram = InterchangeUtils.findParentDiagram(reference);
			if (parentDiagram != null)
            {
				parentMetaclass = parentDiagram.getUniqueName().getMetaclass();
            }

			if (element == null)
			{
				return false;
			}
			System.String metaClass = element.getUniqueName().getMetaclass();
			System.Boolean compatible = true;

			// association link on a collaboration view of an interaction diagram
			if ("Association Link".Equals(metaClass) && "Interaction Diagram".Equals(parentMetaclass) && "Collaboration".Equals(parentDiagram.getPropertyValue("@ViewType")))
			{
				compatible = false;
			}

			// object  in collaboration 
			if ("Object".Equals(metaClass) && !parentMetaclass.Equals("Interaction Diagram"))
			{
				compatible = false;
			}
			if ("Dependency Link".Equals(metaClass) && parentMetaclass.Equals("Deployment Diagram"))
			{
				compatible = false;
			}
			if ("Component".Equals(metaClass) && !parentMetaclass.Equals("Component Diagram"))
			{
				compatible = false;
			}
			if ("System Boundary".Equals(metaClass))
			{
				compatible = false;
			}

			//component can't be an element of deployment diagram
			if ("Deployment Diagram".Equals(parentMetaclass))
			{
				if ("Component".Equals(metaClass) || "Object".Equals(metaClass))
				{
					compatible = false;
				}
			}

			// On a deployment diagram, any element whose meta category is Category_Link is also
			// rejected.
			if (compatible)
			{
				if (parentMetaclass == null || parentMetaclass.Equals("Deployment Diagram"))
				{
					System.String regClassName = element.getPropertyValue("$registrationClass");
					MetaInfo meInfo = element.getMetaInfo();
					System.String metaCategory = meInfo.TheMetaCategory;
					if (metaCategory.Equals("Category_Link"))
					{
						compatible = false;
					}
				}
			}
			
			if ((!compatible) && !ourIncompatibleElements.ContainsValue(element))
			{
				addIncompatibleElement(element, parentDiagram);
			}
			return compatible;
		} // end of isReferenceRoseCompatible
		
		
		/// <summary>
		/// Returns false for null; every other entity is accepted.
		/// </summary>
		public static System.Boolean isRoseCompatible(Elrevia.Together.OpenAPI3.Model.Elements.Entity rwiElement)
		{
			if (rwiElement == null)
			{
				return false;
			}
			
			System.Boolean compatible = true;
			return compatible;
		} // end of method isRoseCompatible
		
		
		/// <summary>
		/// True once any writer has called setWarningGenerated during the current export.
		/// </summary>
		public static System.Boolean isWarningGenerated()
		{
			return ourWarningsGenerated;
		} // end of method isWarningGenerated
		
		
		public static void  setWarningGenerated()
		{
			ourWarningsGenerated = true;
		} // end of method setWarningGenerated

        /// <summary>
        /// Returns the value last passed to setExportExtendedXMI, or false if it was never called.
        /// </summary>
        public static bool isExportExtendedXMI()
        {
            return ourExportExtendedXMI;
        }
        public static void setExportExtendedXMI(bool b)
        {
            ourExportExtendedXMI = b;
        }

        /// <summary>
        /// Checks the parent's model ID first, then its element ID, then its diagram element ID;
        /// the first manager that knows the parent supplies the ID. A root entity or an unknown
        /// parent gives null.
        /// </summary>
        public static string findParentID(Entity el)
        {
            Entity parent = el.getParent();
            if (parent == null)
                return null;
            if (hasModelID(parent))
                return getModelID(parent);
            if (hasElementID(parent))
                return getElementID(parent);
            if (hasDiagramElementID(parent))
                return getDiagramElementID(parent);
            return null;
        }

        /// <summary>
        /// Probes the same managers as findParentID but tries the element ID first, so an entity
        /// known to both the element and model managers gets its element ID here.
        /// </summary>
        public static string findElementID(Entity el)
        {
            if (el == null)
                return null;
            if (hasElementID(el))
                return getElementID(el);
            if (hasModelID(el))
                return getModelID(el);
            if (hasDiagramElementID(el))
                return getDiagramElementID(el);
            return null;
        }

        /// <summary>
        /// True when the meta family is one of the listed classifier, operation, namespace or
        /// attribute families; a null family gives false.
        /// </summary>
        public static bool isClassDiagramElement(Entity el)
        {
            bool rtrn;
            MetaInfo meInfo = el.getMetaInfo();

            String metaFamily = meInfo.TheMetaFamily;

            if (metaFamily == null)
                return false;

            rtrn = (metaFamily.Equals("mf:Classifier") || metaFamily.Equals("mf:SourceCodeOperation") || metaFamily.Equals("mf:Namespace") || metaFamily.Equals("mf:Attribute") || metaFamily.Equals("mf:design:Classifier") || metaFamily.Equals("mf:design:Attribute") || metaFamily.Equals("mf:design:Namespace") || metaFamily.Equals("mf::design:Operation"));

            return rtrn;
        }

        /// <summary>
        /// Fetched once per export; internalExport clears it at the end.
        /// </summary>
        public static IHyperlinkManager getHyperlinkManager()
        {
            if (hyperlinkManager == null)
            {
                hyperlinkManager = HyperlinkManagerAccess.HyperlinkManager;
            }
            return hyperlinkManager;
        }

        public static bool isClassAssociated(Entity _class)
        {
            if (ourAssociatedClasses == null) {
                ourAssociatedClasses = new SupportClass.HashSetSupport();
                IList links = ModelSearchHelper.FindChildEntitiesByMetaclass(InterchangeUtils.getExportData().getProject(), "Association Link", true);
                var en1 = links.GetEnumerator();
                while (en1.MoveNext())
                {
                    Entity link = (Entity)en1.Current;
                    if (link.hasProperty("@associationAsClass"))
                    {
                        string classPath = link.getPropertyValue("@associationAsClass");
                        if (classPath != null)
                        {
                            Entity foundClass = InterchangeUtils.findElementByFQN(classPath, link);
                            if (foundClass != null)
                            {
                                ourAssociatedClasses.Add(foundClass);
                            }
                        }
                    }
                }
            }

            return ourAssociatedClasses.Contains(_class);
        }
    } // end of class XMI11Export
    
    
}
