/*
 * Turns a diagram from the model into an XMI 1.1 UML Diagram element on export, and rebuilds a
 * model diagram from parsed XMI attributes on import. On export, the constructor registers the
 * diagram with XMI11Export and walks its references to gather element views, which
 * writeXMI11Diagram then writes. Message Link views are held apart and written last. On import,
 * setProperties/setProperty feed name, type and owner, and pass 1 of XMI11Import creates the
 * diagram at once. Static helpers convert between the model's bounds strings and the exported
 * position strings. The last restored size stays in shared static fields read by width() and
 * height().
 */
namespace Elrevia.Together.XMIExchange.elements
{
	using System;
	using System.Text;
	using System.Collections;
	using System.Drawing;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Enums;
	using Elrevia.Together.OpenAPI3.Model.Utils;
	using Elrevia.Together.XMIExchange.elements;
	using Elrevia.Together.XMIExchange.util;
    using Reference = Elrevia.Together.OpenAPI3.Model.Elements.Reference;
    using Diagnostic = Elrevia.Together.XMIExchange.util.Diagnostic;
	using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;

	public class XMIDiagram : XMIAbstractElement
	{
        /// <summary>
        /// Registration key for this element kind.
        /// </summary>
        override public string getRegClass()
        {
            return "xmi:diagram";
        }
        /// <summary>
        /// Created only when the first Message Link view arrives; keyed by sequence number and
        /// ordered by ComparatorSeq.
        /// </summary>
        private SortedList myMessageLinksViewCollector = null;
		public const string DIAGRAM = "Diagram";
		public const string DIAGRAM_OWNER = "Diagram.owner";
		public const string DIAGRAM_ELEMENT = "Diagram.element";
		public const string NAME_MODULEDIAGRAM = "ModuleDiagram";

		/// <summary>
		/// Both interaction kinds below map to an "Interaction Diagram" in createRwiDiagram.
		/// </summary>
		public const string TYPE_COLLABORATIONDIAGRAM = "CollaborationDiagram";
		public const string TYPE_SEQUENCEDIAGRAM = "SequenceDiagram";

		public const string DIAGRAMTYPE = "diagramType";
		public const string TOOLNAME = "toolName";
		public const string STYLE = "style";
		public const string USECASE_VIEW = "Use Case View";
		public const string USECASEMODEL = "useCaseModel";

		protected internal Entity myRwiDiagram;
		protected internal string myDiagramName;
		protected internal string myDiagramType;
		protected internal XMIElementCollector myMessageCollector;
		protected internal ElementCollector myDependencyCollector;
		protected internal XMIElementCollector myElementViewCollector;
		/// <summary>
		/// True when the diagram was already exported or is not an exported type; writeXMI11Diagram
		/// then writes nothing.
		/// </summary>
		protected internal bool myExported;
		protected internal string myOwnerID;
		private bool isDefaultDiagram;

		public XMIDiagram() : base()
		{
		}

		/// <summary>
		/// Export constructor: the registry calls must come before collectElements, so that the
		/// diagram already has an ID when its views are gathered. A non-empty type overrides the
		/// metaclass read from the diagram.
		/// </summary>
		public XMIDiagram(XMLWriter writer, Entity diagram, string type): base(writer)
		{
			myRwiDiagram = diagram;
			if (myRwiDiagram != null)
			{
				myDiagramName = myRwiDiagram.getPropertyValue(XMIPropertySet.NAME);
				myDiagramType = myRwiDiagram.getUniqueName().getMetaclass();
			}
			myMessageCollector = new XMIElementCollector();
			myDependencyCollector = new ElementCollectorImpl(true);
			myElementViewCollector = new XMIElementCollector(true);
			myID = XMI11Export.getElementID(myRwiDiagram);
			ReferenceEnumeration references;
			Diagnostic.print("DiagramConstructor " + myDiagramType + " " + myDiagramName + " " + myID);
			// The diagram is registered only the first time: it must be an exported type and not
			// yet recorded as a diagram or an element. Later instances for the same diagram are
			// flagged as exported and write nothing.
			if (XMI11Export.isExportedType(myRwiDiagram) && !(XMI11Export.isExportedDiagram(myRwiDiagram)) && !(XMI11Export.isExported(myRwiDiagram)))
			{
				Diagnostic.print("  NOT EXPORTED");
				myExported = false;
				XMI11Export.addDiagram(this);
				XMI11Export.addExportedElement(myRwiDiagram, myID);
				XMI11Export.addExportedDiagram(myRwiDiagram);
			}
			else
			{
				Diagnostic.print("  ALREADY EXPORTED");
				myExported = true;
			}


			if (!("".Equals(type)))
			{
				setDiagramType(type);
			}

			// The owner ID comes from the diagram's parent; writeXMI11Diagram may later replace it
			// with the use case model or main model ID.
			myOwnerID = XMI11Export.getElementID(diagram.getParent());

			references = ( (ReferenceCollection) myRwiDiagram ).references();
			isDefaultDiagram = InterchangeUtils.isDefaultDiagram(myRwiDiagram);
			collectElements(references);
		}

