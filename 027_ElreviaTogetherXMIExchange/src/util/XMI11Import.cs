/*
 * Imports an XMI file into the current project's model in four batch passes run through the
 * model's transaction helper. Passes 1 and 2 each reopen and parse the whole file with one shared
 * XMLParser and a fresh XMIDocumentHandler bound to the project root. Passes 3 and 4 run without a
 * parser. Import state lives in static fields: pass number, message table, empty-reference maps,
 * created-element list, node depth and counters. doImport resets these at the start and releases
 * them in its finally block, so only one import can be in progress at a time. CreateElements,
 * PostCreateElements and createMessagesEx walk the collected element/parent pairs and messages,
 * using registry creators and updaters chosen by pass and project language.
 */
namespace Elrevia.Together.XMIExchange.util
{
    using XMIMessage = Elrevia.Together.XMIExchange.elements.XMIMessage;
    using XMITransition = Elrevia.Together.XMIExchange.elements.XMITransition;
    using InputSource = org.xml.sax.InputSource;
    using XMIElement = Elrevia.Together.XMIExchange.elements.XMIElement;
    using XMITaggedValue = Elrevia.Together.XMIExchange.elements.XMITaggedValue;
    using XMIDiagramElement = Elrevia.Together.XMIExchange.elements.XMIDiagramElement;
    using XMIPartition = Elrevia.Together.XMIExchange.elements.XMIPartition;
    using IXMIElementCreator = Elrevia.Together.XMIExchange.Registry.IXMIElementCreator;
    using XMIRegistryAccess = Elrevia.Together.XMIExchange.Registry.XMIRegistryAccess;
    using IXMIElementUpdater = Elrevia.Together.XMIExchange.Registry.IXMIElementUpdater;
    using MethodsNamesUpdater = Elrevia.Together.XMIExchange.updaters.MethodsNamesUpdater;
    using AttributeTypeUpdater = Elrevia.Together.XMIExchange.updaters.AttributeTypeUpdater;
    using XMIDocumentHandler = Elrevia.Together.XMIExchange.handlers.XMIDocumentHandler;
    using XMIErrorHandler = Elrevia.Together.XMIExchange.handlers.XMIErrorHandler;
    using XMIHandler = Elrevia.Together.XMIExchange.handlers.XMIHandler;
    using XMLParser = Elrevia.Together.XMIExchange.handlers.XMLParser;
    using EntityEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration;
    using ReferenceCollectionEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.ReferenceCollectionEnumeration;
    using PropertyEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.PropertyEnumeration;
    using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
    using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;
    using Property = Elrevia.Together.OpenAPI3.Model.Elements.Property;
    using ReferenceCollection = Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
    using Container = Elrevia.Together.OpenAPI3.Model.Elements.Container;
    using Element_ = Elrevia.Together.OpenAPI3.Model.Elements.Element;
    using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
    using ModelAccess = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess;
    using VetoException = Elrevia.Together.OpenAPI3.Model.Elements.VetoException;
    using System.Collections;
    using System.IO;
    using Elrevia.Together.HyperLinks;
    using System;
    using System.Text;

    /// <summary>
    /// Every member is static, so the helpers below read and change the state of whichever import
    /// doImport is currently running.
    /// </summary>
    public class XMI11Import
    {
        /// <summary>
        /// doImport sets the pass to 1 and 2 itself. The setter lets other code change the value
        /// that getPass reports to handlers.
        /// </summary>
        public static void setPass(int pass) { ourPass = pass; }
        public static int getPass() { return ourPass; }

