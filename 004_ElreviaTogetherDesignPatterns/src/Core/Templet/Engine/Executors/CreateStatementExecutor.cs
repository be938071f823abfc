/*
 * Runs one templet "create" statement against the model. It resolves the parent entity and
 * metaclass from the statement, then collects the remaining statement properties into three
 * templates: element, reference and link. It then either reuses a matching node or link, when the
 * statement allows it, or creates a new one through the model API. After that it writes element
 * properties and SCI link doc-comment properties, publishes the result into the shared statement
 * context, and finds or adds a diagram reference whose colors and bounds it sets. Hyper link
 * statements stop early by attaching a hyperlink to the parent. A static table of renamed children
 * per parent name, replaced by reset, lets later Delphi property statements point getters and
 * setters at the names the model actually assigned.
 */
using System;
using System.IO;
using System.Collections;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine.Executors {
  /// <summary>
  /// Holds per-execution state in instance fields. DoExecute fills them in a fixed order:
  /// setupContainer sets parent and metaclass, FillTemplate builds the templates, creation or
  /// lookup sets the element, and getElementReference sets the reference. Helpers called out of
  /// that order see whatever the previous step left.
  /// </summary>
  internal class CreateStatementExecutor : AbstractStatementExecutor {

    /// <summary>
    /// Starts a fresh renamed-names table. The static field begins as null, so this must run before
    /// any statement that records or reads a rename in createNode or createDelphiProperty;
    /// otherwise indexing the table throws.
    /// </summary>
    public static void reset() {
      m_htChangedNamesInParents = new Hashtable();
    }

    public CreateStatementExecutor(TempletStatement objStatement)
      : base(objStatement) {
    }

    /// <summary>
    /// Resolves the container and the final metaclass. Each missing or mistyped required property
    /// adds an executor error naming that property and returns false, which makes DoExecute return
    /// false before any model change. The metaclass is first mapped by CompilerTables, then
    /// specialised for constructors and destructors, then adapted to the parent's effective
    /// metaclass.
    /// </summary>
    private bool setupContainer() {
      ITempletStatementProperty propParent = Statement.getInProperty("parent");
      if (propParent == null) {
        Statement.Context.AddError(TempletErrorType.Executor, DPResources.GetString("$error_bad_value"), "parent", Statement.Number);
        return false;
      }

      // The parent value must be a model Entity; any other object, including a string name, fails
      // the cast and is reported as a bad "parent" value.
      m_objParent = propParent.Operation.Value.Value as OpenAPI3.Model.Elements.Entity;
      if (m_objParent == null) {
        Statement.Context.AddError(TempletErrorType.Executor, DPResources.GetString("$error_bad_value"), "parent", Statement.Number);
        return false;
      }

      // The context's current parent is updated before the shape type is validated, so it stays
      // changed even when this method later returns false.
      Statement.Context.CurrentParent = m_objParent;

      ITempletStatementProperty propShape = Statement.getInProperty("shapetype");
      if (propShape == null) {
        Statement.Context.AddError(TempletErrorType.Executor, DPResources.GetString("$error_bad_value"), "shapetype", Statement.Number);
        return false;
      }
      // A shape type value that is not a string reaches GetElementMetaclass as null.
      m_sShapeType = Elrevia.Together.DesignPatterns.Core.Templet.Compiler.CompilerTables.GetElementMetaclass(propShape.Operation.Value.Value as string);

      // Only plain operations are specialised. The destructor flag is checked first, so a
      // statement carrying both flags yields "rc:Destructor".
      if ("rc:Operation".Equals(m_sShapeType)) {
        if (Statement.getInProperty("destructor") != null) {
          m_sShapeType = "rc:Destructor";
        } else if (Statement.getInProperty("constructor") != null) {
          m_sShapeType = "rc:Constructor";
        }
      }

      // A project node is treated as its default namespace. The kind is taken from the first child
      // diagram that is one of the three package-diagram registration classes. For example, a
      // project whose first such child is "rc:Design Package Diagram" is treated as
      // "rc:design:Namespace". If none matches, the metaclass stays "Project".
      string sParentMetaclass = m_objParent.getPropertyValue("$registrationClass");
      if ("Project".Equals(sParentMetaclass)) {
        OpenAPI3.Model.Enums.ReferenceCollectionEnumeration ee = m_objParent.childReferenceCollections();
        while (ee.hasMoreElements()) {
          OpenAPI3.Model.Elements.ReferenceCollection rc = ee.next();
          string RCClazz = rc.getPropertyValue("$registrationClass");
          if ("Package Diagram".Equals(RCClazz)) {
            sParentMetaclass = "rc:Namespace";
          } else if ("rc:Design Package Diagram".Equals(RCClazz)) {
            sParentMetaclass = "rc:design:Namespace";
          } else if ("rc:Design Package Diagram 20".Equals(RCClazz)) {
            sParentMetaclass = "rc:design:Namespace20";
          } else {
            // Collections of other kinds are skipped so the search continues; only a recognised
            // package diagram reaches the break below.
            continue;
          }
          // We found thge default package diagram.
          break;
        }
      }

      // Fix entity with proper metaclass
      m_sShapeType = Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.adaptChildMetaclass(sParentMetaclass, m_sShapeType);

      return true;
    }

    /**
     * Search an existing element (node or link) when the statement allows it.
     */
    private bool findExistent() {
      // DoExecute clears the element before calling this, so when the statement does not allow
      // reuse, the method returns false and a new element is created. A candidate that the context
      // reports as a new element is discarded, so reuse applies only to elements the context has
      // not marked as new.
      if (Statement.UseExistent) {
        if (Elrevia.Together.DesignPatterns.Core.Templet.Compiler.CompilerTables.IsLinkMetaclass(m_sShapeType)) {
          m_objCreatedElement = findExistentLink();
        } else {
          m_objCreatedElement = findExistentNode();
        }
        if (Statement.Context.IsNewElement(m_objCreatedElement)) {
          m_objCreatedElement = null;
        }
      }
      return m_objCreatedElement != null;
    }

    /**
     * Create a new element (node or link).
     */
    private bool createNew() {
      // The element is registered with the context as new even when creation returned null. The
      // return value tells DoExecute whether anything was made.
      if (Elrevia.Together.DesignPatterns.Core.Templet.Compiler.CompilerTables.IsLinkMetaclass(m_sShapeType)) {
        m_objCreatedElement = CreateLink();
      } else {
        m_objCreatedElement = CreateNode();
      }
      Statement.Context.SetNewElement(m_objCreatedElement);
      return m_objCreatedElement != null;
    }

    /// <summary>
    /// Steps run in this order: container, a first template pass used for naming and lookup, the
    /// hyperlink shortcut, reuse or creation, output, a second template pass, property writes,
    /// context registration, and finally the diagram reference. Any exception is turned into a
    /// "create failed" executor error and a false result.
    /// </summary>
    protected internal override bool DoExecute() {
      bool bExistent;
      try {
        if (!setupContainer()) { return false; }


        // create new element from template
        m_objCreatedElement = null;

        // The first pass uses false, so unresolved values are not reported yet, because no element
        // exists to attach them to.
        FillTemplate(false);
        // For "Hyper Link" shapes this always returns true, even when it reported an error, so
        // nothing else in this method runs for them.
        if (CreateHyperLink()) {
          return true;
        }
        if (findExistent()) {
          bExistent = true;
        } else if (createNew()) {
          bExistent = false;
        } else {
          // Reached when neither lookup nor creation produced an element. The catch below converts
          // this into the usual create-failed error.
          throw new NotSupportedException();
        }
        // The output is published before properties are written, so later statements see the same
        // element object whether or not the writes succeed.
        SetOutput();

        // The templates are rebuilt with the element now known. For a new element, unresolved
        // values are registered against it through AddUnresolvedProperty.
        FillTemplate(!bExistent);

        // m_sName holds the name that createEntityTemplate actually used. That name can differ
        // from the template name after NextName has made it unique.
        if (m_sName != null)
          m_arrElementProperties.Add("$name", m_sName);

        // set element properties
        for (int i = 0; i < m_arrElementProperties.Count; i++) {
          // A new element receives every collected property. A reused element only receives
          // properties whose meta information allows overwriting, so user edits to the others are
          // kept.
          if (!bExistent || m_arrElementProperties.CanOverwrite(i)) {
            string sKey = m_arrElementProperties.GetKey(i);
            string sVal = m_arrElementProperties.GetValue(i);
            sVal = CorrectCppUsings(sKey, sVal);
            // Keys the element does not expose as a property are skipped silently.
            OpenAPI3.Model.Elements.Property pp = m_objCreatedElement.getProperty(sKey);
            if (pp != null) {
              string currentValue = pp.getValue();
              // The write is skipped when the current value already ends with the new one. For
              // example, current "java.lang.String" and new "String" leaves the element untouched.
              // A null on either side always causes a write.
              if (currentValue == null || sVal == null || !currentValue.EndsWith(sVal)) {
                setElementProperty(sKey, sVal);
              }
            }
          }
        }

        // SCI is only consulted when there are "link." properties or the shape is a pure
        // attribute. For a pure attribute, the SCI element is flagged as an attribute before any
        // link property is applied.
        if (m_arrLinkProperties.Count > 0 || "rc:pure:Attribute".Equals(m_sShapeType)) {
          Elrevia.SCI.SciElement sciElement = OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciElement(m_objCreatedElement);
          if (sciElement != null) {
            if ("rc:pure:Attribute".Equals(m_sShapeType)) {
              sciElement.SciProperties[Elrevia.SCI.SciProperty.IsAttribute] = true;
            }
            for (int i = 0; i < m_arrLinkProperties.Count; i++) {
              // The same overwrite rule as for element properties applies to link properties on
              // reused elements.
              if (!bExistent || m_arrLinkProperties.CanOverwrite(i)) {
                string sKey = m_arrLinkProperties.GetKey(i);
                string sVal = m_arrLinkProperties.GetValue(i);
                sVal = CorrectCppUsings(sKey, sVal);
                setSciLinkProperty(sciElement, sKey, sVal);
              }
            }
          }
        }

        // The element is published twice: as the context's latest created element, and under this
        // statement's number, so later statements can refer to it by number.
        Statement.Context.CreatedElement = m_objCreatedElement;
        Statement.Context.SetCreatedElement(Statement.Number, m_objCreatedElement);

        // The returned flag says whether the reference should be treated as new. It decides below
        // whether stored geometry is applied or only colors.
        bool isRefNew = getElementReference(bExistent);
        if (m_objCreatedReference != null) {
          setReferenceProperty(m_objCreatedReference, isRefNew);
          Statement.Context.SetCreatedReference(m_objCreatedElement, m_objCreatedReference);
        }

        return true;
      } catch (Exception e) {
        Tracer.Trace(Tracer.ERROR, e);
        string id = string.Format("[{0}] <{1}>.createChildEntity(<{2}>)", Statement.Number, m_objParent.getPropertyValue("$registrationClass"), m_sShapeType);

        Statement.Context.AddError(TempletErrorType.Executor, DPResources.GetString("$error_create_failed", m_sShapeType), id, e.Message);
        return false;
      }
    }

    /// <summary>
    /// Chooses the collection in which the created element's reference is found, or added if
    /// absent. A diagram parent uses itself. A namespace or project parent uses the context class
    /// diagram for types that are not source-and-namespace, and otherwise uses its first default
    /// class diagram. Any other parent uses its own resolved reference as the container. It returns
    /// null when nothing applies.
    /// </summary>
    private OpenAPI3.Model.Elements.Reference findReference() {
      string sParentMetaclass = m_objParent.getPropertyValue("$registrationClass");
      if (m_objParent is OpenAPI3.Model.Elements.ReferenceCollection) {
        return findReferenceOnDiagram(m_objParent as OpenAPI3.Model.Elements.ReferenceCollection, true);
      } else if ("rc:Namespace".Equals(sParentMetaclass)
        || "rc:design:Namespace".Equals(sParentMetaclass)
        || "rc:design:Namespace20".Equals(sParentMetaclass)
        || "Project".Equals(sParentMetaclass)
        ) {
        // The context diagram is used for owned definitions only when one exists; otherwise the
        // search falls through to the parent's own diagrams.
        if (!Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.IsSourceAndNamespace(m_sShapeType)
          && Statement.Context.ClassDiagram != null) {
          // This is owned definition
          return findReferenceOnDiagram(Statement.Context.ClassDiagram as OpenAPI3.Model.Elements.ReferenceCollection, true);
        }
        // Only the first child collection that counts as a default class diagram is used; when
        // none exists, the method ends with null.
        OpenAPI3.Model.Enums.ReferenceCollectionEnumeration ee = m_objParent.childReferenceCollections();
        while (ee.hasMoreElements()) {
          // find default class diagram and create new reference.
          OpenAPI3.Model.Elements.ReferenceCollection refCollection = ee.next();
          string RCClazz = refCollection.getPropertyValue("$registrationClass");
          if (Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.IsDefaultClassDiagram(RCClazz)) {
            return findReferenceOnDiagram(refCollection, true);
          }
        }
      } else {
        // For nested parents such as classes, the parent's own reference is located first, and the
        // created element's reference is looked for, or added, inside it.
        OpenAPI3.Model.Elements.Reference reference = findEntityReference(m_objParent);
        if (reference != null) {
          return findReferenceOnDiagram(reference, true);
        }
      }
      return null;
    }


    /**
       * Find reference od entity. 
       * The entity can be refrenced in many collections.
       */
    private OpenAPI3.Model.Elements.Reference findEntityReference(OpenAPI3.Model.Elements.Entity node) {
      // Walks up the owner chain to find a reference for the entity. A Reference is returned as
      // is. An entity that the context created a reference for gets that reference. Otherwise the
      // parent's reference is resolved recursively and its children are scanned for one whose
      // entity has the same unique-name ID. The recursion ends at a null parent, which gives null.
      if (node == null) {
        return null;
      }
      if (node is OpenAPI3.Model.Elements.Reference) {
        return (OpenAPI3.Model.Elements.Reference)node;
      }
      // The stored reference is read again on return rather than kept in a local, so both reads
      // must give the same result.
      if (Statement.Context.GetCreatedReference(node) != null) {
        return Statement.Context.GetCreatedReference(node);
      }
      OpenAPI3.Model.Elements.Entity parent = node.getParent();
      OpenAPI3.Model.Elements.Reference parentRef = findEntityReference(parent);
      if (parentRef == null) {
        return null;
      }
      OpenAPI3.Model.Enums.ReferenceEnumeration refEnum = parentRef.references();
      while (refEnum.hasMoreElements()) {
        OpenAPI3.Model.Elements.Reference reference = refEnum.next();
        if (reference != null) {
          OpenAPI3.Model.Elements.Entity entity = reference.getEntity();
          // Identity is compared by unique-name ID, not by object, because references may wrap
          // distinct objects for the same model entity.
          if ((entity != null) && (entity.getUniqueName().getID() == node.getUniqueName().getID())) {
            return reference;
          }
        }
      }
      return null;
    }

    /**
     * Find the reference of the created element in a collection; optionally add a new one.
     */
    private OpenAPI3.Model.Elements.Reference findReferenceOnDiagram(OpenAPI3.Model.Elements.Reference rc, bool createNew) {
      // Returns the first child reference whose entity has the created element's unique-name ID.
      // If there is none and createNew is set, a reference is added with no template. A veto from
      // the model makes the result null rather than an error.
      OpenAPI3.Model.Enums.ReferenceEnumeration refEnum = rc.references();
      while (refEnum.hasMoreElements()) {
        OpenAPI3.Model.Elements.Reference reference = refEnum.next();
        if (reference != null) {
          OpenAPI3.Model.Elements.Entity entity = reference.getEntity();
          if ((entity != null) && (entity.getUniqueName().getID() == m_objCreatedElement.getUniqueName().getID())) {
            return reference;
          }
        }
      }
      if (createNew) {
        OpenAPI3.Model.Elements.Reference newReference = null;
        try {
          newReference = rc.addReference(m_objCreatedElement, null);
        } catch (OpenAPI3.Model.Elements.VetoException) {
        }
        return newReference;
      }
      return null;
    }

    /// <summary>
    /// Finds or adds the diagram reference for the created element and reports whether it counts as
    /// new. The flag starts as "new" only for a newly created element. Three cases are tried in
    /// order: source types placed on a namespace or project, elements inside interactions on
    /// sequence or communication diagrams, and the general findReference path, which always reports
    /// a new reference. When an add is vetoed, the reference stays null and the flag keeps its
    /// earlier value.
    /// </summary>
    private bool getElementReference(bool isElementExist) {
      bool isRefCreated = !isElementExist;
      string sParentMetaclass = m_objParent.getPropertyValue("$registrationClass");

      // Default classdiagram mey be incorrect
      string sDiagClass = null;
      // Without a context diagram that is an Entity, sDiagClass stays null and both special cases
      // below are skipped, leaving only findReference.
      if (Statement.Context.ClassDiagram is OpenAPI3.Model.Elements.Entity) {
        sDiagClass = (Statement.Context.ClassDiagram as OpenAPI3.Model.Elements.Entity).getPropertyValue("$registrationClass");
      }

      // The first special case only applies to source-and-namespace types whose parent is a
      // namespace kind or a project.
      if (sDiagClass != null && Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.IsSourceAndNamespace(m_sShapeType)) {
        if ("rc:Namespace".Equals(sParentMetaclass)
          || "rc:design:Namespace".Equals(sParentMetaclass)
          || "rc:design:Namespace20".Equals(sParentMetaclass)
          || "Project".Equals(sParentMetaclass)
          ) {
          // The owner is searched by metaclass "Project" or "Package" to match the parent kind, so
          // the context diagram is used only when it lies directly in the parent being populated.
          OpenAPI3.Model.Elements.Entity diagramPackage;
          if ("Project".Equals(sParentMetaclass)) {
            diagramPackage = OpenAPI3.Model.Utils.ModelSearchHelper.FindParentByMetaclass(Statement.Context.ClassDiagram as OpenAPI3.Model.Elements.Entity, "Project", true);
          } else {
            diagramPackage = OpenAPI3.Model.Utils.ModelSearchHelper.FindParentByMetaclass(Statement.Context.ClassDiagram as OpenAPI3.Model.Elements.Entity, "Package", true);
          }
          if (diagramPackage != null && m_objParent.getUniqueName().getID() == diagramPackage.getUniqueName().getID()) {
            // New owned type on project node or on package node
            if (Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.IsClassDiagram(sDiagClass)) {
              // An existing element may already be shown on the context class diagram; in that
              // case its reference is reused and is reported as not new.
              if (isElementExist) {
                // find diagram reference     
                m_objCreatedReference = findReferenceOnDiagram((OpenAPI3.Model.Elements.ReferenceCollection)Statement.Context.ClassDiagram, false);
              }
            }
            if (m_objCreatedReference == null) {
              OpenAPI3.Model.Elements.Reference refTemplate = null;
              // Only class diagrams get a reference template, and it marks the reference
              // "$imported" with the string "True". Other diagram kinds get no template.
              if (Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.IsClassDiagram(sDiagClass)) {
                refTemplate = OpenAPI3.Model.Elements.ModelAccess.getInstance().createReferenceTemplate();
                Hashtable refProps = new Hashtable();
                refTemplate.setObjectPropertyValue("ElementProperties", refProps);
                refProps["$imported"] = true.ToString();
              }
              try {
                m_objCreatedReference = ((OpenAPI3.Model.Elements.ReferenceCollection)Statement.Context.ClassDiagram).addReference(m_objCreatedElement, refTemplate);
                isRefCreated = true;
              } catch (OpenAPI3.Model.Elements.VetoException) {
              }
            } else {
              isRefCreated = false;
            }
          } else {
            // When the context diagram belongs to another package, the reference goes on the
            // parent's default class diagram, and it is always reported as new.
            OpenAPI3.Model.Elements.ReferenceCollection dem = OpenAPI3.Model.Utils.ModelSearchHelper.FindDefaultClassDiagram(m_objParent);
            m_objCreatedReference = findReferenceOnDiagram(dem, true);
            // We should always create new reference
            isRefCreated = true;
          }
          return isRefCreated;
        }
      }
      // The second special case covers elements inside an interaction that is drawn on a sequence
      // or communication diagram. Two naming families are checked, each pairing its diagram
      // classes with its own interaction container class.
      if ((("SequenceDiagram20".Equals(sDiagClass) || "CommunicationDiagram20".Equals(sDiagClass)) && "SD20_Interaction".Equals(sParentMetaclass))
          || (("rc:Sequence Diagram".Equals(sDiagClass) || "rc:Collaboration Diagram".Equals(sDiagClass)) && "Interaction Container".Equals(sParentMetaclass))) {
        if (isElementExist) {
          // find diagram reference     
          m_objCreatedReference = findReferenceOnDiagram((OpenAPI3.Model.Elements.ReferenceCollection)Statement.Context.ClassDiagram, false);
        }
        if (m_objCreatedReference == null) {
          // Here the reference template is always created and marked "$imported", whatever the
          // diagram class.
          OpenAPI3.Model.Elements.Reference refTemplate = OpenAPI3.Model.Elements.ModelAccess.getInstance().createReferenceTemplate();
          Hashtable refProps = new Hashtable();
          refTemplate.setObjectPropertyValue("ElementProperties", refProps);
          refProps["$imported"] = true.ToString();
          try {
            m_objCreatedReference = ((OpenAPI3.Model.Elements.ReferenceCollection)Statement.Context.ClassDiagram).addReference(m_objCreatedElement, refTemplate);
            isRefCreated = true;
          } catch (OpenAPI3.Model.Elements.VetoException) {
          }
        } else {
          isRefCreated = false;
        }
        return isRefCreated;
      }
      // The general path always reports the reference as new, whether it was found or added.
      isRefCreated = true;
      try {
        m_objCreatedReference = findReference();
      } catch (Exception e) {
        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
          Tracer.Trace(Tracer.WARNING, "Cannot create reference", e);
        }
        // ModelMaker always creates incorrect Sequence Diagram
        if (Statement.Context.ClassDiagram is OpenAPI3.Model.Elements.ReferenceCollection) {
          if ("SequenceDiagram20".Equals(sDiagClass) || "CommunicationDiagram20".Equals(sDiagClass)) {
            try {
              m_objCreatedReference = findReferenceOnDiagram(Statement.Context.ClassDiagram as OpenAPI3.Model.Elements.ReferenceCollection, true);
            } catch (Exception e1) {
              if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
                Tracer.Trace(Tracer.WARNING, "Cannot create reference", e1);
              }
            }
          }
        }
      }

      return isRefCreated;
    }

    // reference is guarantied to be not null but can contain wrong data
    private void setReferenceProperty(OpenAPI3.Model.Elements.Reference reference, bool isNewReference) {
      // Reads the six reference-level values gathered by FillTemplate. Full geometry (position,
      // user size, user location) is applied only to new references and to association-class link
      // aspects. Other existing references get colors and the circle view only. Userize and user
      // location alone, without any of the four checked values, cause no write.
      string fg = m_arrRefProperties.GetValue("foreground_color");
      string bg = m_arrRefProperties.GetValue("background_color");
      string position = m_arrRefProperties.GetValue("positions");
      string userSize = m_arrRefProperties.GetValue("UserSize");
      string positionByUser = m_arrRefProperties.GetValue("location_set_by_user");
      string circle = m_arrRefProperties.GetValue("$circleView");
      if (bg != null || fg != null || circle != null || position != null) {
        if (isNewReference || m_sShapeType.Equals("rc:AssociationClassLinkAspect") || m_sShapeType.Equals("rc:design:AssociationClassLinkAspect") || m_sShapeType.Equals("rc:design:AssociationClassLinkAspect20")) {
          setReferenceProperty(reference, bg, fg, circle, position, userSize, positionByUser);
        } else {
          // Passing a null position makes the inner method write the invocation rectangle as
          // bounds. So an existing reference that has colors set is also moved to that rectangle.
          setReferenceProperty(reference, bg, fg, circle, null, null, null);
        }
      } else {
        // With none of the four values present, everything is passed as null, so only the bounds
        // are written, taken from the invocation rectangle.
        setReferenceProperty(reference, null, null, null, null, null, null);
      }
    }

    // set some reference properties. 
    // Reference is never null there but can contain wrong data.
    private void setReferenceProperty(OpenAPI3.Model.Elements.Reference reference, string bg, string fg, string circle, string position, string userSize, string userLocation) {
      // Each property is written in its own try block, so a rejected color does not stop the
      // position from being applied. Failures are only traced.
      if (bg != null) {
        try {
          reference.setPropertyValue("background_color", bg);
        } catch (Exception e) {
          if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
            Tracer.Trace(Tracer.WARNING, e);
          }
        }
      }
      if (fg != null) {
        try {
          reference.setPropertyValue("foreground_color", fg);
        } catch (Exception e) {
          if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
            Tracer.Trace(Tracer.WARNING, e);
          }
        }
      }
      // Any non-empty circle value turns the circle view on; its text does not matter, and an
      // empty or null value leaves the property unchanged.
      if (circle != null && circle.Length > 0) {
        try {
          reference.setPropertyValue("$circleView", true.ToString());
        } catch (OpenAPI3.Model.Elements.VetoException) {
        }
      }
      if (position != null) {
        try {
          // The position is a comma-separated list starting with x and y. Fewer than two parts
          // writes nothing, and a non-numeric x or y throws into the catch below, so nothing is
          // written.
          string[] pp = position.Split(',');
          if (pp.Length >= 2) {
            int x = int.Parse(pp[0]);
            int y = int.Parse(pp[1]);
            // Coordinates are shifted by the invocation rectangle only for references placed
            // directly in a diagram. For example, "10,20,80,40" with Left 100 and Top 50 becomes
            // "110,70,80,40".
            if (reference.getParent() is OpenAPI3.Model.Elements.ReferenceCollection) {
              x += this.Statement.Context.InvocationRectangle.Left;
              y += this.Statement.Context.InvocationRectangle.Top;
            }
            pp[0] = x.ToString();
            pp[1] = y.ToString();
            position = "";
            // The list is rebuilt from at most four parts, so anything after the width and height
            // is dropped.
            for (int i = 0; i < pp.Length && i < 4; i++) {
              if (i > 0) {
                position += ",";
              }
              position += pp[i];
            }
            // User size and user location are written only when a usable position exists, and
            // always before the bounds.
            if (userSize != null && userSize.Length > 0) {
              reference.setPropertyValue("UserSize", userSize);
            }
            if (userLocation != null && userLocation.Length > 0) {
              reference.setPropertyValue("location_set_by_user", userLocation);
            }
            reference.setPropertyValue("bounds", position);
          }
        } catch (Exception e) {
          if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
            Tracer.Trace(Tracer.WARNING, e);
          }
        }
      } else {   // Search position
        // With no position given, the reference takes the whole invocation rectangle. For example,
        // Left 100, Top 50, Width 200, Height 80 gives bounds "100,50,200,80".
        try {
          int x = Statement.Context.InvocationRectangle.Left;
          int y = Statement.Context.InvocationRectangle.Top;
          int w = Statement.Context.InvocationRectangle.Width;
          int h = Statement.Context.InvocationRectangle.Height;
          position = x + "," + y + "," + w + "," + h;
          reference.setPropertyValue("bounds", position);
        } catch (Exception e) {
          if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
            Tracer.Trace(Tracer.WARNING, e);
          }
        }
      }
    }


    /// <summary>
    /// When the parent is a diagram, the node is created in the diagram's owning entity. The
    /// diagram itself only receives the reference later, in getElementReference.
    /// </summary>
    private OpenAPI3.Model.Elements.Entity CreateNode() {
      OpenAPI3.Model.Elements.Entity element;
      if (m_objParent is OpenAPI3.Model.Elements.ReferenceCollection) {
        OpenAPI3.Model.Elements.Entity parent = m_objParent.getParent();
        element = createNode(parent);
      } else {
        element = createNode(m_objParent);
      }
      return element;
    }



    /**
     * Correct cpp type names.
     */
    protected static string correctCppTypes(string propName, string propValue) {
      // Applies C++ pointer rules to type-bearing properties only. "$typeName" is corrected as one
      // type. "$Params" is split on commas and each entry is split at its last space or tab, so
      // "Foo a, int b" becomes "Foo* a, int b". Entries without whitespace, and every other
      // property, pass through unchanged.
      if (propName.Equals("$typeName")) {
        return correctCppType(propValue);
      } else if (propName.Equals("$Params")) {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        string[] split = propValue.Split(',');
        foreach (string s in split) {
          string text = s.Trim();
          int pos = text.LastIndexOfAny(new char[] { ' ', '\t' });
          if (pos >= 0) {
            string sType = text.Substring(0, pos).Trim();
            // The name part keeps its leading whitespace, which is why it is appended straight
            // after the corrected type without adding a separator.
            string sName = text.Substring(pos);
            text = correctCppType(sType) + sName;

          }
          if (sb.Length > 0) {
            sb.Append(", ");
          }
          sb.Append(text);
        }
        return sb.ToString();
      } else {
        return propValue;
      }
    }

    /**
     * Utility method - correct cpp type.
     */
    private static string correctCppType(string typeName) {
      // Returns the type unchanged when it is empty, already a pointer or reference, or ends in
      // ">", as template types do. Listed primitives are also unchanged. A trailing "." is removed
      // and suppresses the pointer, so "Foo." becomes "Foo". Any other type gets "*", so "Foo"
      // becomes "Foo*".
      if (typeName == null || typeName.Length == 0 || typeName.StartsWith("*")
        || typeName.StartsWith("&") || typeName.EndsWith("*") || typeName.EndsWith("&") || typeName.EndsWith(">")) {
        return typeName;
      }
      // The type is wrapped in commas before searching the comma-bounded list, so "in" or "char16"
      // do not match "int" or "char".
      if (PRIMITIVE_TYPES.IndexOf("," + typeName + ",") != -1) {
        return typeName;
      }
      // ApplyPointerStrategy
      if (typeName.EndsWith(".")) {
        return typeName.Substring(0, typeName.Length - 1);
      }

      return typeName + "*";
    }

    /// <summary>
    /// Builds a one-line C++ member declaration, "type name;", from the creation name and the last
    /// "$typeName" in the element template. The type defaults to "int". For example, name "items"
    /// with type "std::vector&lt;Node*&gt;" gives "std::vector&lt;Node*&gt; items;".
    /// </summary>
    private string createCppEntityText(OpenAPI3.Model.Elements.Entity parent) {
      string name = m_sName;
      string retType = "int";
      string text;
      for (int i = 0; i < m_arrElementProperties.Count; i++) {
        string sKey = m_arrElementProperties.GetKey(i);
        string sVal = m_arrElementProperties.GetValue(i);
        sVal = CorrectCppUsings(sKey, sVal);
        if (sKey.Equals("$name") || sKey.Equals("@visibility")) {
          continue;
        } else if (sKey.Equals("$typeName")) {
          retType = sVal;
        }
      }
      text = retType + " " + name + ";";
      return text;
    }


    /**
     * Create Template entity from statement properties.
     */
    private OpenAPI3.Model.Elements.Entity createEntityTemplate(OpenAPI3.Model.Elements.Entity parent) {
      // Packs the element template into a fresh entity template under "ElementProperties". This
      // hashtable is what createChildEntity and createDelphiProperty read. The name goes in first
      // and the other keys follow; a later duplicate key overwrites an earlier one in the
      // hashtable.
      OpenAPI3.Model.Elements.Entity elementTemplate = m_objParent.getModel().createEntityTemplate();
      Hashtable htProps = new Hashtable();
      elementTemplate.setObjectPropertyValue("ElementProperties", htProps);

      // CAN'T USE setPropertyValue("$name", value);   !!!!
      string name = m_arrElementProperties.GetValue("$name");
      // The name is only made unique for incremental node kinds when a parent is given. Links pass
      // null and keep the template name. Either way, m_sName records the name used.
      if (name != null) {
        // Create Next Name if Existent. A2.5 (modelmaker) need it. A2.6 creates default values.
        if (parent != null && Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.IsIncrementalNode(m_sShapeType)) {
          name = NextName(parent, name, m_arrElementProperties.GetValue("$Params"));
          m_sName = name;
        } else {
          m_sName = name;
        }
        htProps["$name"] = m_sName;
      }

      for (int i = 0; i < m_arrElementProperties.Count; i++) {
        string sKey = m_arrElementProperties.GetKey(i);
        string sVal = m_arrElementProperties.GetValue(i);
        sVal = CorrectCppUsings(sKey, sVal);
        // "$name" is excluded here so the possibly incremented name set above is not overwritten
        // by the raw template value.
        if (!"$name".Equals(sKey)) {
          htProps[sKey] = sVal;
        }
      }

      return elementTemplate;
    }


    /**
     * Next Name is only Temporary Solution. A2.5 (modelmaker) creates incorrect models.
     * createChildEntity - next name version should be deleted.
     */
    private string NextName(OpenAPI3.Model.Elements.Entity parent, string name, string param) {
      // Returns a name that no same-metaclass sibling of the parent already uses. For operations,
      // each name is compared together with "#" and its parameter type list, so overloads with
      // different signatures do not collide.
      string methodParams = null;
      if ("rc:Operation".Equals(m_sShapeType) || "rc:design:Operation".Equals(m_sShapeType) || "rc:design:Operation20".Equals(m_sShapeType)) {
        methodParams = "#" + Elrevia.Together.DesignPatterns.Model.Utils.ParametersUtil.ParametersTypeList(parent, param, true);
      }

      // Only children with exactly the target metaclass are collected; children without a name are
      // ignored.
      ArrayList siblingNames = new ArrayList();
      foreach (OpenAPI3.Model.Elements.Entity child in new Together.DesignPatterns.InternalAPI.Utils.EntityEnumerationAdapter(parent.childEntities())) {
        if (m_sShapeType.Equals(child.getPropertyValue("$registrationClass"))) {
          string childName = child.getPropertyValue("$name");
          if (childName != null) {
            if ("rc:Operation".Equals(m_sShapeType) || "rc:design:Operation".Equals(m_sShapeType) || "rc:design:Operation20".Equals(m_sShapeType)) {
              string childParam = child.getPropertyValue("$Params");
              childName = childName + "#" + Elrevia.Together.DesignPatterns.Model.Utils.ParametersUtil.ParametersTypeList(child, childParam, true);
            }
            siblingNames.Add(childName);
          }
        }
      }

      if (methodParams == null) {
        if (!siblingNames.Contains(name)) {
          return name;
        }
      } else if (!siblingNames.Contains(name + methodParams)) {
        return name;
      }

      // A single trailing "1" is dropped before counting. For example, with siblings "Item" and
      // "Item1", the name "Item" tries "Item1", which is taken, then "Item2", which is returned.
      // The name "Item1" takes the same path to "Item2". The loop ends because the sibling list is
      // finite.
      string nameStart = name;
      if (name.EndsWith("1")) {
        nameStart = name.Substring(0, name.Length - 1);
      }
      int loopCount = 1;
      while (true) {
        name = nameStart + loopCount;

        if (methodParams == null) {
          if (!siblingNames.Contains(name)) {
            return name;
          }
        } else if (!siblingNames.Contains(name + methodParams)) {
          return name;
        }

        loopCount++;
      }
    }


    /// <summary>
    /// Creates a node under the given container after asking it whether creation is allowed. A
    /// refusal, a null result or a veto is only traced and gives null, which DoExecute turns into
    /// an error. Delphi properties go through the SCI helper instead of createChildEntity. A
    /// successful creation may be followed by a C++ attribute text fix and by recording a rename.
    /// </summary>
    private OpenAPI3.Model.Elements.Entity createNode(OpenAPI3.Model.Elements.Entity parent) {
      OpenAPI3.Model.Elements.Entity result = null;
      OpenAPI3.Model.Elements.Entity entityTemplate = createEntityTemplate(parent);
      // The language is read from m_objParent, not from the container passed in; the two differ
      // when the parent is a diagram.
      bool isDelphiProperty = ("rc:Property".Equals(m_sShapeType)
        && "delphi".Equals(m_objParent.getPropertyValue("$language")));


      try {
        if (parent.canCreateChildEntity(m_sShapeType, entityTemplate)) {
          // create
          if (isDelphiProperty) {
            result = createDelphiProperty(parent, entityTemplate);
          } else {
            result = parent.createChildEntity(m_sShapeType, entityTemplate);
          }

          if (result == null) {
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) {
              Tracer.Trace(Tracer.ERROR, "Fail create",
                m_sShapeType + " in container "
                + parent.getPropertyValue("$registrationClass") + " "
                + parent.getPropertyValue("$name"));
            }
          } else {
            // For C++ attributes the model may fall back to "int" when given a template type. If
            // the requested type contains both "<" and ">" but the created attribute reports
            // "int", the declaration text is rewritten through the C++ language helper using
            // createCppEntityText.
            if (m_sShapeType == "rc:Attribute"
              && "cpp".Equals(m_objParent.getPropertyValue("$language"))) {
              string propType = m_arrElementProperties.GetValue("$typeName");
              string attrType = result.getPropertyValue("$typeName");
              // fix e.g. std::vector<UMLClassNode*> type in C++
              if (propType != null && "int".Equals(attrType) && !"int".Equals(propType) &&
                (propType.IndexOf('<') != -1) && (propType.IndexOf('>') != -1)) {
                string text = createCppEntityText(parent);
                Elrevia.SCI.SciElement sciParent = OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciElement(parent);
                Elrevia.SCI.SciElement sciChild = OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciElement(result);
                if (sciParent != null) {
                  Elrevia.SCI.SciCppHelper cppHelper = sciParent.Project.GetLanguageHelper() as Elrevia.SCI.SciCppHelper;
                  if (cppHelper != null) {
                    cppHelper.replaceCppAttributeText(sciParent, sciChild, text);
                  }
                }
              }
            }
            string sName = m_arrElementProperties.GetValue("$name");
            string realName = result.getPropertyValue("$name");
            // When the model assigned a different name than requested, the pair is stored as
            // requested to actual under the parent's "$name". createDelphiProperty uses this table
            // to retarget getter and setter references. Parents with equal names share one entry.
            if ((sName != null) && (realName != null) && !realName.Equals(sName)) {
              string parentId = parent.getPropertyValue("$name");
              Hashtable namesInParents = (Hashtable)m_htChangedNamesInParents[parentId];
              if (namesInParents == null) {
                namesInParents = new Hashtable();
                m_htChangedNamesInParents[parentId] = namesInParents;
              }
              namesInParents[sName] = realName;
            }
          }
        } else {
          if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) {
            Tracer.Trace(Tracer.ERROR, "Cannot create",
              m_sShapeType + " in container "
              + parent.getPropertyValue("$registrationClass") + " "
              + parent.getPropertyValue("$name"));
          }
        }
      } catch (OpenAPI3.Model.Elements.VetoException) {
        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
          Tracer.Trace(Tracer.WARNING, "Cannot create",
            m_sShapeType + " in container "
            + parent.getPropertyValue("$registrationClass") + " "
            + parent.getPropertyValue("$name"));
        }
      }

      return result;
    }

    /**
     * Create Delphi Property.
     */
    private OpenAPI3.Model.Elements.Entity createDelphiProperty(OpenAPI3.Model.Elements.Entity parent, OpenAPI3.Model.Elements.Entity template) {
      // Creates a Delphi property through the language helper instead of the generic API. Name,
      // type, getter and setter are taken from the template; the created member is mapped back to
      // its model entity; then the remaining template keys are copied onto it. The parent must
      // resolve to an SCI class with a Delphi helper, otherwise the dereferences throw to
      // DoExecute's handler.
      OpenAPI3.Model.Elements.Entity result = null;

      // find class name (resolve template)
      string parentName = parent.getPropertyValue("$name");
      Elrevia.SCI.SciClass sciClass = OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciElement(parent) as Elrevia.SCI.SciClass;
      // create delphi property
      Hashtable htProps = new Hashtable();
      Hashtable templProps = (Hashtable)template.getObjectPropertyValue("ElementProperties");
      string propName = templProps["$name"] as string;
      string propType = templProps["$typeName"] as string;
      string propGetter = templProps["$Getter"] as string;
      string propGetterReference = templProps["getterReference"] as string;
      string propSetter = templProps["$Setter"] as string;
      string propSetterReference = templProps["setterReference"] as string;

      // also try to replace getter/setter by generated stuff.
      if (parentName != null) {
        // A getter or setter reference that names a method renamed earlier under the same parent
        // name is replaced by the name the model actually assigned.
        Hashtable namesInParents = m_htChangedNamesInParents[parentName] as Hashtable;
        if (namesInParents != null) {
          // fix getter reference
          if (propGetterReference != null) {
            string fixedGetter = namesInParents[propGetterReference] as string;
            if (fixedGetter != null) {
              propGetterReference = fixedGetter;
            }
          }
          // fix setter reference
          if (propSetterReference != null) {
            string fixedSetter = namesInParents[propSetterReference] as string;
            if (fixedSetter != null) {
              propSetterReference = fixedSetter;
            }
          }
        }
      }
      if (propName != null) {
        htProps.Add("name", propName);
      }
      if (propType != null) {
        htProps.Add("type", propType);
      }
      // An explicit reference takes precedence over the create flag. The "$Getter" and "$Setter"
      // texts go through Boolean.Parse, so only a true value asks for a new accessor, and text
      // Boolean.Parse rejects throws a FormatException.
      if (propGetterReference != null) {
        htProps.Add("getterReference", propGetterReference);
      } else if (propGetter != null && Boolean.Parse(propGetter)) {
        htProps.Add("createGetter", propGetter);
      }
      if (propSetterReference != null) {
        htProps.Add("setterReference", propSetterReference);
      } else if (propSetter != null && Boolean.Parse(propSetter)) {
        htProps.Add("createSetter", propSetter);
      }
      Elrevia.SCI.SciDelphiHelper delphiHelper = sciClass.Project.GetLanguageHelper() as Elrevia.SCI.SciDelphiHelper;
      Elrevia.SCI.SciMember delphiProperty = delphiHelper.PasteNewMember(Elrevia.SCI.SciElementKind.Property, sciClass, htProps);

      // find OPENAPI element
      result = OpenAPI3.SCI.SciHelperAccess.SciHelper.FindModelNode(delphiProperty) as OpenAPI3.Model.Elements.Entity;
      // fix properties
      try {
        IDictionaryEnumerator enu = templProps.GetEnumerator();
        while (enu.MoveNext()) {
          DictionaryEntry pair = enu.Entry;
          string keyName = pair.Key as string;
          string keyValue = pair.Value as string;
          if (keyName != null) {
            // These keys were already passed to PasteNewMember, so they are not copied again.
            if ("$name".Equals(keyName)
              || "$typeName".Equals(keyName)
              || "$Getter".Equals(keyName)
              || "getterReference".Equals(keyName)
              || "$Setter".Equals(keyName)
              || "setterReference".Equals(keyName)) {
              continue;
            } // already fixed
            string childValue = result.getPropertyValue(keyName);
            // Other keys are copied only when they differ from the member's current value and the
            // entity accepts them. The first exception ends the copy loop without an error.
            if (keyValue != null && !keyValue.Equals(childValue) && result.canSetPropertyValue(keyName, keyValue, template)) {
              result.setPropertyValue(keyName, keyValue, template);
            }
          }
        }
      } catch {
        // ignore extra properties
      }

      return result;
    }

    /// <summary>
    /// Picks the diagram to search for owned types. The order is the parent itself when it is a
    /// diagram, then the context class diagram, then the parent's first default class diagram, and
    /// otherwise null.
    /// </summary>
    private OpenAPI3.Model.Elements.ReferenceCollection GetPackageDiagram() {
      if (m_objParent is OpenAPI3.Model.Elements.ReferenceCollection) {
        return m_objParent as OpenAPI3.Model.Elements.ReferenceCollection;
      }
      if (Statement.Context.ClassDiagram is OpenAPI3.Model.Elements.ReferenceCollection) {
        return Statement.Context.ClassDiagram as OpenAPI3.Model.Elements.ReferenceCollection;
      }
      OpenAPI3.Model.Enums.ReferenceCollectionEnumeration refs = m_objParent.childReferenceCollections();
      while (refs.hasMoreElements()) {
        OpenAPI3.Model.Elements.ReferenceCollection diagram = refs.next();
        string RCClazz = diagram.getPropertyValue("$registrationClass");
        if (Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.IsDefaultClassDiagram(RCClazz)) {
          return diagram;
        }
      }
      return null;
    }

    private Elrevia.SCI.SciElement findSciOwner(OpenAPI3.Model.Elements.Entity client) {
      if (!"rc:association_end".Equals(m_sShapeType)) {
        return null;
      }

      string sName = m_arrElementProperties.GetValue("$name");
      OpenAPI3.Model.Elements.Entity linkEntity = null;

      string sAsc = client.getPropertyValue("@associationAsClass");
      if (sAsc != null) {
        linkEntity = OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(sAsc) as OpenAPI3.Model.Elements.Entity;
      }
      if (linkEntity != null && sName != null) {
        OpenAPI3.Model.Enums.EntityEnumeration ee = linkEntity.childEntities();
        while (ee.hasMoreElements()) {
          OpenAPI3.Model.Elements.Entity child = ee.next();
          string childKind = child.getPropertyValue("$registrationClass");
          if ("rc:Attribute".Equals(childKind)
            && sName.Equals(child.getPropertyValue("$name"))) {
            return OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciElement(child);
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Returns false for every shape except "Hyper Link". For a hyper link it always returns true,
    /// so DoExecute stops there whether or not a link was added. A missing client is reported as an
    /// error; any exception is only traced.
    /// </summary>
    private bool CreateHyperLink() {
      if (!m_sShapeType.Equals("Hyper Link")) {
        return false;
      }
      try {
        OpenAPI3.Model.Elements.Entity client = ExtractParticipantId("client");
        if (client == null) {
          Statement.Context.AddError(TempletErrorType.Executor, DPResources.GetString("$error_bad_value"), "client", Statement.Number);
          return true;
        }
        OpenAPI3.Model.Elements.Entity supplier = ExtractParticipantId("supplier");
        Elrevia.Together.HyperLinks.IUrlItem uri = null;
        // Without a supplier entity, the supplier property text is treated as an address. A
        // case-insensitive "http:" prefix makes a URL item and "file:" makes a file item. Any
        // other text yields no item, so nothing is attached.
        if (supplier == null) {  // file or url - actually thay have the same 
          string text = Statement.getInProperty("supplier").Operation.Value.Value as string;
          if (text.ToLower().StartsWith("http:")) {
            uri = Elrevia.Together.HyperLinks.HyperlinkManagerAccess.HyperlinkManager.CreateUrlItem(text, Elrevia.Together.HyperLinks.UrlType.Url);
          } else if (text.ToLower().StartsWith("file:")) {
            uri = Elrevia.Together.HyperLinks.HyperlinkManagerAccess.HyperlinkManager.CreateUrlItem(text, Elrevia.Together.HyperLinks.UrlType.File);
          }
        } else {
          uri = Elrevia.Together.HyperLinks.HyperlinkManagerAccess.HyperlinkManager.CreateUrlItem(supplier);
        }
        if (uri != null) {        // maybe in XML file there exist some unknown URI
          Elrevia.Together.HyperLinks.HyperlinkManagerAccess.HyperlinkManager.AddHyperlink(m_objParent, uri.Url);
        }
      } catch (Exception e) {
        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
          Tracer.Trace(Tracer.WARNING, e);
        }
      }
      return true;
    }


    /// <summary>
    /// Creates a link in m_objParent from the client and supplier entities. Both are required: each
    /// missing one adds a bad-value error and returns null, which DoExecute turns into a failure.
    /// Client and supplier are passed to the model as unique-name IDs in "Source" and
    /// "Destination".
    /// </summary>
    private OpenAPI3.Model.Elements.Entity CreateLink() {
      OpenAPI3.Model.Elements.Entity linkEntity = null;

      OpenAPI3.Model.Elements.Entity client = ExtractParticipantId("client");
      if (client == null) {
        Statement.Context.AddError(TempletErrorType.Executor, DPResources.GetString("$error_bad_value"), "client", Statement.Number);
        return null;
      }
      OpenAPI3.Model.Elements.Entity supplier = ExtractParticipantId("supplier");
      if (supplier == null) {
        Statement.Context.AddError(TempletErrorType.Executor, DPResources.GetString("$error_bad_value"), "supplier", Statement.Number);
        return null;
      }
      // A null parent keeps the link name unchanged, because NextName is not applied to links.
      OpenAPI3.Model.Elements.Entity linkTemplate = createEntityTemplate(null);
      linkTemplate.setPropertyValue("Source", client.getUniqueName().getID().ToString());
      linkTemplate.setPropertyValue("Destination", supplier.getUniqueName().getID().ToString());

      // For association ends, the matching attribute's SCI element is put into the template so the
      // link is tied to that attribute.
      Elrevia.SCI.SciElement sciOwner = findSciOwner(client);
      if (sciOwner != null) {
        // CR Owned Type: This workaround is needed while SCI don't support OwnedTypes correctly        
        linkTemplate.setObjectPropertyValue("SciElement", sciOwner);
      }
      try {
        // CR Class Implements Interface should create real declaration, DELPHI CODE - not an UML rule
        try {
          // For Delphi clients, generalization and implementation links first make sure the
          // supplier is declared before the client's first class part. Any failure there is
          // ignored and link creation still proceeds.
          if ("delphi".Equals(client.getPropertyValue("$language"))) {
            if (m_sShapeType.Equals("rc:sc:GeneralizationLink")
              || m_sShapeType.Equals("rc:design:GeneralizationLink")
              || m_sShapeType.Equals("rc:sc:ImplementationLink")
              || m_sShapeType.Equals("rc:design:ImplementationLink")) {
              Elrevia.SCI.SciDelphiHelper dh = Elrevia.SCI.SciModelAccess.Model.GetLanguageHelper("delphi") as Elrevia.SCI.SciDelphiHelper;
              Elrevia.SCI.SciClass sciClient = Elrevia.Together.DesignPatterns.Core.Code.SciModelBridge.FindSciElement(client) as Elrevia.SCI.SciClass;
              Elrevia.SCI.SciClass sciSupplier = Elrevia.Together.DesignPatterns.Core.Code.SciModelBridge.FindSciElement(supplier) as Elrevia.SCI.SciClass;
              Elrevia.SCI.SciClassPart classPart = sciClient.Parts[0];
              dh.EnsureDeclarationBeneath(sciSupplier, classPart, classPart);
            }
          }
        } catch { }

        if (m_objParent.canCreateChildEntity(m_sShapeType, linkTemplate)) {
          linkEntity = m_objParent.createChildEntity(m_sShapeType, linkTemplate);

          if (linkEntity == null) {
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) {
              Tracer.Trace(Tracer.ERROR, "Create link fail", m_sShapeType
                + " in container " + m_objParent.getPropertyValue("$registrationClass")
                + " " + m_objParent.getPropertyValue("$name"));
            }
          }
        } else {
          if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) {
            Tracer.Trace(Tracer.ERROR, "Cannot create link",
              m_sShapeType + " in container "
              + m_objParent.getPropertyValue("$registrationClass") + " "
              + m_objParent.getPropertyValue("$name"));

          }
        }
      } catch (OpenAPI3.Model.Elements.VetoException) {
        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
          Tracer.Trace(Tracer.WARNING, "Cannot create link",
            m_sShapeType + " in container "
            + m_objParent.getPropertyValue("$registrationClass") + " "
            + m_objParent.getPropertyValue("$name"));
        }
      }
      return linkEntity;
    }

    // Find entity with specified name
    private OpenAPI3.Model.Elements.Entity findExistentNode() {
      // CR UMLAssociationClassLink: UMLAssociationClassLink should exist twice, first from
      // classifier, second from class. Templates know nothing about classes, so previously created element
      // should be searched by parent child of its valiable optional child. 
      OpenAPI3.Model.Enums.EntityEnumeration enu;
      // Association-class link aspects are found through the client. Its association-class
      // connector aspect child points to the existing aspect as its destination. If none is found,
      // the general name search below still runs.
      if ("rc:AssociationClassLinkAspect".Equals(m_sShapeType)
        || "rc:design:AssociationClassLinkAspect".Equals(m_sShapeType)
        || "rc:design:AssociationClassLinkAspect20".Equals(m_sShapeType)) {
        OpenAPI3.Model.Elements.Entity client = ExtractParticipantId("client");
        if (client != null) {
          enu = client.childEntities();
          while (enu.hasMoreElements()) {
            OpenAPI3.Model.Elements.Entity child = enu.next();
            string childKind = child.getPropertyValue("$registrationClass");
            if ("rc:sc:AssociationClassConnectorAspect".Equals(childKind)
              || "rc:design:AssociationClassConnectorAspect".Equals(childKind)
              || "rc:design:AssociationClassConnectorAspect20".Equals(childKind)) {
              if (((OpenAPI3.Model.Elements.Link)child).Destination != null) {
                return ((OpenAPI3.Model.Elements.Link)child).Destination as OpenAPI3.Model.Elements.Entity;
              }
            }
          }
        }
      } else if ("ValueSpecification".Equals(m_sShapeType)) {
        enu = m_objParent.childEntities();
        while (enu.hasMoreElements()) {
          OpenAPI3.Model.Elements.Entity child = enu.next();
          string childKind = child.getPropertyValue("$registrationClass");
          if ("ValueSpecification".Equals(childKind)) {
            return child;
          }
        }
      } else if ("Behavior".Equals(m_sShapeType)) {
        enu = m_objParent.childEntities();
        while (enu.hasMoreElements()) {
          OpenAPI3.Model.Elements.Entity child = enu.next();
          string childKind = child.getPropertyValue("$registrationClass");
          if ("Behavior".Equals(childKind)) {
            return child;
          }
        }
      }

      string sName = m_arrElementProperties.GetValue("$name");
      string sParams = m_arrElementProperties.GetValue("$Params");
      // search in all source file
      // search in default class diagram
      if (sName != null && Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.IsSourceTopNode(m_sShapeType)) {
        OpenAPI3.Model.Elements.Entity sciEnt = Elrevia.Together.DesignPatterns.Core.Code.SciModelBridge.FindSciElement(sName, m_objParent);
        if (sciEnt != null) {
          return sciEnt;
        }
      }
      // check for owned type
      if (!Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.IsSourceAndNamespace(m_sShapeType)
        && !(m_objParent is OpenAPI3.Model.Elements.ReferenceCollection)) {
        OpenAPI3.Model.Elements.ReferenceCollection referenceCollection = GetPackageDiagram();
        if (referenceCollection != null) {
          OpenAPI3.Model.Enums.ReferenceEnumeration references = referenceCollection.references();
          while (references.hasMoreElements()) {
            OpenAPI3.Model.Elements.Reference reference = references.next();
            OpenAPI3.Model.Elements.Entity entity = reference.getEntity();
            if (IsEntityFind(entity, sName, sParams)) {
              return entity;
            }
          }
        }
      }
      // Direct children are matched by metaclass, name and, for operations, parameter types; see
      // IsEntityFind.
      enu = m_objParent.childEntities();
      while (enu.hasMoreElements()) {
        OpenAPI3.Model.Elements.Entity child = enu.next();
        if (IsEntityFind(child, sName, sParams)) {
          return child;
        }
      }
      if (sName == null) {
        return null;
      }
      // Find last part of qualified name
      if (sName.IndexOf(".") > 0) {
        string suffixName = sName;
        if (sName.IndexOf(".") > 0) {
          suffixName = sName.Substring(sName.LastIndexOf(".") + 1);
        }
        enu = m_objParent.childEntities();
        while (enu.hasMoreElements()) {
          OpenAPI3.Model.Elements.Entity child = enu.next();
          if (child.getPropertyValue("$registrationClass").Equals(m_sShapeType)
            && child.getPropertyValue("$name").Equals(suffixName)) {
            return child;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// A candidate must have exactly the target metaclass. It must also have the same name, unless
    /// the target is one of the listed constructor or destructor kinds, where the name is ignored.
    /// For operation-like kinds, the parameter lists of the candidate and of the template must give
    /// equal results from ParametersTypeList, both computed in the candidate's context.
    /// </summary>
    private bool IsEntityFind(OpenAPI3.Model.Elements.Entity child, string sName, string sParam) {
      string registrationClass = child.getPropertyValue("$registrationClass");
      string childName = child.getPropertyValue("$name");
      if (registrationClass.Equals(m_sShapeType)) {
        if ((sName != null && sName.Equals(childName))
          || "rc:Constructor".Equals(m_sShapeType) || "rc:Destructor".Equals(m_sShapeType)
          || "rc:design:Constructor".Equals(m_sShapeType) || "rc:design:Constructor20".Equals(m_sShapeType)
          ) {
          if ("rc:Operation".Equals(m_sShapeType) || "rc:Constructor".Equals(m_sShapeType)
            || "rc:Destructor".Equals(m_sShapeType) || "rc:design:Operation".Equals(m_sShapeType)
            || "rc:design:Constructor".Equals(m_sShapeType) || "rc:design:Operation20".Equals(m_sShapeType) || "rc:design:Constructor20".Equals(m_sShapeType)) {
            string childParam = child.getPropertyValue("$Params");
            string templateParam = Elrevia.Together.DesignPatterns.Model.Utils.ParametersUtil.ParametersTypeList(child, childParam, true);
            string text = Elrevia.Together.DesignPatterns.Model.Utils.ParametersUtil.ParametersTypeList(child, sParam, true);
            if (text.Equals(templateParam)) {
              return true;
            } else {
              return false;
            }
          } else {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Looks among the parent's children for a link with the same supplier. A generalization may be
    /// satisfied by an implementation and the reverse, in each of the three naming families. For
    /// example, a "rc:sc:GeneralizationLink" statement reuses an existing
    /// "rc:sc:ImplementationLink" between the same classes. Missing client or supplier gives null.
    /// </summary>
    private OpenAPI3.Model.Elements.Entity findExistentLink() {
      string sName = m_arrElementProperties.GetValue("$name");
      OpenAPI3.Model.Elements.Entity client = ExtractParticipantId("client");
      if (client == null) {
        return null;
      }
      OpenAPI3.Model.Elements.Entity supplier = ExtractParticipantId("supplier");
      if (supplier == null) {
        return null;
      }
      string oppositeType = m_sShapeType;
      if ("rc:sc:GeneralizationLink".Equals(m_sShapeType)) {
        oppositeType = "rc:sc:ImplementationLink";
      } else if ("rc:sc:ImplementationLink".Equals(m_sShapeType)) {
        oppositeType = "rc:sc:GeneralizationLink";
      } else if ("rc:design:GeneralizationLink".Equals(m_sShapeType)) {
        oppositeType = "rc:design:ImplementationLink";
      } else if ("rc:design:ImplementationLink".Equals(m_sShapeType)) {
        oppositeType = "rc:design:GeneralizationLink";
      } else if ("Generalization20".Equals(m_sShapeType)) {
        oppositeType = "Implementation20";
      } else if ("Implementation20".Equals(m_sShapeType)) {
        oppositeType = "Generalization20";
      }
      // For source association links under a top-level source node, the existing link's source is
      // an attribute. So the client is matched by the attribute's name instead of by the client's
      // ID.
      bool sourceLink = ("rc:sc:AssociationLink".Equals(m_sShapeType)
        && Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.IsSourceTopNode(m_objParent));
      OpenAPI3.Model.Enums.EntityEnumeration enu = m_objParent.childEntities();
      while (enu.hasMoreElements()) {
        OpenAPI3.Model.Elements.Entity child = enu.next();
        string childKind = child.getPropertyValue("$registrationClass");
        if (childKind.Equals(m_sShapeType) || childKind.Equals(oppositeType)) {
          OpenAPI3.Model.Elements.Link link = child as OpenAPI3.Model.Elements.Link;
          OpenAPI3.Model.Elements.Entity child1Client = link.Source as OpenAPI3.Model.Elements.Entity;
          OpenAPI3.Model.Elements.Entity child1Supplier = link.Destination as OpenAPI3.Model.Elements.Entity;
          if (child1Client != null && child1Supplier != null) {
            int uniqueSupplierId = supplier.getUniqueName().getID();
            if (uniqueSupplierId.Equals(child1Supplier.getUniqueName().getID())) {
              if (sourceLink) {
                string child1ClientKind = child1Client.getPropertyValue("$registrationClass");
                if ("rc:Attribute".Equals(child1ClientKind)
                  && child1Client.getPropertyValue("$name").Equals(sName)) {
                  return child;
                }
              } else {
                if (client.getUniqueName().getID().Equals(child1Client.getUniqueName().getID())) {
                  return child;
                }
              }
            }
          }
        }
      }

      return null;
    }

    /**
     * Extract entity for link statement.
     */
    private OpenAPI3.Model.Elements.Entity ExtractParticipantId(string sName) {
      // Gives null both when the property is absent and when its value is not a model Entity.
      // Callers treat both cases as a missing participant.
      ITempletStatementProperty stmProp = Statement.getInProperty(sName);
      if (stmProp == null) {
        return null;
      } else {
        return stmProp.Operation.Value.Value as OpenAPI3.Model.Elements.Entity;
      }
    }

    /**
     * Set output values.
     * Actually only element output is supported.
     */
    private void SetOutput() {
      // The created or reused element becomes the context's current entity. If the statement
      // declares an output property "Result", the element is also written into it for later
      // statements.
      Statement.Context.CurrentEntity = m_objCreatedElement;
      ITempletStatementProperty stmProp = Statement.getOutProperty("Result");
      if (stmProp != null) {
        stmProp.Operation.Value.Value = m_objCreatedElement;
      }
    }

    /// <summary>
    /// Writes one property through PropertyFactory unless the metaclass and property pair is
    /// excluded. A negative return is traced as a failure and zero or positive as success.
    /// Exceptions are traced and swallowed, so one rejected property does not stop the others.
    /// </summary>
    private void setElementProperty(string key, string val) {
      if (DontSetProperty(key)) {
        return;
      }
      try {
        int tries = Elrevia.Together.DesignPatterns.Core.Code.PropertyFactory.SetPropertyValue(m_objCreatedElement, key, val);
        if (tries < 0) {
          if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
            Tracer.Trace(Tracer.WARNING, "Cannot set property " + key + "=" + val);
          }
        } else if (tries == 0) {
          if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) {
            Tracer.Trace(Tracer.INFO, "PROP had set", key + "=" + val);
          }
        } else if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) {
          Tracer.Trace(Tracer.INFO, "PROP set", key + "=" + val);
        }
      } catch (Exception e) {
        // The modification is not allowed
        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
          Tracer.Trace(Tracer.WARNING, "Cannot set property " + key + "=" + val, e);
        }
      }
    }

    private void setSciLinkProperty(Elrevia.SCI.SciElement sciElement, string key, string val) {
      try {
        switch (key) {
          case "@directed": {
              if (bool.TrueString.Equals(val) || "1".Equals(val)) {
                val = "True";
              }
              Elrevia.Together.ModelPerformers.Basics.SciUtils.SetLinkDocCommentProperty(sciElement, key, val);
              break;
            }
          case "@label":
          case "@associationAsClass":
          case "@clientRole":
          case "@$clientQualifier":
          case "@supplierRole":
          case "@$supplierQualifier":
          case "@clientCardinality":
          case "@supplierCardinality":
          case "@link":
          case "@stereotype": {
              Elrevia.Together.ModelPerformers.Basics.SciUtils.SetLinkDocCommentProperty(sciElement, key, val);
              break;
            }
        }
      } catch (Exception ex) {
        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
          Tracer.Trace(Tracer.WARNING, ex);
        }
      }
    }

    /// <summary>
    /// Each entry is enclosed in commas so correctCppType can search for ",name," and only match
    /// whole type names.
    /// </summary>
    private static string PRIMITIVE_TYPES = ",void,int,long,float,double,bool,char,";

    /*
     * Unsupported properties create delayed excetion. Just exclude them.
     */
    private bool DontSetProperty(string property) {
      // The exclusion set is built once and shared by all instances. Its keys are the metaclass
      // concatenated directly with the property name. For example, "rc:Attribute" plus "$typeName"
      // gives "rc:Attribute$typeName". The check uses the metaclass after adaptation.
      if (m_htUnsupportedSetProperty == null) {
        m_htUnsupportedSetProperty = new Hashtable();
        m_htUnsupportedSetProperty["rc:Operation$Constructor"] = "";
        m_htUnsupportedSetProperty["rc:Operation$Destructor"] = "";
        m_htUnsupportedSetProperty["rc:Attribute$typeName"] = "";
      }
      return m_htUnsupportedSetProperty.Contains(m_sShapeType + property);
    }

    /**
     * Fill in Template. 
     */
    private void FillTemplate(bool addUnresolved) {
      // Rebuilds the element, reference and link templates from the statement's variable
      // properties. Each value is converted through the metaclass's pattern meta information when
      // available, which also decides whether it may overwrite an existing element's value. Each
      // call starts from empty templates, so the second pass in DoExecute replaces the first.
      Together.DesignPatterns.InternalAPI.Templet.ITempletStatementProperty stmProp;
      Elrevia.Together.OpenAPI3.DesignPatterns.Templet.IPatternMetaMetaclass metaProps = Elrevia.Together.DesignPatterns.MetaInfo.MetaInfoConverter.PatternMetaInfo[m_sShapeType];
      Hashtable htTemplateMetaInfo = new Hashtable();
      if (metaProps != null) {
        // Meta properties are indexed by persistent id, so they are matched by the statement
        // property's name.
        foreach (Elrevia.Together.OpenAPI3.DesignPatterns.Templet.IPatternMetaProperty metaProp in metaProps) {
          htTemplateMetaInfo[metaProp.PersistentId] = metaProp;
        }
      }
      m_arrElementProperties = new StatementTemplate();
      m_arrRefProperties = new StatementTemplate();
      m_arrLinkProperties = new StatementTemplate();

      string overrideName = null;

      // The language stays empty without a parent, so no C++ correction happens then.
      string language = "";
      // Check, whether the parent node even exists.
      if (m_objParent != null) {
        language = m_objParent.getPropertyValue("$language");
      }

      for (int i = 0; i < Statement.InPropertyCount; i++) {
        stmProp = Statement.getInProperty(i);
        // Only variable properties count. "shapetype", "parent" and "client" are consumed
        // elsewhere and never become element properties.
        if ((stmProp.Kind != TempletStatementPropertyKind.Variable)
          || (stmProp.Name.Equals("shapetype"))
          || (stmProp.Name.Equals("parent"))
          || (stmProp.Name.Equals("client"))) { continue; }

        string sPropValue = stmProp.Operation.Value.Value as string;

        bool bIncorrectValue = false;
        // A null value is flagged as unresolved only on the second pass, and only when its
        // expression has source text, so that it can be registered against the now existing
        // element.
        if (sPropValue == null) {
          // If element is newly created resolve try to resolve value without it
          if (addUnresolved) {
            string sourceText = (stmProp.Operation.Value as Together.DesignPatterns.Core.Templet.Compiler.TempletExpression).SourceText;
            if (sourceText != null) {
              if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) {
                Tracer.Trace(Tracer.INFO, "Cannot resolve property " + stmProp.Name, sourceText);
              }
              bIncorrectValue = true;
            }
          }
        }
        Elrevia.Together.OpenAPI3.DesignPatterns.Templet.IPatternMetaProperty metaProp = htTemplateMetaInfo[stmProp.Name] as Elrevia.Together.OpenAPI3.DesignPatterns.Templet.IPatternMetaProperty;
        bool canOverwrite = false;
        if (metaProp != null) {
          sPropValue = metaProp.GetInternalValue(sPropValue);
          canOverwrite = metaProp.CanOverwrite;
        }
        if ((!stmProp.Name.Equals("parent")) && (!stmProp.Name.Equals("client"))) {
          bool isLinkAttribute = false;
          // A "link." prefix routes the rest of the name, after its five characters, to the link
          // template used for SCI link properties.
          if (stmProp.Name != null && stmProp.Name.StartsWith("link.")) {
            isLinkAttribute = true;
          }
          string propertyName;
          if (isLinkAttribute) {
            propertyName = Elrevia.Together.DesignPatterns.Core.Templet.Compiler.CompilerTables.GetElementPropertyName(stmProp.Name.Substring(5));
          } else {
            propertyName = Elrevia.Together.DesignPatterns.Core.Templet.Compiler.CompilerTables.GetElementPropertyName(stmProp.Name);
          }
          // The name is held back for FillTemplate_Name, which may parse a signature out of it.
          // Names given to constructors and destructors are dropped, so those elements keep the
          // model's own naming.
          if (("$name".Equals(propertyName))) {
            if (!"rc:Constructor".Equals(m_sShapeType) && !"rc:Destructor".Equals(m_sShapeType)) {
              overrideName = sPropValue;
            }
          } else if (propertyName != null) {
            // C++ type corrections run before routing, so link, reference and element values all
            // receive them.
            if ("cpp".Equals(language)) {
              sPropValue = correctCppTypes(propertyName, sPropValue);
            }
            if (isLinkAttribute) {
              m_arrLinkProperties.Add(propertyName, sPropValue, canOverwrite);
            } else if (("background_color".Equals(propertyName)) || ("foreground_color".Equals(propertyName))
                  || ("positions".Equals(propertyName)) || ("UserSize".Equals(propertyName)) || ("location_set_by_user".Equals(propertyName))
                  || ("$circleView".Equals(propertyName))) {
              m_arrRefProperties.Add(propertyName, sPropValue);
            } else {
              m_arrElementProperties.Add(propertyName, sPropValue, canOverwrite);
              if (bIncorrectValue) {
                Statement.Context.AddUnresolvedProperty(m_objCreatedElement, stmProp, propertyName);
              }
            }
          }
        }
      }

      // The name is processed before the subroutine rule, so a return type parsed from a signature
      // is already in the template when that rule checks it.
      FillTemplate_Name(overrideName);
      FillTemplate_EnsureVoidReturnTypeIsAccompaniedBySubroutineFlag();
    }

    /// <summary>
    /// Applies only to operation kinds whose parent language is "vbnet" or "delphi". An empty
    /// return type or "void", compared without regard to case, becomes a null "$typeName" plus
    /// "$issubroutine" "True". Any other type gets a null "$issubroutine".
    /// </summary>
    private void FillTemplate_EnsureVoidReturnTypeIsAccompaniedBySubroutineFlag() {
      // For C#, VB.NET and Delphi, if the language is not set and the return type
      // is unset, we should make the operation a subroutine (or set the $issubroutine flag
      // for maximum backwards compatibility).
      if ("rc:Operation".Equals(m_sShapeType)
              || "rc:design:Operation".Equals(m_sShapeType) || "rc:design:Operation20".Equals(m_sShapeType)) {

        string language = m_objParent.getPropertyValue("$language");
        if ("vbnet".Equals(language) || "delphi".Equals(language)) {
          string returnType = m_arrElementProperties.GetValue("$typeName");
          if (String.IsNullOrEmpty(returnType) || returnType.Equals("void", StringComparison.InvariantCultureIgnoreCase)) {
            m_arrElementProperties.Add("$typeName", (string)null);
            m_arrElementProperties.Add("$issubroutine", true.ToString());
          } else {
            m_arrElementProperties.Add("$issubroutine", (string)null);
          }
        }
      }
    }

    /// <summary>
    /// A null name adds nothing, so the template then has no "$name". A plain name is added as is.
    /// A name with "(", ":" or "&lt;" after its first character is treated as a signature. For
    /// example, "run(int)" is parsed, while "(x)" is kept unchanged.
    /// </summary>
    private void FillTemplate_Name(string name) {
      if (name == null) {
        return;
      }

      if ((name.IndexOf("(") > 0) || (name.IndexOf(":") > 0)
        || (name.IndexOf("<") > 0)) {

        string language = m_objParent.getPropertyValue("$language");
        if ("rc:Operation".Equals(m_sShapeType)
              || "rc:design:Operation".Equals(m_sShapeType) || "rc:design:Operation20".Equals(m_sShapeType)) {
          // For operations, the signature provides the return type, parameter text, generic
          // parameters and constraints, and the bare name, which becomes "$name". Each part is
          // added only when the signature found one.
          Elrevia.Together.DesignPatterns.Model.Utils.Signature sig = new Elrevia.Together.DesignPatterns.Model.Utils.Signature(m_objParent, name);
          if (sig.Type != null) {
            m_arrElementProperties.Add("$typeName", sig.Type);
          }
          // The subroutine rule is applied again here, because the signature may have just
          // supplied a return type.
          if (language == "vbnet" || language == "delphi") {
            string returnType = m_arrElementProperties.GetValue("$typeName");
            if (String.IsNullOrEmpty(returnType) || returnType.Equals("void", StringComparison.InvariantCultureIgnoreCase)) {
              m_arrElementProperties.Add("$typeName", (string)null);
              m_arrElementProperties.Add("$issubroutine", true.ToString());
            } else {
              m_arrElementProperties.Add("$issubroutine", (string)null);
            }
          }
          string parameters = sig.ParamsText;
          if (parameters != null) {
            m_arrElementProperties.Add("$Params", parameters);
          }
          if (sig.Template != null) {
            m_arrElementProperties.Add("$generic_parameters_text", sig.Template);
          }
          if (sig.Constraint != null) {
            m_arrElementProperties.Add("$generic_constraints_text", sig.Constraint);
          }
          name = sig.Name;
        } else if ("rc:Class".Equals(m_sShapeType)) {
          // Normalize the Class name and update attributes
          Elrevia.SCI.SciClass deinstClass = null;
          try {
            deinstClass = Elrevia.Together.DesignPatterns.Model.Utils.NameUtil.FindDeinstantiatedClass(m_objParent, name);
          } catch (Exception) { }
          if (deinstClass != null) {
            name = deinstClass.QualifiedName;
          } else {
            Elrevia.SCI.SciTemplate sciTemplate = Elrevia.Together.DesignPatterns.Model.Utils.SciNames.CheckClassName(m_objParent, name) as Elrevia.SCI.SciTemplate;
            if (sciTemplate != null) {
              string templateParamNames = Elrevia.Together.DesignPatterns.Model.Utils.Signature.GetTemplateParameters(sciTemplate);
              if (templateParamNames != null) {
                m_arrElementProperties.Add("$generic_parameters_text", templateParamNames);
              }
              templateParamNames = Elrevia.Together.DesignPatterns.Model.Utils.Signature.GetTemplateConstraint(sciTemplate);
              if (templateParamNames != null) {
                m_arrElementProperties.Add("$generic_constraints_text", templateParamNames);
              }
              // The template's qualified name is used only when the given name was itself
              // qualified, meaning it had a dot after the first character.
              if (name.IndexOf(".") > 0) {
                name = sciTemplate.QualifiedName;
              } else {
                name = sciTemplate.Name;
              }
            }
          }
        }
      }
      m_arrElementProperties.Add("$name", name);
    }

    /// <summary>
    /// Rewrites a C++ "$usinglist" value, one include per line; other keys and other languages pass
    /// through unchanged. Entries in angle brackets are kept verbatim. Square-bracketed entries
    /// keep their brackets around the rewritten name. Otherwise a ".h" suffix and trailing dots or
    /// line breaks are removed, and the name is looked up in the model. Every emitted line ends
    /// with "\n", and blank lines are dropped.
    /// </summary>
    string CorrectCppUsings(string key, string value) {
      string language = "";
      if (m_objParent != null) { language = m_objParent.getPropertyValue("$language"); }
      if (!"cpp".Equals(language) || key != ("$usinglist")) {
        return value;
      }
      System.Text.StringBuilder sbResult = new System.Text.StringBuilder();
      foreach (string it in value.Split('\n')) {
        string sIter = it.Trim();
        if (sIter.Length == 0) {
          continue; // empty string
        }
        string fileName = sIter;
        OpenAPI3.Model.Elements.Entity dm = null;
        bool gl = false;
        try {
          if (fileName.StartsWith("<") && fileName.EndsWith(">")) {
            sbResult.Append(fileName + "\n");
            continue;
          }
          if (fileName.StartsWith("[") && fileName.EndsWith("]")) {
            gl = true;
            fileName = fileName.Trim(new char[] { '[', ']', ' ', '\t' });
          }
          int i = fileName.LastIndexOf(".h");
          if (i > 0) {
            fileName = fileName.Substring(0, i).Trim();
          }
          fileName = fileName.Trim(new char[] { '.', '\r', '\n' });
          dm = Elrevia.Together.DesignPatterns.Core.Code.SciModelBridge.FindSciElement(fileName, m_objParent);
          if (dm == null) {
            if (gl) { sbResult.Append("["); }
            sbResult.Append(fileName + ".h");
            if (gl) { sbResult.Append("]"); }
            sbResult.Append("\n");
            continue;
          }
          // A model element with that name is replaced by the file name of its "$file", after the
          // last backslash. For example, "[Widget.h]" becomes "[widget_impl.h]" when Widget is
          // defined in "src\widget_impl.h".
          string definingFile = dm.getPropertyValue("$file");
          int idx = definingFile.LastIndexOf("\\");
          if (idx >= 0) {
            definingFile = definingFile.Substring(idx + 1);
          }
          if (gl) { sbResult.Append("["); }
          sbResult.Append(definingFile);
          if (gl) { sbResult.Append("]"); }
          sbResult.Append("\n");
        } catch (Exception) {
          // A lookup that throws is treated like an unknown element, and the entry is written back
          // as name plus ".h".
          if (gl) { sbResult.Append("["); }
          sbResult.Append(fileName + ".h");
          if (gl) { sbResult.Append("]"); }
          sbResult.Append("\n");
        }
      }
      return sbResult.ToString();
    }

    /// <summary>
    /// Static, so renames recorded by one executor are visible to every later executor until reset
    /// replaces the table. Keys are parent "$name" values; each value maps a requested name to the
    /// name the model actually assigned.
    /// </summary>
    private static Hashtable m_htChangedNamesInParents = null;
    /// <summary>
    /// Built lazily by DontSetProperty and shared by all instances.
    /// </summary>
    private static Hashtable m_htUnsupportedSetProperty = null;
    /// <summary>
    /// Set by setupContainer. It is null until then, so helpers that dereference it rely on
    /// setupContainer having succeeded.
    /// </summary>
    private OpenAPI3.Model.Elements.Entity m_objParent;
    /// <summary>
    /// The metaclass after the constructor and destructor specialisation and parent adaptation.
    /// Every lookup and creation branch compares against it.
    /// </summary>
    private string m_sShapeType;
    /// <summary>
    /// Cleared at the start of each DoExecute, then set by lookup or creation; the second template
    /// pass reads it to register unresolved properties.
    /// </summary>
    private OpenAPI3.Model.Elements.Entity m_objCreatedElement;
    /// <summary>
    /// The diagram reference chosen by getElementReference. It is null when none could be found or
    /// added.
    /// </summary>
    private OpenAPI3.Model.Elements.Reference m_objCreatedReference;
    /// <summary>
    /// The name used in the last creation template. It may be incremented by NextName, and
    /// DoExecute adds it to the element properties.
    /// </summary>
    private string m_sName;
    /// <summary>
    /// Properties written to the element itself, keyed by model property name.
    /// </summary>
    private StatementTemplate m_arrElementProperties;
    /// <summary>
    /// Diagram presentation values (colors, positions, size, circle view) applied to the reference.
    /// </summary>
    private StatementTemplate m_arrRefProperties;
    /// <summary>
    /// "link." properties applied through SCI as link doc-comment properties.
    /// </summary>
    private StatementTemplate m_arrLinkProperties;
  }
}