		virtual public Entity getPhysicalDiagram()
		{
			return myRwiDiagram;
		}

		public override Entity getRwiElement()
		{
			return myRwiDiagram;
		}

		/// <summary>
		/// Message Link views are sorted by their sequence number property, and a second link with
		/// the same number replaces the first. All other views go to the element view collector in
		/// the order they are added.
		/// </summary>
		public virtual void addElementView(Entity element, string id, Reference reference)
		{
            XMIDiagramElement diagramElement = new XMIDiagramElement(myWriter, element, myRwiDiagram, id, reference);   // added for page set up
            if ("Message Link".Equals(reference.getEntity().getUniqueName().getMetaclass()))
            {
                if (myMessageLinksViewCollector == null)
                {
                    myMessageLinksViewCollector = new SortedList(new ComparatorSeq());
                }
                string seqNo = reference.getPropertyValue(XMIPropertySet.MSG_SEQNUMBER);
                myMessageLinksViewCollector[seqNo] = diagramElement;
            }
            else
                myElementViewCollector.addXMIElement(diagramElement);
		}

		virtual public string getDiagramName()
		{
			return myDiagramName;
		}


		virtual public string getDiagramType()
		{
			return myDiagramType;
		}

		virtual public void setDiagramType(string type)
		{
			myDiagramType = type;
		}

		virtual public void addMessage(XMIMessage message)
		{
			myMessageCollector.addXMIElement(message);
		}

		virtual public void addDependency(Entity dependency)
		{
			myDependencyCollector.addElement(dependency);
		}


		virtual public ElementCollector getMessages()
		{
			return myMessageCollector;
		}

		virtual public void setOwner(string ownerID)
		{
			myOwnerID = ownerID;
		}

        /**
         * Sets the Reference
         *
         * @param idref The reference to set
         */
		public override void setReference(string idref)
		{
			// Only import pass 1 acts: the owner ID is stored and the diagram is created right
			// away. In other passes the call does nothing.
			if (XMI11Import.getPass() == 1)
			{
				setOwner(idref);
				// No need to wait for pass 2.
				createRwiDiagram();
			}
		}

		virtual public string getOwner()
		{
			return myOwnerID;
		}

		/// <summary>
		/// Both "owner" and "xmi.idref" are routed to setReference, so each key that is present
		/// triggers the pass 1 owner/create step. Name and type are read first, so createRwiDiagram
		/// sees them.
		/// </summary>
		public override void setProperties(Hashtable attributes)
		{
			base.setProperties(attributes);
			string value = (string) attributes["name"];
			if (value != null)
			{
				myDiagramName = value;
			}

			value = (string) attributes[DIAGRAMTYPE];
			if (value != null)
			{
				myDiagramType = value;
			}

			value = (string) attributes["owner"];
			if (value != null)
			{
				setReference(value);
			}

			value = (string) attributes["xmi.idref"];
			if (value != null)
			{
				setReference(value);
			}
		}

		/// <summary>
		/// Throws for a null or empty name or a null value. An empty "xmi.id" and unknown names are
		/// ignored. The return value is myRwiDiagram, which stays null until createRwiDiagram has
		/// run.
		/// </summary>
		public virtual Entity setProperty(string name, string value)
		{
			if (name == null || name.Length == 0 || value == null)
			{
				throw new XMIException("xmi.import.error.cannot.set.name", value);
			}
			if ("xmi.id".Equals(name) && value.Length > 0)
				myID = value;
			else if ("name".Equals(name))
				myDiagramName = value;
			else if (XMIDiagram.DIAGRAMTYPE.Equals(name))
				myDiagramType = value;
			else if ("owner".Equals(name))
				setReference(value);
			return myRwiDiagram;
		}