        /// <summary>
        /// Runs parse pass 1, parse pass 2, then passes 3 and 4, stopping at the first failure that
        /// catchResult rethrows. The encoding name is resolved by convertEncoding, and
        /// useByteOrderMark is passed to StreamReader as its byte-order-mark detection flag.
        /// </summary>
        public static void doImport(System.IO.FileInfo input, String logFile, String encoding, bool useByteOrderMark)
        {
            // Always 0, so each parse pass reads the file from its first byte.
            int position = 0;

            System.IO.StreamReader fr = null;
            InputSource inSource = null;

            try
            {
                    // The progress indicator is created with four steps, one per pass. Each pass
                    // brackets its work with start and stop.
                    XMIProgressIndicator progress = XMIProgressIndicator.getProgress(4, XMIInterchangeMessages.getString("xmi.import.message.step"), //$NON-NLS-1$
                                                                    XMIInterchangeMessages.getFormattedString("xmi.import.message.open.file", input.Name)); //$NON-NLS-1$
                    // The log must be initialised before any Diagnostic.print call below.
                    Diagnostic.init(logFile);

                    Diagnostic.print("Starting import"); //$NON-NLS-1$
                    Diagnostic.print("Parameters:"); //$NON-NLS-1$
                    Diagnostic.print("  from file: " + input.FullName); //$NON-NLS-1$
                    Diagnostic.print("  logFile: " + logFile); //$NON-NLS-1$
                    Diagnostic.print("  encoding: " + encoding); //$NON-NLS-1$
                    Diagnostic.print("  Batch mode"); //$NON-NLS-1$


                    // The statics survive from the previous import, so they are reset here before
                    // any handler can read them. With ourIdCounter at 1, the first getTemporaryID
                    // call returns "temporaryID2".
                    nestedNodes = 0;
                    ourReferenceTime = 0L;
                    // currentTime is the base for the total duration and lastPassTime the base for
                    // the pass timing. Both are compared later as DateTime.Ticks differences.
                    System.DateTime currentTime = System.DateTime.Now;
                    System.DateTime lastPassTime = currentTime;
                    long diffTime = 0;
                    Diagnostic.printTimeLog("\nStart import at " + currentTime.ToString("r") + "\n"); //$NON-NLS-1$ //$NON-NLS-2$
                    ourCurrentTransition = null;
                    ourExporter = null;
                    ourExporterVersion = null;
                    partitionProcessed = false;
                    ourIdCounter = 1;
                    ourMessages = new Hashtable(); ;
                    ourEmptyReferences = new Hashtable();
                    ourEmptyReferencesReverse = new Hashtable();
                    XMITaggedValue.initTables();
                    // Stays true for the whole import until afterImport clears it.
                    ourReturnTemplate = true;
                    Entity project = InterchangeUtils.getImportData().getProject();
                    lang = InterchangeUtils.getProjectLanguage();
                    // For a Visual Basic project whose root cannot hold packages, both handlers
                    // are bound to the first child package instead of the project.
                    project = replaceRootIfVisualBasic(project);
                    // One parser serves both parse passes, while each pass gets its own handler
                    // instance.
                    ourParser = new XMLParser();
                    XMIHandler handler = new XMIDocumentHandler();
                    ((XMIDocumentHandler)handler).init(project);
                    handler.setErrorHandler(new XMIErrorHandler());
                    ourParser.setErrorHandler(new XMIErrorHandler());
                    try
                    {
                        try
                        {
                            // The reader is rebuilt for each pass with the same encoding and
                            // detection flag, so both passes see identical text.
                            fr = new System.IO.StreamReader(input.FullName, convertEncoding(encoding), useByteOrderMark);
                            fr.BaseStream.Position = position;
                            // Because the position is 0, this logs the whole file length, which
                            // also becomes the progress counter total for pass 1.
                            Diagnostic.print("Bytes left: " + fr.BaseStream.Length); //$NON-NLS-1$
                            progress.setCounterTotal((int)fr.BaseStream.Length);
                            // If the file cannot be opened, the errors are logged and rethrown,
                            // so pass 1 does not run without a source.
                            inSource = new InputSource(fr);
                        }
                        catch (System.Exception e)
                        {
                            // The message is logged and the exception rethrown, so doImport ends
                            // here and its outer finally still clears the statics.
                            Diagnostic.print(e.Message); //$NON-NLS-1$
                            throw;
                        }

                        Diagnostic.print("\n\nStarting parser Pass 1"); //$NON-NLS-1$
                        // Set before the batch process runs so that code called during parsing
                        // sees pass 1 through getPass.
                        ourPass = 1;
                        progress.start();

                        // The batch process returns any failure as an object instead of throwing
                        // it, so catchResult decides whether the import stops.
                        object exc = ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new XMIImportProcessor(1, ourParser, inSource, handler), null);
                        catchResult(exc);
                    }
                    finally
                    {
                        // Detaches the reader from the input source and then closes it. Errors
                        // while closing are swallowed so they cannot replace an exception already
                        // leaving the try block.
                        try { if (inSource != null) { inSource.setStreamReader(null); } if (fr != null) { fr.Close(); } }
                        catch (System.Exception) { }
                        fr = null;
                        inSource = null;
                    }
                    Diagnostic.print("\n\nStarting parser Pass 2"); //$NON-NLS-1$
                    // A new handler starts pass 2 with clean handler state but the same root
                    // entity.
                    handler = new XMIDocumentHandler();
                    ((XMIDocumentHandler)handler).init(project);
                    handler.setErrorHandler(new XMIErrorHandler());
                    // Pass 1's progress is stopped before pass 2 restarts it with twice the
                    // storage element count as its total.
                    progress.stop();
                    ourPass = 2;
                    try
                    {
                        try
                        {
                            // Unlike pass 1, a failure to open the file here is only logged. The
                            // processor is then built with whatever inSource holds, which is null
                            // if the InputSource was never created.
                            fr = new System.IO.StreamReader(input.FullName, convertEncoding(encoding), useByteOrderMark);
                            fr.BaseStream.Position = position;
                            progress.start(2 * XMIImportUtils.getStorageElementsCount());
                            inSource = new InputSource(fr);
                        }
                        catch (System.IO.FileNotFoundException fnfe)
                        {
                            Diagnostic.print(fnfe.Message); //$NON-NLS-1$
                        }
                        catch (System.Exception e)
                        {
                            Diagnostic.print(e.Message); //$NON-NLS-1$
                        }

                        object exc = ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new XMIImportProcessor(2, ourParser, inSource, handler), null);
                        catchResult(exc);
                    }
                    finally
                    {
                        // Only the reader is closed here. The input source reference is simply
                        // dropped.
                        try { if (fr != null) { fr.Close(); } }
                        catch (System.Exception) { }
                        fr = null;
                        inSource = null;
                    }
                    progress.stop();
                    progress.start(2 * XMIImportUtils.getStorageElementsCount());
                    // Passes 3 and 4 get no parser, source or handler, so they work only on what
                    // the parse passes collected.
                    object result = ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new XMIImportProcessor(3, null, null, null), null);
                    catchResult(result);