		// helper functions to parse / create a bounds attribute string: (x,y,width,height)
		// from positions attribute string: (x,y,width,height)

		private static Rectangle parsePosition(Reference ref1)
		{
			string bounds = ref1.getPropertyValue(XMIPropertySet.BOUNDS);
			return createPositionsFromBounds(bounds);
		}
		/// <summary>
		/// Builds an export position string from a view's bounds. Offsets from every enclosing
		/// reference up to the diagram (the first ReferenceCollection) are added. The result is the
		/// centre point followed by the size, all scaled by 3, with a trailing comma. Example:
		/// bounds 10,20,30,40 inside a parent at 5,5 give x=15, y=25, then "90,135,90,120,".
		/// Returns null when either argument is null or any step throws.
		/// </summary>
		public static string convertPositions(Reference rwiElement, Entity rwiDiagram) {
			int x, y, w, h;
			try
			{
				if (rwiElement == null || rwiDiagram == null)
				{
					return null;
				}

				Rectangle rValue = parsePosition(rwiElement);

				x = rValue.X;
				y = rValue.Y;
				w = rValue.Width;
				h = rValue.Height;

				Reference ref1 = rwiElement.getParentReference();
				while (! (ref1 is ReferenceCollection))
				{
					rValue = parsePosition(ref1);
					// Parents with missing bounds parse to an empty rectangle and add no offset.
					if (! rValue.IsEmpty)
					{
						x += rValue.X;
						y += rValue.Y;
					}
					ref1 = ref1.getParentReference();
				}

				string res = (x + w / 2) * 3 + "," + (y + h / 2) * 3 + "," + w * 3 + "," + h * 3 + ",";
				Diagnostic.print("Save Positions: x=" + x + ", y=" + y + ", w=" + w + ", h=" + h + ", string=" + res);
				return res;
			}
			catch
			{
				// This is not important, ignore.
			}
			return null;
		}

		/// <summary>
		/// Keeps only digits and commas, so "(90,135,90,120)" becomes "90,135,90,120" before it is
		/// split. Fewer than four tokens makes NextToken or int.Parse throw, and restorePositions
		/// catches that.
		/// </summary>
		private static Rectangle parsePosition(string positions)
		{
			if (positions == null || positions.Length == 0)
			{
				return Rectangle.Empty;
			}
			positions = positions.Trim();
			StringBuilder posBuffer = new StringBuilder(positions);
			StringBuilder strippedPosBuffer = new StringBuilder();
			for (int i = 0; i < posBuffer.Length; i++)
			{
				if (Char.IsDigit(posBuffer[i]) || posBuffer[i] == ',')
				{
					strippedPosBuffer.Append(posBuffer[i]);
				}
			}
			positions = strippedPosBuffer.ToString();
			SupportClass.Tokenizer st = new SupportClass.Tokenizer(positions, ",");

			int x = int.Parse(st.NextToken());
			int y = int.Parse(st.NextToken());
			int w = int.Parse(st.NextToken());
			int h = int.Parse(st.NextToken());

			return new Rectangle(x, y, w, h);
		}

		/// <summary>
		/// Last values computed by restorePositions, shared across all instances and read by
		/// width() and height().
		/// </summary>
		private static int ourX, ourY, ourW, ourH;

		/// <summary>
		/// Reverses convertPositions. It moves from centre to corner, divides by 3 and subtracts
		/// every enclosing parent's offset, then writes the result to the reference's BOUNDS.
		/// Example: "90,135,90,120," with a parent at 5,5 gives 15,25 minus 5,5, so bounds
		/// "10,20,30,40". Any exception leaves the bounds unchanged, though the static fields may
		/// already hold new values.
		/// </summary>
		public static void restorePositions(string positions, Reference reference)
		{
			try
			{
				Rectangle rValue = parsePosition(positions);
				int x = rValue.X;
				int y = rValue.Y;
				int w = rValue.Width;
				int h = rValue.Height;

				ourX = (x - w / 2) / 3;
				ourY = (y - h / 2) / 3;
				ourW = w / 3;
				ourH = h / 3;

				Reference refParent = reference.getParentReference();
				while (! (refParent is ReferenceCollection))
				{
					rValue = parsePosition(refParent);
					if (! rValue.IsEmpty)
					{
						ourX -= rValue.X;
						ourY -= rValue.Y;
					}
					refParent = refParent.getParentReference();
				}

				XMIImportUtils.setPropertySilent(reference, XMIPropertySet.BOUNDS, createBoundsFromPositions(ourX, ourY, ourW, ourH));
				Diagnostic.print("restorePositions: " + ourX + "," + ourY + "," + ourW + "," + ourH);

			}
			catch
			{
				// This is not important, ignore.
			}
		}

		/// <summary>
		/// Produces "x,y,w,h" with no trailing comma, the format that createPositionsFromBounds
		/// splits.
		/// </summary>
		private static string createBoundsFromPositions(int x, int y, int w, int h)
		{
			StringBuilder bounds = new StringBuilder();
			bounds.Append(x.ToString() + (","));
			bounds.Append(y.ToString() + (","));
			bounds.Append(w.ToString() + (","));
			bounds.Append(h.ToString());

			return bounds.ToString();
		}

		/// <summary>
		/// Null gives an all-zero rectangle. A string that does not have exactly four
		/// comma-separated parts also gives zeros. An empty or unparseable part becomes -1.
		/// </summary>
		private static Rectangle createPositionsFromBounds(string bounds)
		{
			if (bounds == null)
			{
				return new Rectangle(0, 0, 0, 0);
			}

			int[] positions = new int[4];
			string[] parts = bounds.Split(',');
			if (parts.Length == 4)
			{
				for (int i = 0; i < 4; ++i)
				{
					try
					{
						positions[i] = parts[i].Length == 0?- 1:int.Parse(parts[i]);
					}
					catch (Exception)
					{
						positions[i] = - 1;
					}
				}
			}
			return new Rectangle(positions[0], positions[1], positions[2], positions[3]);
		}


		/// <summary>
		/// Places the association class connector at zero size, to the right of the class and a
		/// third of the way down. Example: class bounds 30,60,90,120 give x=30+4*90/3=150,
		/// y=60+120/3=100, so "150,100,0,0". Does nothing if either reference is null.
		/// </summary>
		public static void moveAssociationClassConnector(Reference connector, Reference classRef)
		{
			if (classRef == null || connector == null)
			{
				return;
			}
			Rectangle rValue = createPositionsFromBounds(classRef.getPropertyValue(XMIPropertySet.BOUNDS));
			int x = rValue.X + 4 * rValue.Width / 3;
			int y = rValue.Y + rValue.Height / 3;
			XMIImportUtils.setPropertySilent(connector, XMIPropertySet.BOUNDS, createBoundsFromPositions(x, y, 0, 0));
		}