                    progress.stop();
                    progress.start(2 * XMIImportUtils.getStorageElementsCount());
                    result = ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new XMIImportProcessor(4, null, null, null), null);

                    catchResult(result);
                    progress.stop();
                    System.DateTime timeAfter = System.DateTime.Now;
                    // The difference is taken in DateTime.Ticks and written to the time log
                    // together with ourReferenceTime.
                    diffTime = timeAfter.Ticks - lastPassTime.Ticks;
                    Diagnostic.printTimeLog("2nd pass: " + diffTime + " ms(create references: " + ourReferenceTime + " ms)"); //$NON-NLS-1$ //$NON-NLS-2$ //$NON-NLS-3$ //$NON-NLS-4$ //$NON-NLS-5$ //$NON-NLS-6$

                    lastPassTime = System.DateTime.Now;

                    // Measured from currentTime, so this covers all four passes.
                    diffTime = (System.DateTime.Now.Ticks - currentTime.Ticks);
                    Diagnostic.printTimeLog("Total: " + diffTime + " ms"); //$NON-NLS-1$ //$NON-NLS-2$
                    lastPassTime = System.DateTime.Now;
            }
            finally
            {
                // Runs even when a pass throws, so the next import does not start with the
                // previous import's messages, references, parser, created-element list or
                // language.
                XMIImportUtils.clear();
                hyperlinkManager = null;
                ourParser = null;
                ourMovedElements = null;
                ourMessages = null;
                ourCurrentTransition = null;
                ourEmptyReferences = null;
                ourEmptyReferencesReverse = null;

                ourCreatedElements = null;
                lang = null;
                sorted_messages = null;
                Renamer.releaseRenames();
            }
        }

        /**
         * Catch result of ModelProcess run
         */
        private static void catchResult(object exc)
        {
            // A null result means the pass succeeded. ThreadInterruptedException and XMIException
            // are rethrown and end doImport. Any other object is only logged, and the import goes
            // on to the next pass.
            if (exc != null)
            {
                if (exc is System.Threading.ThreadInterruptedException)
                    throw (System.Threading.ThreadInterruptedException)exc;
                else if (exc is XMIException)
                    throw (XMIException)exc;
                else Diagnostic.print("Unknown result of batch process"); //$NON-NLS-1$
            }
        }

        //replace root project to default package if visual basic if project root cannot have children packages
        //because all packages in a visual basic project file are actually contained in a default package
        private static Entity replaceRootIfVisualBasic(Entity root)
        {
            // Returns the input unchanged when it is null, is not a "vbnet" project, or can
            // already create a child Package.
            Entity result = root;
            if (root != null)
            {
                // The language is read as a property of the root entity, and the metaclass of its
                // unique name must be exactly "Project".
                string language = root.getPropertyValue(XMIPropertySet.LANGUAGE);
                if ("vbnet".Equals(language) && "Project".Equals(root.getUniqueName().getMetaclass()) && //$NON-NLS-1$ //$NON-NLS-2$
                            !XMIImportUtils.canCreateChildEntity("Package", null, root)) //$NON-NLS-1$
                    result = findDefaultPackageIfVisualBasic(root);
            }
            return result;
        }

        //find the first child package of visual basic project as root entity
        private static Entity findDefaultPackageIfVisualBasic(Entity root)
        {
            // Scans the direct children in enumeration order and returns the first whose metaclass
            // is "Package". If there is none, the project root itself is returned.
            EntityEnumeration projectChildren = root.childEntities();
            while (projectChildren.hasMoreElements())
            {
                Entity child = projectChildren.next();
                if ("Package".Equals(child.getUniqueName().getMetaclass())) //$NON-NLS-1$
                    return child;
            }
            return root;
        }

        /// <summary>
        /// createMessagesEx releases the empty-reference maps, so calling this a second time in the
        /// same import only logs that the map is empty. ourReturnTemplate stays false until the
        /// next doImport.
        /// </summary>
        public static void afterImport()
        {
            createMessagesEx();
            ourReturnTemplate = false;
        }

        public static void afterImport2()
        {
        }

        /// <summary>
        /// Applies each Property from the enumerator to element, but only when canSetPropertyValue
        /// accepts that name and value pair. Rejected properties are skipped, and the loop goes on.
        /// Callers can pass the GetEnumerator of a list built by storeProperties to copy properties
        /// back.
        /// </summary>
        public static void updateProperties(Entity element, IEnumerator oldProperties, Boolean debugPrint)
        {
            while (oldProperties.MoveNext())
            {
                Property myProperty = (Property)oldProperties.Current;
                String name = myProperty.getName();
                String value = myProperty.getValue();
                if (debugPrint) Diagnostic.print(">>> NAME " + name); //$NON-NLS-1$
                if (debugPrint) Diagnostic.print(">>> NOT FOUND"); //$NON-NLS-1$
                if (element.canSetPropertyValue(name, value))
                {
                    if (debugPrint) Diagnostic.print(">>> TRY TO SET " + name + " to " + value); //$NON-NLS-1$ //$NON-NLS-2$ //$NON-NLS-3$
                    element.setPropertyValue(name, value);
                    if (debugPrint) Diagnostic.print(">>> SET " + name + " to " + value); //$NON-NLS-1$ //$NON-NLS-2$ //$NON-NLS-3$
                }
                else
                {
                    if (debugPrint) Diagnostic.print(">>> CAN'T SET"); //$NON-NLS-1$
                }
            }
        }

        /// <summary>
        /// Copies the entity's current Property objects into a new list. The capacity of 10 is only
        /// an initial size, and the list grows as needed.
        /// </summary>
        public static ArrayList storeProperties(Entity element)
        {
            ArrayList properties = new ArrayList(10);

            PropertyEnumeration prop_enum = element.properties();
            while (prop_enum.hasMoreElements())
            {
                Property prop = prop_enum.next();
                properties.Add(prop);
            }
            return properties;
        }

        /// <summary>
        /// Returns the text before the first colon: "UML:Class" gives "UML", and "a:b:c" gives "a".
        /// A null name or one without a colon gives "".
        /// </summary>
        public static String getNamespace(String qName)
        {
            if (qName == null) return ""; //$NON-NLS-1$
            int delim = qName.IndexOf(":"); //$NON-NLS-1$
            if (delim == -1) return ""; //$NON-NLS-1$
            return qName.Substring(0, delim - (0));
        }

        /// <summary>
        /// Returns the text after the first colon: "UML:Class" gives "Class", and "a:b:c" gives
        /// "b:c". A name without a colon gives "", not the name itself.
        /// </summary>
        public static String getLocalName(String qName)
        {
            if (qName == null) return ""; //$NON-NLS-1$
            int delim = qName.IndexOf(":"); //$NON-NLS-1$
            if (delim == -1) return ""; //$NON-NLS-1$
            return qName.Substring(delim + 1);
        }


        public static String getUMLNamespace()
        { return "UML"; } //$NON-NLS-1$

        /// <summary>
        /// The counter is incremented before use, so ids are unique within one import. doImport
        /// restarts the sequence at "temporaryID2".
        /// </summary>
        public static String getTemporaryID()
        {
            ourIdCounter++;
            return "temporaryID" + ourIdCounter; //$NON-NLS-1$
        }

        /// <summary>
        /// Only tests membership and never adds. If the list does not exist yet, the first call
        /// creates it and returns false without searching. A null element is always reported as not
        /// created.
        /// </summary>
        public static bool isElementAlreadyCreated(Entity element)
        {
            bool result = false;
            if (element != null)
            {
                if (ourCreatedElements == null)
                    ourCreatedElements = new ArrayList();
                else result = ourCreatedElements.Contains(element);
            }
            return result;
        }

        /// <summary>
        /// Creates the list on first use and skips elements already present. Each Contains check is
        /// a linear search.
        /// </summary>
        public static void addCreatedElementReference(Entity element)
        {
            if (ourCreatedElements == null)
                ourCreatedElements = new ArrayList();
            if (!ourCreatedElements.Contains(element))
                ourCreatedElements.Add(element);
        }

        /// <summary>
        /// Messages are keyed by XMI id, and a later message with the same id replaces the earlier
        /// one. createMessagesEx reads this table.
        /// </summary>
        public static void addMessage(String id, XMIMessage xmiMessage) { ourMessages[id] = xmiMessage; }

        /// <summary>
        /// The id is not stored. Only the most recently added transition is kept, for
        /// getCurrentTransition.
        /// </summary>
        public static void addTransition(String id, XMITransition xmiTransition) { ourCurrentTransition = xmiTransition; }
        public static XMITransition getCurrentTransition() { return ourCurrentTransition; }

        /// <summary>
        /// Returns null outside an import, when the table has been released, or when idref is null,
        /// and also when no message has that id.
        /// </summary>
        public static XMIMessage getMessage(String idref)
        {
            if (ourMessages == null || idref == null)
                return null;
            return (XMIMessage)ourMessages[idref];
        }

        /// <summary>
        /// Returns the first child reference collection that InterchangeUtils.isDefaultDiagram
        /// accepts, or null if none qualifies.
        /// </summary>
        public static Entity getDefaultReferenceCollection(Entity element)
        {
            ReferenceCollectionEnumeration enum1 = element.childReferenceCollections();
            while (enum1.hasMoreElements())
            {
                ReferenceCollection ref1 = enum1.next();
                if (InterchangeUtils.isDefaultDiagram(ref1))
                    return ref1;
            }
            return null;
        }

        /// <summary>
        /// Returns null when the owner does not allow this reference collection type or vetoes the
        /// creation. A veto is logged rather than thrown.
        /// </summary>
        public static Entity createRwiDiagram(Entity rwiOwner, String shapeType)
        {
            Diagnostic.print("New XMI11import.createRwiDiagram() " + shapeType); //$NON-NLS-1$
            Entity result = null;
            try
            { if (rwiOwner.canCreateChildReferenceCollection(shapeType, null))
                    result = rwiOwner.createChildReferenceCollection(shapeType, null); }
            catch (VetoException e)
            { Diagnostic.printMessage("xmi.import.error.cannot.create.element.veto", e.Message); } //$NON-NLS-1$
            return result;
        }

        /// <summary>
        /// With a name, an entity template carrying an "ElementProperties" table of NAME to tryName
        /// is offered to the owner. If the owner refuses the template, this falls back to the
        /// two-argument overload, which creates an unnamed collection. A null tryName means a null
        /// template.
        /// </summary>
        public static Entity createRwiDiagram(Entity rwiOwner, String shapeType, String tryName)
        {
            Diagnostic.print("New XMI11import.createRwiDiagram() " + shapeType + " " + tryName); //$NON-NLS-1$ //$NON-NLS-2$ //$NON-NLS-3$
            Entity result = null;
            Entity template = null;
            if (tryName != null)
            {
                template = rwiOwner.getModel().createEntityTemplate();
                Hashtable properties = new Hashtable();
                properties.Add(XMIPropertySet.NAME, tryName);
                template.setObjectPropertyValue("ElementProperties", properties); //$NON-NLS-1$
            }
            try
            {
                if (rwiOwner.canCreateChildReferenceCollection(shapeType, template))
                    result = rwiOwner.createChildReferenceCollection(shapeType, template);
                else
                    return createRwiDiagram(rwiOwner, shapeType);

            }
            catch (VetoException e)
            { Diagnostic.printMessage("xmi.import.error.cannot.create.element.veto", e.Message); } //$NON-NLS-1$
            return result;
        }


        /// <summary>
        /// Creates every stored message in the table's enumeration order. An XMIException for one
        /// message is reported and logged, and the loop goes on with the next message.
        /// </summary>
        private static void createMessages()
        {
            Diagnostic.print("Creating messages"); //$NON-NLS-1$
            IEnumerator enum1 = ourMessages.Values.GetEnumerator();
            while (enum1.MoveNext())
            {
                try
                {
                    XMIMessage mssg = (XMIMessage)enum1.Current;
                    Diagnostic.print("Creating message "); //$NON-NLS-1$
                    mssg.createRwiElement();
                }
                catch (XMIException e)
                {
                    (new XMIErrorHandler()).error(e);
                    Diagnostic.printError(e);
                }
            }
        }

        /// <summary>
        /// Creates only messages whose id was registered through addEmptyReference. Each is grouped
        /// by the sequence number found in its diagram element's style, and every group member gets
        /// that sequence before its element is created. sorted_messages is kept afterwards so
        /// getParentActivation can look up parent sequences.
        /// </summary>
        public static void createMessagesEx()
        {
            if (ourEmptyReferencesReverse != null)
            {
                if (ourMessages != null)
                {
                    IEnumerator enum1 = ourMessages.Values.GetEnumerator();
                    if (enum1 != null)
                    {
                        // Messages with equal sequence strings share one list under that key,
                        // ordered by the ComparatorSeq instance.
                        sorted_messages = new SortedList(new ComparatorSeq());
                        while (enum1.MoveNext())
                        {
                            XMIMessage mssg = (XMIMessage)enum1.Current;
                            String mssgId = mssg.getId();
                            if (ourEmptyReferencesReverse.ContainsKey(mssgId))
                            {
                                XMIDiagramElement cnn = (XMIDiagramElement)ourEmptyReferencesReverse[mssgId];
                                if (cnn != null)
                                {
                                    String style = cnn.getStyle();
                                    // Example: a style of "x;SQN=1.2,y" gives "1.2,y" after
                                    // "SQN=". The last comma is at index 3, so the sequence
                                    // becomes "1.2". If the comma is missing, or the text starts
                                    // with it, the remainder is kept as is.
                                    int x = style.LastIndexOf("SQN="); //$NON-NLS-1$
                                    if (x > -1)
                                    {
                                        String Seq = style.Substring(x + 4);
                                        x = Seq.LastIndexOf(","); //$NON-NLS-1$
                                        if (x > 0) Seq = Seq.Substring(0, x).Trim();
                                        IList tmp_list = sorted_messages.ContainsKey(Seq) ? (ArrayList)sorted_messages[Seq] : new ArrayList();
                                        tmp_list.Add(mssg);
                                        sorted_messages[Seq] = tmp_list;
                                    }
                                }
                            }
                        }
                        // Keys are copied into a set before being walked. Each key's messages are
                        // then numbered and created in list order.
                        SupportClass.SetSupport colKeys = new SupportClass.HashSetSupport(sorted_messages.Keys);
                        IEnumerator enumKeys = colKeys.GetEnumerator();
                        while (enumKeys.MoveNext())
                        {
                            // An XMIException is reported and logged, and the rest of that key's
                            // messages are skipped. Processing then moves on to the next key.
                            try
                            {
                                String Seq = (String)enumKeys.Current;
                                IEnumerator enumMsg = ((ArrayList)sorted_messages[Seq]).GetEnumerator();
                                while (enumMsg.MoveNext())
                                {
                                    XMIMessage msg = (XMIMessage)enumMsg.Current;
                                    msg.setSequenceNumberEx(Seq);
                                    msg.createRwiElement();
                                }
                            }
                            catch (XMIException e)
                            {
                                (new XMIErrorHandler()).error(e);
                                Diagnostic.printError(e);
                            }
                            catch (Exception e)
                            {
                                // Other failures are reported, and this key's remaining messages
                                // are skipped.
                                Diagnostic.printError(e);
                                (new XMIErrorHandler()).error(new XMIException("xmi.import.error.unknown1", e.Message));
                            }
                        }
                    }
                }
            }
            else
            {
                Diagnostic.print("MESSAGE REFERENCES MAP IS EMPTY"); //$NON-NLS-1$
            }
            // Both maps are dropped after use, so addEmptyReference cannot add to them for the
            // rest of this import.
            ourEmptyReferences = null;
            ourEmptyReferencesReverse = null;
        }

        /// <summary>
        /// Finds the activation of the enclosing call. For "1.2.3" the parent sequence is "1.2".
        /// Among the messages stored under "1.2", it picks the one whose destination is the same
        /// object as obj and returns the destination of that message's created element. A sequence
        /// without a dot, or with a dot only at index 0, gives null.
        /// </summary>
        public static Entity getParentActivation(String mySeq, Entity obj)
        {
            try
            {
                if (mySeq.LastIndexOf(".") <= 0) return null; //$NON-NLS-1$
                String parSeq = mySeq.Substring(0, mySeq.LastIndexOf("."));  //$NON-NLS-1$
                // If createMessagesEx has not run in this import, sorted_messages is null. The
                // exception that results is caught below, and null is returned.
                ArrayList a_msg = (ArrayList)sorted_messages[parSeq];
                if (a_msg == null)
                {
                    return null;
                }
                IEnumerator enumMsg = a_msg.GetEnumerator();
                while (enumMsg.MoveNext())
                {
                    XMIMessage msg = (XMIMessage)enumMsg.Current;
                    Entity dst = msg.getDestination();
                    // Casting to object forces a reference comparison, so only the very same
                    // entity instance matches.
                    if ((object)dst == (object)obj)
                    {
                        return (Entity)(msg.getRwiElement()).Destination;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a null mySeq, is logged and ends in a null result.
                Diagnostic.print("Unable to resolve parent : " + e.Message); //$NON-NLS-1$
            }
            return null;
        }

        /// <summary>
        /// The flag makes partitions be assigned at most once per import, since doImport clears it.
        /// Each partition's failure is reported and logged, and the loop goes on.
        /// </summary>
        public static void processPartitions()
        {
            if (partitionProcessed) return;
            partitionProcessed = true;
            Diagnostic.print("Setting Partitions"); //$NON-NLS-1$
            IEnumerator enum1 = ourPartitions.Values.GetEnumerator();
            while (enum1.MoveNext())
            {
                try
                {
                    XMIPartition part = (XMIPartition)enum1.Current;
                    part.assignChildren();
                }
                catch (XMIException e)
                {
                    (new XMIErrorHandler()).error(e);
                    Diagnostic.printError(e);
                }
                catch (Exception ee)
                {
                    Diagnostic.printError(ee);
                    (new XMIErrorHandler()).error(new XMIException("xmi.import.error.unknown1", ee.Message));
                }
            }
        }


        /// <summary>
        /// Returns false when the element is null or no moved-element list exists. Otherwise it
        /// reports whether the element is in that list.
        /// </summary>
        public static bool isDiagramSet(Entity element)
        {
            if (ourMovedElements == null || element == null)
                return false;
            if (ourMovedElements.Contains(element))
                return true;
            return false;
        }

        /// <summary>
        /// Only REPLACE and RENAME are stored. Any other value, ADD_CONTENT and CANCEL_IMPORT
        /// included, becomes NONE, so setReplacementType(3) leaves NONE.
        /// </summary>
        public static void setReplacementType(int type)
        {
            if (REPLACE == type || RENAME == type) ourReplacementType = type;
            else ourReplacementType = NONE;
        }

        public static int getReplacementType()
        {
            return ourReplacementType;
        }

        /// <summary>
        /// The name is stored before the check, so getExporterName still returns it after a
        /// rejection. A name matching TRINITY_NETBEANS_EXPORTER, ignoring surrounding spaces and
        /// case, is logged as unsupported and throws CancelException. The name must not be null,
        /// because Trim is called on it.
        /// </summary>
        public static void setExporterName(String name)
        {
            ourExporter = name;
            if (TRINITY_NETBEANS_EXPORTER.Equals(ourExporter.Trim(), System.StringComparison.InvariantCultureIgnoreCase))
            {
                Diagnostic.printError(XMIInterchangeMessages.getFormattedString("xmi.import.error.unsupported.exporter", ourExporter), null, null); //$NON-NLS-1$
                throw new CancelException("canceled");
            }
        }

        public static void setExporterVersion(String version)
        {
            ourExporterVersion = version;
        }

        public static String getExporterVersion()
        { return ourExporterVersion; }

        public static String getExporterName()
        { return ourExporter; }

        /// <summary>
        /// True only when the exporter name equals one of the three listed names and the version
        /// equals "1.0.01" or "6.1.01". Both comparisons are exact and case-sensitive, and any name
        /// may pair with either version.
        /// </summary>
        public static bool isRoseCompatible()
        {
            bool result = false;
            if ("ZalveTor RAD Studio Edition".Equals(getExporterName()) || //$NON-NLS-1$
                "Together Edition for Visual Studio .NET".Equals(getExporterName()) || //$NON-NLS-1$
                "Together".Equals(getExporterName())) //$NON-NLS-1$
            {
                if ("1.0.01".Equals(getExporterVersion()) || //$NON-NLS-1$
                    "6.1.01".Equals(getExporterVersion())) //$NON-NLS-1$
                {
                    result = true;
                }
            }
            return result;

        }

        /// <summary>
        /// Null or empty arguments are ignored. Both directions are recorded, so a repeated idref
        /// keeps only the last diagram element, and that is the one createMessagesEx reads. The
        /// maps exist only during an import, before createMessagesEx releases them.
        /// </summary>
        public static void addEmptyReference(XMIDiagramElement ref1, String idref)
        {
            if (ref1 == null || idref == null || idref.Length == 0) return;
            Diagnostic.print(" --- addEmptyReference " + idref); //$NON-NLS-1$
            ourEmptyReferences[ref1] = idref;
            ourEmptyReferencesReverse[idref] = ref1;
        }

        /// <summary>
        /// Nesting depth counter used with leaveNode. doImport resets it to 0, and isInsideNode is
        /// true while at least one enterNode is still open.
        /// </summary>
        public static void enterNode()
        { nestedNodes++; }

        public static void leaveNode()
        { nestedNodes--; }

        public static bool isInsideNode()
        {
            return (nestedNodes > 0);
        }

        /// <summary>
        /// Looks up the hyperlink manager once and caches it. doImport clears the cache in its
        /// finally block, so each import looks it up again.
        /// </summary>
        public static IHyperlinkManager getHyperlinkManager()
        {
            if (hyperlinkManager == null)
                hyperlinkManager = HyperlinkManagerAccess.HyperlinkManager;
            return hyperlinkManager;
        }

        /// <summary>
        /// Plain prefix test: "1.4" is rejected, while "2.1.1" and even "1.10" are accepted,
        /// because "1.10" starts with "1.1". A null version is rejected.
        /// </summary>
        public static bool isSupportedVersion(String version)
        {
            return version != null && (version.StartsWith("1.0") || //$NON-NLS-1$
                                    version.StartsWith("1.1") || //$NON-NLS-1$
                                    version.StartsWith("1.2") || //$NON-NLS-1$
                                    version.StartsWith("1.3") || //$NON-NLS-1$
                                    version.StartsWith("2.0") || //$NON-NLS-1$
                                    version.StartsWith("2.1")); //$NON-NLS-1$
        }

        /// <summary>
        /// For each element/parent pair, advances progress by one and runs the updaters registered
        /// for this pass and the project language. When there are several, they are keyed by
        /// priority, so two updaters with the same priority leave only the later one to run.
        /// </summary>
        public static void PostCreateElements(String pass)
        {
            IEnumerator it = XMIImportUtils.getEnumerator();
            while (it.MoveNext())
            {
                Object updatePair = it.Current;
                XMIProgressIndicator.getProgress().setProgress(null, XMIProgressIndicator.getProgress().getCurStepCount() + 1);
                XMIElement elem = null;
                XMIElement parentElement = null;

                try
                {
                    IXMIElementUpdater[] allUpdaters = null;
                    object[] updatePairs = (object[])updatePair;
                    elem = (XMIElement)updatePairs[0];
                    parentElement = (XMIElement)updatePairs[1];

                    allUpdaters = XMIRegistryAccess.get_Instance().getUpdaters(pass, elem, parentElement, lang);

                    if (allUpdaters != null && allUpdaters.Length > 0)
                    {
                        if (((Array)allUpdaters).Length > 1)
                        {
                            SortedList sorted = new SortedList(new ComparatorSeq());
                            int i;
                            IXMIElementUpdater updater;
                            for (i = 0; i < ((Array)allUpdaters).Length; i++)
                            {
                                updater = allUpdaters[i];
                                if (updater != null)
                                {
                                    // A duplicate priority overwrites the earlier updater in the
                                    // sorted list.
                                    sorted[updater.getPriority()] = updater;
                                }
                            }

                            SupportClass.SetSupport trav = new SupportClass.HashSetSupport(sorted.Keys);
                            System.Collections.IEnumerator iter = trav.GetEnumerator();
                            while (iter.MoveNext())
                            {
                                IXMIElementUpdater upd = (IXMIElementUpdater)sorted[iter.Current];
                                try
                                {
                                    upd.update(elem, parentElement);
                                }
                                catch (XMIException xe)
                                {
                                    // In pass "3", a MethodsNamesUpdater failure deletes the
                                    // element if deletion is allowed. In pass "2", an
                                    // AttributeTypeUpdater failure on an "rc:EnumValue" element is
                                    // ignored. In both cases continue moves on to the next updater
                                    // of the same element. Any other failure is rethrown and skips
                                    // the element's remaining updaters.
                                    Entity rwi_elem = elem.getRwiElement();
                                    if (rwi_elem != null)
                                    {
                                        if ("3".Equals(pass) && upd is MethodsNamesUpdater && rwi_elem.canDelete())
                                        {
                                            rwi_elem.delete();
                                            Diagnostic.print(String.Format("Element {0} deleted", elem.ToString()));
                                            if (!rwi_elem.isDeleted())
                                            {
                                                Diagnostic.print(String.Format("!!!!!! element {0} is not deleted", elem.ToString()));
                                            }
                                            continue;
                                        }
                                        else if ("2".Equals(pass) && upd is AttributeTypeUpdater
                                            && rwi_elem.getMetaInfo().TheRegistrationClass == "rc:EnumValue")
                                        {
                                            Diagnostic.print(String.Format("Ignore type of EnumValue {0}", elem.ToString()));
                                            continue;
                                        }
                                    }
                                    // The outer catch below logs this, and the loop moves on to
                                    // the next pair.
                                    throw xe;
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                // Same special cases as above. Here continue moves straight on to
                                // the next element/parent pair.
                                allUpdaters[0].update(elem, parentElement);
                            }
                            catch (XMIException xe)
                            {
                                Entity rwi_elem = elem.getRwiElement();
                                if (rwi_elem != null)
                                {
                                    if ("3".Equals(pass) && allUpdaters[0] is MethodsNamesUpdater && rwi_elem.canDelete())
                                    {
                                        rwi_elem.delete();
                                        Diagnostic.print(String.Format("Element {0} deleted", elem.ToString()));
                                        if (!rwi_elem.isDeleted())
                                        {
                                            Diagnostic.print(String.Format("!!!!!! element {0} is not deleted", elem.ToString()));
                                        }
                                        continue;
                                    }
                                    else if ("2".Equals(pass) && allUpdaters[0] is AttributeTypeUpdater
                                        && rwi_elem.getMetaInfo().TheRegistrationClass == "rc:EnumValue")
                                    {
                                        Diagnostic.print(String.Format("Ignore type of EnumValue {0}", elem.ToString()));
                                        continue;
                                    }
                                }
                                throw xe;
                            }
                        }
                    }
                }
                catch (XMIException xe)
                {
                    // Update failures are logged per element, so one bad element does not stop the
                    // pass. CancelException is passed on, which ends the pass.
                    Diagnostic.printError(xe);
                }
                catch (CancelException e)
                {
                    throw e;
                }
                catch (System.Exception e)
                {
                    if (e is CancelException) { XMIProgressIndicator.getProgress().stop(); throw (CancelException)e; }
                    Diagnostic.printError(new XMIException("xmi.import.error.unknown1", e.Message));
                }
            }
        }

        /// <summary>
        /// Runs the pass "1" updaters for every pair in the same priority order. It does not
        /// advance progress per pair and has no special cases for update failures. A
        /// CancelException stops the progress indicator before being rethrown.
        /// </summary>
        public static void PostCreateElements()
        {
            IEnumerator it = XMIImportUtils.getEnumerator();
            while (it.MoveNext())
            {
                Object updatePair = it.Current;
                try
                {
                    object[] updatePairs = (object[])updatePair;
                    XMIElement elem = (XMIElement)updatePairs[0];
                    XMIElement parentElement = (XMIElement)updatePairs[1];

                    IXMIElementUpdater[] allUpdaters = XMIRegistryAccess.get_Instance().getUpdaters("1", elem, parentElement, lang);

                    if (allUpdaters != null && allUpdaters.Length > 0)
                    {
                        if (allUpdaters.Length > 1)
                        {
                            SortedList sorted = new SortedList(new ComparatorSeq());
                            int i;
                            IXMIElementUpdater updater;
                            for (i = 0; i < allUpdaters.Length; i++)
                            {
                                updater = allUpdaters[i];
                                if (updater != null)
                                {
                                    sorted[updater.getPriority()] = updater;
                                }
                            }

                            SupportClass.SetSupport trav = new SupportClass.HashSetSupport(sorted.Keys);
                            System.Collections.IEnumerator iter = trav.GetEnumerator();
                            while (iter.MoveNext())
                            {
                                IXMIElementUpdater upd = (IXMIElementUpdater)sorted[iter.Current];
                                upd.update(elem, parentElement);
                            }
                        }
                        else
                        {
                            allUpdaters[0].update(elem, parentElement);
                        }
                    }
                }
                catch (XMIException xe)
                {
                    Diagnostic.printError(xe);
                }
                catch (CancelException e)
                {
                    XMIProgressIndicator.getProgress().stop();
                    throw e;
                }
                catch (System.Exception e)
                {
                    Diagnostic.printError(new XMIException("xmi.import.error.unknown1", e.Message));
                }
            }
        }


        /// <summary>
        /// For each pair not excluded from creation, asks the registry for a creator for this pass
        /// and language. The creator is called with the parent first, and the new element is then
        /// recorded with XMIImportUtils.addRwiElement. Pairs without a creator are skipped, and
        /// progress still advances by one.
        /// </summary>
        public static void CreateElements(String pass)
        {
            IEnumerator it = XMIImportUtils.getEnumerator();
            while (it.MoveNext())
            {
                Object updatePair = it.Current;
                XMIProgressIndicator.getProgress().setProgress(null, XMIProgressIndicator.getProgress().getCurStepCount() + 1);
                try
                {
                    object[] updatePairs = (object[])updatePair;
                    XMIElement elem = (XMIElement)updatePairs[0];

                    if (!XMIImportUtils.isExcludedFromCreation(elem))
                    {
                        XMIElement parentElement = (XMIElement)updatePairs[1];
                        IXMIElementCreator creator = XMIRegistryAccess.get_Instance().getCreator(pass, elem, parentElement, lang);

                        if (creator != null)
                        {
                            creator.createElement(parentElement, elem);
                            XMIImportUtils.addRwiElement(elem);
                        }
                    }
                }
                catch (XMIException xe)
                {
                    // A creation failure is logged, and the next pair is processed. Only
                    // CancelException stops the loop, after the progress indicator is stopped.
                    Diagnostic.printError(xe);
                }
                catch (CancelException e)
                {
                    XMIProgressIndicator.getProgress().stop();
                    throw e;
                }
                catch (System.Exception e)
                {
                    if (e is CancelException) { XMIProgressIndicator.getProgress().stop(); throw (CancelException)e; }
                    Diagnostic.printError(new XMIException("xmi.import.error.unknown1", e.Message));
                }
            }
        }

        /// <summary>
        /// A null name gives UTF-8. Otherwise underscores, hyphens and spaces are removed, and the
        /// result is compared, ignoring case, with the same reduction of each installed encoding's
        /// EncodingName and WebName. For example, "UTF_8" becomes "UTF8" and matches WebName
        /// "utf-8". The first match wins, and a name with no match also gives UTF-8.
        /// </summary>
        public static Encoding convertEncoding(String encoding)
        {
            Encoding result = defaultEncoding;
            if (encoding == null)
            {
                return result;
            }
            EncodingInfo[] supportedEncodings = getSupportedEncodings();
            String encodingNoUnderline = encoding.Replace("_", "").Replace("-", "").Replace(" ", "");

            for (int i = 0; i < supportedEncodings.Length; i++)
            {
                Encoding enc = supportedEncodings[i].GetEncoding();
                String possEncNoUnderline = enc.EncodingName.Replace("_", "").Replace("-", "").Replace(" ", "");
                String webEncNoUnderline = enc.WebName.Replace("_", "").Replace("-", "").Replace(" ", "");
                if (possEncNoUnderline.Equals(encodingNoUnderline, IGNORE_CASE) ||
                    webEncNoUnderline.Equals(encodingNoUnderline, IGNORE_CASE))
                {
                    result = enc;
                    break;
                }
            }
            return result;
        }

        private static EncodingInfo[] getSupportedEncodings()
        {
            return Encoding.GetEncodings();
        }

        /// <summary>
        /// Current pass number. doImport sets it to 0 before pass 1, then 1 and 2, and getPass
        /// reports it.
        /// </summary>
        private static int ourPass = 0;

        private static long ourReferenceTime = 0;
        /// <summary>
        /// Sequence string to list of messages. createMessagesEx fills it, getParentActivation
        /// reads it, and doImport clears it.
        /// </summary>
        private static SortedList sorted_messages = null;

        private static StringComparison IGNORE_CASE = StringComparison.InvariantCultureIgnoreCase;
        /// <summary>
        /// Used when no encoding name is given or the name matches no installed encoding.
        /// </summary>
        private static Encoding defaultEncoding = Encoding.UTF8;

        /// <summary>
        /// Replacement modes. setReplacementType keeps only REPLACE and RENAME, and otherwise
        /// stores NONE.
        /// </summary>
        public const int REPLACE = 1;
        public const int RENAME = 2;
        public const int NONE = 0;
        public const int ADD_CONTENT = 3;
        public const int CANCEL_IMPORT = 4;

        private static int ourReplacementType = NONE;
        private const String REAL_UIN = "RealUIN"; //$NON-NLS-1$
        public const String TRINITY_NETBEANS_EXPORTER = "Netbeans XMI Writer"; //$NON-NLS-1$
        /// <summary>
        /// Guards processPartitions so partitions are assigned only once per import.
        /// </summary>
        private static bool partitionProcessed = false;
        /// <summary>
        /// Project language from InterchangeUtils. It selects the registry creators and updaters
        /// for each pass.
        /// </summary>
        private static string lang = null;

        private static bool ourReturnTemplate;
        private static IHyperlinkManager hyperlinkManager;
        /// <summary>
        /// Diagram element to message idref, filled by addEmptyReference and released by
        /// createMessagesEx.
        /// </summary>
        private static Hashtable ourEmptyReferences;
        /// <summary>
        /// Message idref to diagram element. createMessagesEx reads the element's style from it to
        /// find sequence numbers.
        /// </summary>
        private static Hashtable ourEmptyReferencesReverse;
        private static XMLParser ourParser;
        private static Hashtable ourPartitions;
        private static ArrayList ourMovedElements;
        /// <summary>
        /// XMI id to XMIMessage, filled by addMessage during parsing and consumed by
        /// createMessagesEx.
        /// </summary>
        private static Hashtable ourMessages;
        private static int ourIdCounter;
        private static XMITransition ourCurrentTransition;
        private static String ourExporter;
        private static String ourExporterVersion;
        /// <summary>
        /// Entities already created in this import, created lazily and cleared at the end of
        /// doImport.
        /// </summary>
        private static ArrayList ourCreatedElements;
        /// <summary>
        /// Current nesting depth kept by enterNode and leaveNode.
        /// </summary>
        private static int nestedNodes;

    }
}