		/// <summary>
		/// Import: resolves the owner and then creates or reuses a model diagram that matches
		/// myDiagramType. The owner is the element for the owner ID if it is a Package. Otherwise
		/// it is the parent of the owner's XMI element if that parent is a Package or Project. In
		/// all other cases it is the project.
		/// </summary>
		virtual protected internal Entity createRwiDiagram()
		{
			Diagnostic.print("Creating diagram " + myDiagramName + " " + myDiagramType);
			bool createName = true;
			Entity container = XMIImportUtils.getRwiElement(getOwner());
			Entity owner = InterchangeUtils.getImportData().getProject();
			if ((container != null) && "Package".Equals(container.getUniqueName().getMetaclass()))
			{
				owner = container;
			}
			else
			{
				XMIElement el = XMIImportUtils.getXMIElement(getOwner());
				if (el != null)
				{
					container = ((XMIAbstractElement) el).getParent();
				}
				if (container != null)
				{
					string metaclass = container.getUniqueName().getMetaclass();
					if ("Package".Equals(metaclass) || "Project".Equals(metaclass))
					{
						owner = container;
					}
				}
				if (container == null)
				{
					owner = InterchangeUtils.getImportData().getProject();
				}
			}

			// A class diagram named like its owner is taken as the owner's default diagram: the
			// default is reused and not renamed. A package diagram always maps to the default.
			if ("ClassDiagram".Equals(myDiagramType))
			{
				if (owner.getPropertyValue(XMIPropertySet.NAME).Equals(myDiagramName))
				{
					Diagnostic.print("ClassDiagram should not be created");
					myRwiDiagram = XMI11Import.getDefaultReferenceCollection(owner);
					createName = false;
					Diagnostic.print("Default diagram1: " + myRwiDiagram + " : " + ((myRwiDiagram == null)?"":myRwiDiagram.getPropertyValue(XMIPropertySet.NAME)));
				}
				else
					myRwiDiagram = XMI11Import.createRwiDiagram(owner, "Class Diagram", myDiagramName);
			}
			else if ("PackageDiagram".Equals(myDiagramType))
			{
				myRwiDiagram = XMI11Import.getDefaultReferenceCollection(owner);
				createName = false;
				Diagnostic.print("Default diagram2: " + myRwiDiagram + " : " + ((myRwiDiagram == null)?"":myRwiDiagram.getPropertyValue(XMIPropertySet.NAME)));
			}
			else if ("UseCaseDiagram".Equals(myDiagramType))
			{
				myRwiDiagram = XMI11Import.createRwiDiagram(owner, "Use Case Diagram", myDiagramName);
			}
			else if (TYPE_SEQUENCEDIAGRAM.Equals(myDiagramType))
			{
				myRwiDiagram = XMI11Import.createRwiDiagram(owner, "Interaction Diagram", myDiagramName);
			}
			else if (TYPE_COLLABORATIONDIAGRAM.Equals(myDiagramType))
			{
				myRwiDiagram = XMI11Import.createRwiDiagram(owner, "Interaction Diagram", myDiagramName);
			}
			else if ("StateDiagram".Equals(myDiagramType))
			{
				myRwiDiagram = XMI11Import.createRwiDiagram(owner, "State Diagram", myDiagramName);
			}
			else if ("ActivityDiagram".Equals(myDiagramType))
			{
				myRwiDiagram = XMI11Import.createRwiDiagram(owner, "Activity Diagram", myDiagramName);
			}
			else if (XMIDiagram.NAME_MODULEDIAGRAM.Equals(myDiagramType))
			{
				myRwiDiagram = XMI11Import.createRwiDiagram(owner, "Component Diagram", myDiagramName);
			}
			else if ("DeploymentDiagram".Equals(myDiagramType))
			{
				myRwiDiagram = XMI11Import.createRwiDiagram(owner, "Deployment Diagram", myDiagramName);
			}
			else
			{
				myRwiDiagram = null;
			}

			if (myRwiDiagram != null)
			{
				Diagnostic.print("Diagram (" + myID + ") " + myRwiDiagram.getUniqueName().getMetaclass() + " created ");
			}
			else
			{
				Diagnostic.print("Failed to create Diagram ");
			}

			// Renames only newly created diagrams whose name is not empty and differs from the
			// current name.
			if (createName && myRwiDiagram != null && myDiagramName != null && myDiagramName.Length != 0)
			{
				if (myDiagramName.Equals(myRwiDiagram.getPropertyValue(XMIPropertySet.NAME)))
				{
					return myRwiDiagram;
				}
				Diagnostic.print("Setting name " + myDiagramName + " for " + myRwiDiagram.getUniqueName().getName());
				XMIImportUtils.setPropertySilent(myRwiDiagram, XMIPropertySet.NAME, myDiagramName);
			}
			return myRwiDiagram;
		}


		public override void writeXMI11Element()
		{
		}


		/// <summary>
		/// True only when the entity itself has the Package metaclass.
		/// </summary>
		public static bool isPackageDefaultDiagram(Entity rwiDiagram)
		{
			if (rwiDiagram == null)
			{
				return false;
			}
			if ("Package".Equals(rwiDiagram.getUniqueName().getMetaclass()))
			{
				return true;
			}
			return false;
		}

        /// <summary>
        /// refer ::write diagram element
        /// in diagram element (already defined in diagram)
        /// put the diagram that is refereed here
        /// ex: owner name[whether to write id or name]
        /// </summary>
        virtual public void writeXMI11Diagram()
        {
            // Skips diagrams flagged in the constructor as already exported or not exported.
            if (myExported)
            {
                return;
            }

            //NOTE: for Rose export we have two different owners, the use case diagram has as owner the use case package but this has to than have the top level model as owner
            string type = myRwiDiagram.getUniqueName().getMetaclass();

            // For Rose-specific export a deployment diagram only triggers a warning; it is still
            // written.
            if (XMI11Export.isRoseSpecificExport() && "Deployment Diagram".Equals(type))
            {
                Diagnostic.printError(XMIInterchangeMessages.getFormattedString("xmi.export.warning.element.unsupported", type, myDiagramName), null, null);
            }

            myWriter.writeStartTag("UML", DIAGRAM);
            myWriter.writeAttribute("xmi.id", myID);
            myWriter.writeAttribute("name", myDiagramName, true);

            myWriter.writeAttribute(TOOLNAME, "Rational Rose 98");
            myWriter.writeAttribute(DIAGRAMTYPE, InterchangeUtils.convertConstants(myRwiDiagram));
            myWriter.writeAttribute(STYLE, "");
            myWriter.writeCloseBrasket();

            myWriter.writeStartTag("UML", DIAGRAM_OWNER, true);
            myWriter.writeStartTag("Foundation.Core.ModelElement");

            // For Rose export, a use case diagram owned directly by the project is reassigned to
            // the use case model. An empty owner falls back to the main model ID.
            if (XMI11Export.isRoseSpecificExport() && "Use Case Diagram".Equals(type) && "Project".Equals(myRwiDiagram.getParent().getUniqueName().getMetaclass()))
            {
                myOwnerID = XMI11Export.getUseCaseModelID();
            }

            if (myOwnerID == null || myOwnerID.Length == 0)
            {
                myOwnerID = XMI11Export.getMainModelID();
            }
            myWriter.writeAttribute("xmi.idref", myOwnerID);
            myWriter.writeCloseBrasket(true);
            myWriter.writeEndTag("UML", DIAGRAM_OWNER);
            myWriter.writeStartTag("UML", DIAGRAM_ELEMENT, true);
            // Message link views are written after all other element views, inside the same
            // Diagram.element tag.
            myElementViewCollector.write(myWriter);
            this.writeMessageLinksView();
            myWriter.writeEndTag("UML", DIAGRAM_ELEMENT);

            myWriter.writeEndTag("UML", DIAGRAM);
        }

        /* for message links, whose creation implies the exporting order alteration
         * tasks that needs to be made:
         * - 1) store message links view objects in a sorted list (with seq number as the key -
         *                                 -to preserve init exporting order)
         * - 2) call write method for those items (from diagram element tag, after all other data are exported)
         */
        private void writeMessageLinksView()
        {
            // Writes nothing unless Message Link views were collected and the diagram is an
            // Interaction Diagram. A failing link is logged, and the remaining links are still
            // written.
            if (myMessageLinksViewCollector == null || !myRwiDiagram.getUniqueName().getMetaclass().Equals("Interaction Diagram"))
                return;

            Diagnostic.print("XMIDiagram, writing out message links references");
            foreach (string seqNo in new SupportClass.HashSetSupport(myMessageLinksViewCollector.Keys))
            {
                Diagnostic.print("XMIDiagram , write message link with sequence number = " + seqNo);

                try
                {
                    XMIDiagramElement itMessageLink = (XMIDiagramElement)myMessageLinksViewCollector[seqNo];
                    itMessageLink.writeXMI11Element();
                }
                catch (Exception e)
                {
                    Diagnostic.printError(e);
                }
            }           //foreach message links
        }           //writeMessageLinksView


        /// <summary>
        /// A default diagram is referenced by its parent's ID, so the view points at the owning
        /// package rather than at the diagram.
        /// </summary>
        private string checkPackageDiagram(Entity child)
        {
            string xmiId = XMI11Export.getElementID(child);
            if (InterchangeUtils.isDefaultDiagram(child))
            {
                Entity parent = child.getParent();
                if (parent != null)
                {
                    xmiId = XMI11Export.getElementID(parent);
                }
            }
            return xmiId;
        }

        /// <summary>
        /// Depth-first walk over the diagram's references that adds a view for each exportable
        /// element. Null or deleted entities are skipped together with their children. Classes used
        /// as association classes are skipped, and so are Interaction Containers outside
        /// interaction diagrams. Activations add no view but their children are still walked.
        /// </summary>
        virtual protected internal void collectElements(ReferenceEnumeration references)
        {
            Entity originalUsed = null;
            while (references.hasMoreElements())
            {
                Reference reference = references.next();
                originalUsed = reference.getEntity();
                if (originalUsed == null || originalUsed.isDeleted())
                {
                    continue;
                }
                string type = originalUsed.getUniqueName().getMetaclass();
                if (("Class".Equals(type) && XMI11Export.isClassAssociated(originalUsed)) || ("Interaction Container".Equals(type) && !("Interaction Diagram".Equals(myRwiDiagram.getUniqueName().getMetaclass()))))
                {
                    continue;
                }

                if ("Activation".Equals(type))
                {
                    collectElements(reference.references());
                    continue;
                }

                string rID = null;
                // An association link whose association class is found and has a reference on this
                // diagram adds a view for that class. The link itself then gets no view, and its
                // children are not walked.
                if (type.Equals("Association Link"))
                {
                    string valClassAssociated = originalUsed.getPropertyValue("@associationAsClass");

                    if (valClassAssociated != null && valClassAssociated.Length > 0)
                    {
                        Entity associationClass = InterchangeUtils.findElementByFQN(valClassAssociated, originalUsed);

                        if (associationClass != null)
                        {
                            rID = XMI11Export.getElementID(associationClass);
                            Reference reference1 = ((ReferenceCollection)myRwiDiagram).FindReferenceForOrigin(associationClass);
                            if (reference1 != null)
                            {
                                addElementView(associationClass, rID, reference1);
                            }
                        }
                    }

                }

                if (rID != null)
                {
                    continue;
                }

                // The ID is looked up in order: element ID, model ID, then diagram element ID.
                // Nested diagrams (ReferenceCollection) get a view only in TCC-specific export or
                // when they are default diagrams.
                if (XMI11Export.hasElementID(originalUsed))
                {
                    if (originalUsed is ReferenceCollection)
                    {
                        if (XMI11Export.isTCCSpecificExport() || InterchangeUtils.isDefaultDiagram(originalUsed))
                        {
                            rID = checkPackageDiagram(originalUsed);
                            addElementView(originalUsed, rID, reference);
                        }
                    }
                    else
                    {
                        rID = XMI11Export.getElementID(originalUsed);
                        addElementView(originalUsed, rID, reference);
                    }
                }
                else if (XMI11Export.hasModelID(originalUsed))
                {
                    rID = XMI11Export.getModelID(originalUsed);
                    addElementView(originalUsed, rID, reference);
                }
                else if (XMI11Export.hasDiagramElementID(originalUsed))
                {
                    rID = XMI11Export.getDiagramElementID(originalUsed);
                    addElementView(originalUsed, rID, reference);
                }
                else if (XMI11Export.isTCCSpecificExport() || InterchangeUtils.isDefaultDiagram(originalUsed))
                {
                    if (originalUsed is ReferenceCollection)
                    {
                        rID = checkPackageDiagram(originalUsed);
                        addElementView(originalUsed, rID, reference);
                    }
                }

                // Children are walked whether or not a view was added for this reference.
                collectElements(reference.references());
            }
        }

		public static int width()
		{
			return ourW;
		}

		public static int height()
		{
			return ourH;
		}

		/// <summary>
		/// Only in import pass 2 for an Interaction Diagram: only the first child is examined. If
		/// that child is an Interaction Container Link to an Interaction Container, that container
		/// is returned. Otherwise a new container is created under the parent package and linked to
		/// the diagram, and an XMIException is thrown if either step yields null. In all other
		/// cases the result is null.
		/// </summary>
		public static Entity getContainer(Entity diagram)
		{
			if (XMI11Import.getPass() == 2 && diagram.getUniqueName().getMetaclass().Equals("Interaction Diagram"))
			{
				EntityEnumeration eEnum = diagram.childEntities();
				if (eEnum.hasMoreElements())
				{
					Entity element = diagram.childEntities().next();
					if (element.getUniqueName().getMetaclass().Equals("Interaction Container Link"))
					{
						Element destination = element.Destination;
						string type = destination.getUniqueName().getMetaclass();
						if (type.Equals("Interaction Container"))
						{
							return (Entity) destination;
						}
					}
				}
				Entity owner = ModelSearchHelper.FindParentPackage(diagram);
				Entity container = XMIImportUtils.createChildSilent("Interaction Container", null, owner);
				if (container != null)
				{
					Entity template = TemplateHelper.CreateTemplateForLink(diagram, container);
					template =  XMIImportUtils.createChildThrow("Interaction Container Link", template, diagram);
					if (template != null)
					{
						return container;
					}
					throw new XMIException("xmi.import.error.cannot.create", "Interaction Container Link");
				}
				throw new XMIException("xmi.import.error.cannot.create", "Interaction Container", null);
			}
			return null;
		}
	}
}
