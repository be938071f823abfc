/*
 * Presents one logical class that may be declared across several SourceClassPart pieces, such as
 * regions or header and source files, as a single SciClass. Members, nested classes, inheritances,
 * tags, constraints and generic parameters are assembled by walking classParts. Edits such as
 * renames, property changes and template text are pushed into every part and then reported to the
 * project's current change. The implements and extends lists are built lazily and cached, and the
 * caches are dropped whenever a part is added or removed or the class is marked deleted. The
 * nested helper types wrap per-part objects into one view, and many of them read from
 * classParts[0], so they expect at least one part.
 */
using System.Collections.Generic;
using Elrevia.SCI.Impl.Common.Source;
using System.Collections;
using Elrevia.SCI.Impl.Common.Instantiations;
using System;
using System.Text;
using Elrevia.SCI.Ext;
using Elrevia.SCI.Impl.Common.NonSource;
using System.IO;

namespace Elrevia.SCI.Impl.Common {
  /// <summary>
  /// Implementation of a source class (struct, interface, etc) which can be split between regions and header/source files.
  /// </summary>
  public abstract class SourceClass : VirtualElement, SciClass, SciTemplateEx {

    /// <summary>
    /// The list of parts of the class (in the sense in which one can split the class between regions/header files).
    /// </summary>
    protected internal List<SourceClassPart> classParts = new List<SourceClassPart>();
    /// <summary>
    /// Holds the Kind from just before a part is removed, because Kind normally reads
    /// classParts[0]; the Kind getter returns this value once isDeleted is set.
    /// </summary>
    private SciElementKind oldkind;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="name"> The name of the class </param>
    /// <param name="parent"><see cref="VirtualElement"/> The class </param>
    /// <param name="project"><see cref="SourceProject"/> The project containing this class</param> 
    public SourceClass(string name, VirtualElement parent, SourceProject project)
      : base(name, parent, project) {
    }

    /// <summary>
    /// Disposes each part before clearing the list, then sets the list and both inheritance caches
    /// to null; members that walk classParts must not be called after this.
    /// </summary>
    public override void Dispose() {
      foreach (SourceClassPart part in classParts)
        part.Dispose();
      classParts.Clear();
      classParts = null;
      if (inheritances_implement != null)
        this.inheritances_implement.Clear();
      this.inheritances_implement = null;
      if (this.inheritances_extend != null)
        this.inheritances_extend.Clear();
      this.inheritances_extend = null;
      base.Dispose();
    }


    /// <summary>
    /// Adds a class declaration to the class. Can be seen as an addition of a class part, which can be a region or a source header file.
    /// </summary>
    /// <param name="cp">A part of class to be added.</param>
    internal void AddClassDeclaration(SourceClassPart cp) {

      // The part is linked back to this class before it joins the list; the cached inheritance
      // lists are then dropped, because the new part may bring base-type entries of its own.
      cp.SetCorrespondingClass(this);
      classParts.Add(cp);
      DropInheritances();
    }

    /// <summary>
    /// Removes a class declaration to the class. Can be seen as a removal of a class part, which can be a region or a source header file.
    /// </summary>
    /// <param name="cp"> A part of class to be deleted.</param>
    internal void RemoveClassDeclaration(SourceClassPart cp) {
      // Kind is saved before the list shrinks, since Kind reads the first part; when the last part
      // goes, the class reports itself deleted to the project change and leaves its parent's child
      // list.
      oldkind = Kind;
      classParts.Remove(cp);
      if (classParts.Count == 0) {
        project.CurrentProjectChange.FixDeleted(this);
        parent.ChildVirtualElements.Remove(this);
      }
      DropInheritances();
    }

    /// <summary>
    /// Returns the member and nested members of the class, in the form of a list of <see cref="VirtualElement"/>
    /// </summary>
    internal override IList ChildVirtualElements {
      get {
        // Children are built only when the base container is still null; later calls return the
        // cached container.
        if (base.ChildVirtualElements == null) {
          // The base container is initialized before the parts contribute, so a later call sees it
          // as non-null and returns the cached children without rebuilding.
          InitializeChildContainer();
          ArrayList virtualElements = new ArrayList();
          foreach (SourceClassPart classPart in this.classParts) {
            // Each part first registers its nested classes with this class and then appends its
            // members to the local list; that list is read only to refresh every member's
            // signature after all parts have contributed.
            classPart.AddClassCorrespondingClassesTo(this);
            classPart.AddMembersTo(virtualElements);
          }
          foreach (SourceMember member in virtualElements)
            member.UpdateSig();
        }
        return base.ChildVirtualElements;
      }
    }
    /// <summary>
    /// After the base marks the class deleted, the cached Inheritance objects are also marked
    /// deleted, so their ReferencedElement returns null from then on.
    /// </summary>
    public override void MarkDeleted() {
      base.MarkDeleted();
      DropInheritances();
    }

    /// <summary>
    /// Returns The parts (regions/headers/etc) of the class.
    /// </summary>
    public List<SciClassPart> Parts {
      get {
        // Builds a new list on each call, so callers that add to or remove from it leave
        // classParts unchanged.
        List<SciClassPart> lisp = new List<SciClassPart>();
        foreach (SciClassPart part in classParts)
          lisp.Add(part);
        return lisp;
      }
    }
    protected override SciScope GetContainingScope() {
      // The scope comes from the first part; with no parts, the List indexer throws
      // ArgumentOutOfRangeException.
      return classParts[0].ContainingScope;
    }
    protected override string GetName() {
      if (name == null)
        return null;
      // Removes the generic-arity suffix, so "Map<2>" gives "Map"; idx > 0 means a name that
      // starts with '<' is returned whole.
      int idx = name.IndexOf('<');
      if (idx > 0)
        return name.Substring(0, idx);
      return name;
    }

    /// <summary>
    /// Returns the parsed parameter nodes, or null when the text is rejected; GenericParameterList
    /// treats null as a refusal in both SetText and CanSetText.
    /// </summary>
    protected internal abstract IEnumerable ParseTemplateParametersText(string value);

    /// <summary>
    /// Creates an empty class of the concrete type under the given parent; Copy and Paste then fill
    /// it by adding copied or pasted parts through AddClassDeclaration.
    /// </summary>
    protected abstract SourceClass CloneTo(VirtualElement p, SourceProject project);


    /// <summary>
    /// Returns an id corresponding to the specialization of the class as specified by the list of types.
    /// </summary>
    /// <param name="parameters">The list of specializations types </param>
    /// <returns><see cref="SciTemplateInstantiation"/> The id </returns>
    SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner, IEnumerable<SciType> parameters) {
      return new ClassInstantiation(owner, this, parameters);
    }

    /// <summary>
    /// Returns an id specified by the elements contained in it.
    /// </summary>
    /// <param name="elements">The elements specialized by the id</param>
    /// <returns><see cref="SciTemplateInstantiation"/> The id build after the elements.</returns>
    SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner, IEnumerable<SciElement> elements) {
      // Each element is wrapped as a TypeOnRE, and each type's owner is set only after the
      // ClassInstantiation exists, because the instantiation itself is that owner.
      ArrayList types = new ArrayList();
      foreach (SciElement e in elements) {
        TypeOnRE type = new TypeOnRE(e);
        types.Add(type);
      }
      ClassInstantiation i = new ClassInstantiation(owner, this, types);
      foreach (TypeOnRE type in types)
        type.SetOwner(i);
      return i;

    }

    protected override SciElement doMoveTo(SciContainer to) {
      // The updater records references before Cut removes this class; Paste returns the new
      // element, and AfterMove points the recorded references at that result.
      OnMoveReferenceUpdater updater = new OnMoveReferenceUpdater(this);
      updater.BeforeMove();

      SciObject obj = Cut();
      SciElement result = (SciElement)to.Paste(obj, null, true);

      updater.AfterMove(result);
      return result;
    }

    /// <summary>
    /// This default returns null, so TemplateParametersConstraintsList.CanSetText refuses every
    /// text unless a subclass overrides the parser.
    /// </summary>
    protected internal virtual INode ParseTemplateParametersConstraintsText(string value) {
      return null;
    }

    protected override bool CanSetName(string newName) {
      // ChangeName keeps the generic suffix, so for a class "Map<2>", the new name "Map" maps to
      // the current name and is accepted at once; any other name must be accepted by every part
      // and then by the base.
      if (ChangeName(newName, name).Equals(name))
        return true;
      foreach (SourceClassPart classPart in classParts)
        if (!classPart.CanSetName(newName))
          return false;
      return base.CanSetName(newName);
    }

    protected override void SetName(string newName) {
      // Same no-op check as CanSetName: renaming "Map<2>" to "Map" changes nothing and returns
      // early.
      if (ChangeName(newName, name).Equals(name))
        return;

      // The old name is mangled the way file names are matched later, so "List<1>" becomes
      // "List_1_"; the qualified name is also captured before any change so the rename can be
      // reported against it.
      string oldName = name.Replace("<", "_");
      oldName = oldName.Replace(">", "_");
      string fqn = GetQualifiedName();

      // The renamer is built while the old name still stands, so it can find the existing
      // references; each reference that is an element is cached under its old name before anything
      // changes.
      bool doRename = !project.getSciPolicy().ReferenceRenameDisabled;
      ReferenceRenamer renamer = null;
      if (doRename) {
        renamer = new ReferenceRenamer(this);
        foreach (SciReference reference in renamer.References)
          if (reference is SciElement)
            project.CurrentProjectChange.AddToOldNameCache((SciElement)reference);
      }


      // The parts receive the language's verbatim form of the new name, while the name field keeps
      // the plain new name plus the old generic suffix.
      string verbatimName = project.Helper.LanguageType.ToVerbatimForm(newName);
      foreach (SourceClassPart classPart in classParts)
        classPart.SetName(verbatimName);
      name = ChangeName(newName, name);

      if (project != null) {
        project.CurrentProjectChange.FixRename(this, fqn);
      }
      // Stamping each cached inheritance advances its TimeStamp, so holders of those objects can
      // see that the inheriting class changed.
      if (inheritances_extend != null)
        foreach (IStampable si in inheritances_extend)
          si.Stamp();
      if (inheritances_implement != null)
        foreach (IStampable si in inheritances_implement)
          si.Stamp();

      // References are rewritten only after the parts, the name field and the project change all
      // carry the new name.
      if (doRename)
        renamer.Do();


      TryRenameFiles(oldName, null);
    }

    private void TryRenameFiles(string oldName, string newName) {
      // Only parts whose file name without extension equals the mangled old name get a new file
      // name; for example, with "Foo<1>" renamed to "Bar", a part in "Foo_1_.cs" gets its file
      // Name set to "Bar_1_", and parts in other files are left alone.
      foreach (SciClassPart part in classParts) {
        string fileName = part.ContainingFile.Name;
        string nameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(fileName);

        if (nameWithoutExtension == oldName) {
          // Reads the name field, which SetName has already updated, so the file takes the new
          // class name with '<' and '>' turned into underscores.
          part.ContainingFile.Name = name.Replace("<", "_").Replace(">", "_");
        }

      }
    }

    internal void ChangeParamCount(int count) {
      // Rebuilds the arity suffix from the given count: "Map<2>" with count 3 gives "Map<3>", and
      // with count 0 gives "Map".
      StringBuilder str = new StringBuilder();
      int idx = name.IndexOf('<');
      if (idx > 0)
        str.Append(name.Substring(0, idx));
      else
        str.Append(name);
      if (count > 0) {
        str.Append("<").Append(count).Append(">");
      }
      name = str.ToString();
    }

    private static string ChangeName(string newName, string oldName) {
      // Moves the old generic suffix onto the new name: old "Map<2>" and new "Dict" give
      // "Dict<2>"; old "Foo" and new "Bar" give "Bar".
      int idx = oldName.IndexOf('<');
      if (idx > 0) {
        string gpart = oldName.Substring(idx);
        oldName = newName + gpart;
      } else {
        oldName = newName;
      }
      return oldName;
    }

    protected override bool CanDelete() {
      return true;
    }

    protected override SciTagList GetTagList() {
      return new TagList(this);
    }

    internal override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly) {
      // Visits in a fixed order: the implements list, the extends list, the virtual children, the
      // source elements of every part, and, only when declarations are not the only target,
      // constraints and attributes.
      foreach (SciInheritance impl in GetInheritances(true)) { visitor.Invoke(impl); }   // implement list

      foreach (SciInheritance ext in GetInheritances(false)) { visitor.Invoke(ext); }   // extend list

      foreach (VirtualElement e in ChildVirtualElements) { e.Visit(visitor, inDeclarationsOnly); }   // virtual child elements
      // Source elements from all parts are collected first and then visited, so each part's
      // elements are reached once through its own AddElementsTo.
      ArrayList allObjects = new ArrayList();
      foreach (SourceClassPart cp in classParts) { cp.AddElementsTo(allObjects); }   
      foreach (SourceElement so in allObjects) { so.Visit(visitor, inDeclarationsOnly); }   // source child elements

      if (inDeclarationsOnly == false) {
        // Only constraint items of the type kind name another element, so only those are handed to
        // the visitor.
        foreach (SciTemplateParameterConstraint constraint in GetConstraintsList().Constraints) {
          foreach (SciTemplateConstraintItem item in constraint.ConstraintItems) {
            if (item.Kind == SciTemplateConstraintItemKind.SCI_TEMPLATE_CONSTRAINT_ITEM_KIND_TYPE)
              visitor.Invoke(item);
          }
        }

        // class attributes

        SciLanguageHelper helper = AsSciClass.Project.GetLanguageHelper();
        foreach (SourceObject se in classParts) {
          // The attribute sections of each part form a chain: the first comes from the part, and
          // each next one from the previous section, until the helper returns null. Every
          // attribute's class reference and each of its argument expressions are visited.
          var attrSection = helper.GetAttributeSection(se, true);
          while (attrSection != null) {
            foreach (SciClrAttribute attr in attrSection.Attributes) {
              visitor.Invoke(attr.AttributeClassRef);
              var argumentList = attr.ArgumentList;
              if (argumentList != null) {
                foreach (SciExpression expr in argumentList.Expressions) {
                  expr.VisitReferences(visitor);
                }
              }
            }
            attrSection = helper.GetAttributeSection(attrSection, true);
          }
        }
      }
    }

    private SciTemplateParameterConstraintsList GetConstraintsList() {
      // A new list object is returned on each call; it gathers its constraints from the parts each
      // time they are read.
      return new TemplateParametersConstraintsList(this);
    }
    public override SciProperties GetProperties() {
      return new Properties(this);
    }

    protected internal virtual void resolveColision(SciContainer container) {
      // Renames the class to the first name that GuessNameAfterPaste finds free in the target
      // container.
      SetName(GuessNameAfterPaste(container));
    }

    protected override SciObject Copy() {
      // The clone starts without a parent, and each part is copied and attached through
      // AddClassDeclaration, so the copied parts point back to the new class.
      SourceClass back = CloneTo(null, this.project);
      foreach (SourceClassPart classPart in classParts) {
        SourceClassPart newPart = (SourceClassPart)classPart.Copy();
        back.AddClassDeclaration(newPart);
      }
      return back;
    }

    protected override SciObject Cut() {
      // The copy is taken before Delete runs, so the returned object keeps the class contents
      // after the original is gone.
      SciObject back = Copy();
      Delete();
      return back;
    }

    protected override void Delete() {
      // Every stampable member is marked deleted first, while the parts still exist to list them.
      foreach (object o in AsSciContainer.Objects) {
        IStampable st = o as IStampable;
        if (st != null) {
          st.MarkDeleted();
        }
      }

      // Walks a copy of the part list, so the loop stays valid even if deleting a part changes
      // classParts; after that the class leaves its parent and the deletion is reported.
      foreach (SourceClassPart s in new ArrayList(classParts))
        s.Delete();
      parent.RemoveChild(this);
      project.CurrentProjectChange.FixDeleted(this);
    }

    /// <summary>
    /// Describes the class kind (interface, struct, etc).
    /// </summary>
    protected internal override SciElementKind Kind {
      get {
        // After deletion, the part list may be empty, so the saved kind is returned; a live class
        // with no parts reports SCI_KIND_UNKNOWN.
        if (isDeleted)
          return oldkind;
        if (classParts.Count > 0) {
          return classParts[0].kind;
        }
        return SciElementKind.SCI_KIND_UNKNOWN;
      }
    }

    protected override SciFile GetContainingFile() {
      // A single containing file exists only with exactly one part; zero parts and several parts
      // both throw.
      if (classParts.Count == 1)
        return classParts[0].file;
      else {
        throw new Exception("Could not return containing file because there are several parts");
      }
    }

    public string GuessNameAfterPaste(SciContainer container) {
      string name = GetName();
      // Keeps generating automatic names from the plain name until one is free in the container
      // under the project's name comparison.
      while (!SourceUtil.IsSafeClassName(name, this, container, project.NameComparator)) {
        name = SourceUtil.NextAutomaticName(name);
      }
      return name;
    }

    protected override SciTextPositions GetTextPositions() {
      // Exact positions come from the part only when there is a single part; otherwise the base
      // positions are used.
      if (classParts.Count == 1)
        return classParts[0].GetPositions();
      else
        return base.GetTextPositions();
    }

    protected virtual bool CanPasteInheritance(SciObject obj, SciObject anchor, bool before, bool isImplements) {
      // A reference with no resolved element is accepted. Interfaces and typedefs are accepted,
      // classes only when they are not value types, and every other kind is refused; in the end,
      // every part must be writable.
      SciInheritance inheritance = (SciInheritance)obj;
      SciElement referencedElement = inheritance.ReferencedElement;
      if (referencedElement != null) {
        switch (referencedElement.Kind) {
          case SciElementKind.SCI_KIND_INTERFACE:
            break;      // OK.
          case SciElementKind.SCI_KIND_TYPEDEF:
            // typedef classes can be used like C# base classes 
            break;
          case SciElementKind.SCI_KIND_CLASS:
            if (referencedElement.SciProperties[SciProperty.SCI_PROPERTY_KIND_VALUE_TYPE])
              return false;
            break;
          default:
            return false;
        }
      }
      return !IsPartsReadOnly();
    }

    private bool IsPartsReadOnly() {
      // True as soon as one part is read-only; a class with no parts counts as writable.
      foreach (SourceClassPart part in classParts) {
        if (part.ReadOnly) return true;
      }
      return false;
    }

    protected virtual bool CanPaste(SciObject obj, SciObject anchor, bool before) {
      if (IsPartsReadOnly()) return false;
      SciElement element = (SciElement)obj;
      // The first switch applies rules for this class's kind. Delegate, enumerator and interface
      // cases decide at once, and any other kind not listed also returns true at once; union,
      // struct and class fall through to the general checks below.
      switch (Kind) {
        case SciElementKind.SCI_KIND_UNION:
          // A union accepts a constructor only while none is present in its members, and never
          // accepts a destructor.
          if (element.Kind == SciElementKind.SCI_KIND_CONSTRUCTOR) {
            // only 1 constructor is allowed here
            foreach (SciElement mem in GetAllObjects()) {
              if (mem.Kind == SciElementKind.SCI_KIND_CONSTRUCTOR)
                return false;
            }
          }
          if (element.Kind == SciElementKind.SCI_KIND_DESTRUCTOR) {
            return false;
          }
          break;
        case SciElementKind.SCI_KIND_STRUCT:
          if (element.Kind == SciElementKind.SCI_KIND_DESTRUCTOR) {
            // a struct can not have a destructor
            return false;
          }
          break;
        case SciElementKind.SCI_KIND_CLASS:
          break;  // classes can paste anything
        case SciElementKind.SCI_KIND_DELEGATE:
          // A delegate accepts only arguments.
          if (element.Kind == SciElementKind.SCI_KIND_ARGUMENT)
            return true;
          return false;
        case SciElementKind.SCI_KIND_ENUMERATOR:
          // An enumerator accepts fields, static fields and enum constants, and nothing else.
          switch (element.Kind) {
            case SciElementKind.SCI_KIND_FIELD:
            case SciElementKind.SCI_KIND_STATIC_FIELD:
            case SciElementKind.SCI_KIND_ENUM_CONSTANT:
              return true;
            default:
              return false;
          }
        case SciElementKind.SCI_KIND_INTERFACE:
          // An interface accepts only the listed kinds; constructors and destructors are refused
          // here.
          switch (element.Kind) {
            case SciElementKind.SCI_KIND_CLASS:
            case SciElementKind.SCI_KIND_STRUCT:
            case SciElementKind.SCI_KIND_INTERFACE:
            case SciElementKind.SCI_KIND_DELEGATE:
            case SciElementKind.SCI_KIND_METHOD:
            case SciElementKind.SCI_KIND_STATIC_METHOD:
            case SciElementKind.SCI_KIND_FIELD:
            case SciElementKind.SCI_KIND_PROPERTY:
            case SciElementKind.SCI_KIND_ARGUMENT:
            case SciElementKind.SCI_KIND_STATIC_FIELD:
            case SciElementKind.SCI_KIND_ENUM_CONSTANT:
              return true;
            default:
              return false;
          }
        default:
          return true;
      }

      // Reached only for union, struct and class; a second destructor is refused because one
      // already exists among the members.
      if (element.Kind == SciElementKind.SCI_KIND_DESTRUCTOR) {
        // a class can have only 1 destructor
        foreach (SciElement mem in GetAllObjects()) {
          if (mem.Kind == SciElementKind.SCI_KIND_DESTRUCTOR)
            return false;
        }
      }
      // The general list excludes enum constants, so a class, struct or union refuses them even
      // though the first switch let them through.
      switch (element.Kind) {        // check general rules
        case SciElementKind.SCI_KIND_CLASS:
        case SciElementKind.SCI_KIND_STRUCT:
        case SciElementKind.SCI_KIND_INTERFACE:
        case SciElementKind.SCI_KIND_DELEGATE:
        case SciElementKind.SCI_KIND_METHOD:
        case SciElementKind.SCI_KIND_STATIC_METHOD:
        case SciElementKind.SCI_KIND_FIELD:
        case SciElementKind.SCI_KIND_PROPERTY:
        case SciElementKind.SCI_KIND_ARGUMENT:
        case SciElementKind.SCI_KIND_STATIC_FIELD:
        case SciElementKind.SCI_KIND_CONSTRUCTOR:
        case SciElementKind.SCI_KIND_DESTRUCTOR:
        case SciElementKind.SCI_KIND_UNION:
          break;
        default:
          return false;
      }
      return true;
    }

    protected IEnumerable GetAllObjects() {
      // Returns a new list that holds the virtual children first, which triggers their lazy build,
      // and then every part's source elements.
      ArrayList al = new ArrayList(ChildVirtualElements);
      foreach (SourceClassPart classPart in classParts) {
        classPart.AddElementsTo(al);
      }
      return al;
    }

    private SciNamespace ContainingNamespace {
      get {
        // Walks up the parent chain and returns the nearest ancestor that is a namespace, or null
        // when none exists.
        VirtualElement parent = this;
        while ((parent = parent.parent) != null) {
          if (parent is SciNamespace) {
            return (SciNamespace)parent;
          }
        }
        return null;
      }
    }

    public IEnumerable GetDeclaredElements() {
      return GetAllObjects();
    }

    public SciClass GetContainingClass() {
      return parent as SciClass;
    }

    protected virtual void DeleteInheritance(Inheritance si) {
      // The inheritance is removed from both caches first, then each per-part declaration is
      // deleted, and finally the deletion is reported.
      InheritanceDeleted(si);
      foreach (SciInheritance sci in si.parts)
        sci.Delete();
      project.CurrentProjectChange.FixDeleted(si);
    }

    protected virtual SciInheritance PasteInheritance(SciObject obj, SciObject anchor, bool before, bool isImplements) {
      // The first part of the pasted inheritance serves as the template, and it is pasted into
      // every class part; the results are merged into one Inheritance. It is added to a cache only
      // when that cache is already built; a null cache is rebuilt from the parts on its next read.
      Inheritance result = new Inheritance(this);
      SciInheritance psi = ((Inheritance)obj).parts[0];
      foreach (SourceClassPart sp in classParts) {
        SciInheritance si = sp.PasteInheritance(psi, anchor, before, isImplements);
        result.AddPart(si);
      }
      if (isImplements) {
        if (inheritances_implement != null)
          inheritances_implement.Add(result);
      } else { // extends
        if (inheritances_extend != null)
          inheritances_extend.Add(result);
      }
      return result;
    }

    private List<SciInheritance> createInheritances(bool isImplements) {
      List<SciInheritance> back = new List<SciInheritance>();
      // The map groups declarations by referenced element, so a base "Foo" listed in two parts
      // becomes one Inheritance with two parts.
      Dictionary<SciElement, Inheritance> map = new Dictionary<SciElement, Inheritance>();
      foreach (SourceClassPart part in classParts) {
        foreach (SourceInheritance sciBase in part.inheritances) {
          // Keeps an entry only when its extends status differs from the requested implements
          // flag, so each entry goes to exactly one of the two lists.
          if (project.Helper.Identification.isExtends(sciBase, this.Kind) != isImplements) {
            SciElement element = sciBase.GetReferencedElement();
            if (element != null) {
              Inheritance result;
              if (!map.TryGetValue(element, out result)) {
                result = new Inheritance(this);
                map.Add(element, result);
                if (element.Kind == SciElementKind.SCI_KIND_CLASS) back.Add(result);
                else back.Add(result);
              }
              result.AddPart(sciBase);
            } else {
              // An entry with no resolved element cannot be grouped, so it gets an Inheritance of
              // its own.
              Inheritance res = new Inheritance(this);
              res.AddPart(sciBase);
              back.Add(res);
            }
          }
        }
      }
      return back;
    }

    protected List<SciInheritance> GetInheritances(bool isImplements) {
      // Each list is built on first request and cached; DropInheritances sets it back to null so
      // the next call rebuilds it from the parts.
      if (isImplements) {
        if (this.inheritances_implement == null)
          this.inheritances_implement = createInheritances(isImplements);
        return this.inheritances_implement;
      } else {
        if (this.inheritances_extend == null)
          this.inheritances_extend = createInheritances(isImplements);
        return this.inheritances_extend;
      }
    }
    internal void DropInheritances() {
      // Each cached inheritance is marked deleted before the cache is discarded, so objects
      // already handed out report themselves deleted.
      if (inheritances_implement != null) {
        foreach (IStampable s in inheritances_implement) {
          s.MarkDeleted();
        }
        inheritances_implement = null;
      }
      if (inheritances_extend != null) {
        foreach (IStampable s in inheritances_extend) {
          s.MarkDeleted();
        }
        inheritances_extend = null;
      }
    }
    private void InheritanceDeleted(Inheritance inheritance) {
      // Removes the given inheritance from whichever cache holds it; a cache that is not built is
      // skipped.
      if (inheritances_implement != null) inheritances_implement.Remove(inheritance);
      if (inheritances_extend != null) inheritances_extend.Remove(inheritance);
    }

    /// <summary>
    /// Caches for the two inheritance lists; null means not built yet, which GetInheritances treats
    /// as a request to build.
    /// </summary>
    private List<SciInheritance> inheritances_implement;
    private List<SciInheritance> inheritances_extend;

    #region SciClassImplementation
    SciNamespace SciClass.ContainingNamespace {
      get { return ContainingNamespace; }
    }
    SciClass SciClass.ContainingClass {
      get { return GetContainingClass(); }
    }

    IEnumerable SciClass.Members {
      // Each of these views filters a new GetAllObjects result, so it reflects the parts at the
      // time it is read.
      get { return AlgUtil.Filter(GetAllObjects(), Filters.MEMBER); }
    }

    IEnumerable SciClass.Fields {
      get {
        return AlgUtil.Filter(GetAllObjects(), Filters.FIELD);
      }
    }
    IEnumerable SciClass.Methods {
      get {
        return AlgUtil.Filter(GetAllObjects(), Filters.METHOD);
      }
    }
    IEnumerable SciClass.Classes {
      get {
        return AlgUtil.Filter(GetAllObjects(), Filters.CLASS);
      }
    }
    IEnumerable SciClass.Inheritances {
      get {
        // Builds a new list with the extends entries first, followed by the implements entries.
        List<SciInheritance> inheritances_extend = new List<SciInheritance>(GetInheritances(false));
        inheritances_extend.AddRange(GetInheritances(true));
        return inheritances_extend;
      }
    }
    SciInheritanceList SciClass.ImplementsList {
      // Each read creates a new list view bound to this class and one side; the view reads the
      // cached inheritances each time it is enumerated.
      get { return new SourceInheritanceList(this, true); }
    }
    SciInheritanceList SciClass.ExtendsList {
      get { return new SourceInheritanceList(this, false); }
    }
    string SciClass.Namespace {
      get { return ContainingNamespace.QualifiedName; }
    }
    public bool IsSingleParted { get { return false; } }
    #endregion
    #region SciScopeImplementation
    System.Collections.IEnumerable SciScope.DeclaredElements { get { return GetDeclaredElements(); } }
    bool SciScope.IsDeleted { get { return isDeleted; } }

    void SciScope.VisitReferences(SciReferenceVisitor visitor) {
      throw new System.Exception("The method or operation is not implemented.");
    }

    void SciScope.VisitReferences(SciReferenceVisitor vistior, SciElement referencedElement) {
      throw new System.Exception("The method or operation is not implemented.");
    }

    void SciScope.VisitExpressions(SciExpressionVisitor visitor) {
      throw new System.Exception("The method or operation is not implemented.");
    }

    void SciScope.VisitExpressions(SciExpressionVisitor visitor, int expressionKind) {
      throw new System.Exception("The method or operation is not implemented.");
    }

    void SciScope.VisitStatements(SciStatementVisitor visitor) {
      throw new System.Exception("The method or operation is not implemented.");
    }

    void SciScope.VisitStatements(SciStatementVisitor visitor, int statementKind) {
      throw new System.Exception("The method or operation is not implemented.");
    }
    #endregion
    #region SciContainerImplementation
    IEnumerable SciContainer.Objects { get { return GetAllObjects(); } }

    SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
      // A pasted class is first copied, so the source stays intact, and the copy is renamed to
      // avoid a name clash here. A new shell parented to this class then receives each copied
      // part, pasted into this class's first part.
      if (obj is SourceClass) {
        obj = obj.Copy();
        ((SourceClass)obj).resolveColision(this);
        SourceClass parts = ((SourceClass)obj).CloneTo(this, project);
        foreach (SourceClassPart part in ((SourceClass)obj).classParts) {
          SourceClassPart res = (SourceClassPart)classParts[0].Paste(part, anchor, before);
          parts.AddClassDeclaration(res);
        }

        this.project.CurrentProjectChange.FixAdded(parts);
        this.AddChild(parts);
        return parts;
      } else {
        // With an anchor, the object goes to the anchor's own scope so it lands beside the anchor;
        // without one, it goes into the first part.
        if (anchor != null) {
          return anchor.ContainingScope.Paste(obj, anchor, before);
        } else
          return classParts[0].Paste(obj, anchor, before);
      }
    }

    bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
      return CanPaste(obj, anchor, before);
    }
    #endregion
    #region SciTemplateImplementation
    SciTemplateKind SciTemplate.TemplateKind {
      get {
        return SciTemplateKind.SCI_TEMPLATE_SIMPLE;
      }
    }

    SciTemplateNonSpecializedParameterList SciTemplate.TemplateParameterList {
      get {
        return new GenericParameterList(this);
      }
    }

    SciTemplateParameterConstraintsList SciTemplate.Constraints {
      get {
        return GetConstraintsList();
      }
    }
    #endregion

    private SciScope AsSciScope { get { return this; } }
    private SciContainer AsSciContainer { get { return this; } }
    private SciClass AsSciClass { get { return this; } }
    private SciTemplate AsSciTemplate { get { return this; } }
    private SciTemplateEx AsSciTemplateEx { get { return this; } }

    protected virtual string GetTemplateParametersText() {
      StringBuilder str = new StringBuilder();
      // Joins the parameter names of the first part only, with commas and no spaces, so parameters
      // K and V give "K,V".
      foreach (SciTemplateNonSpecializedParameter gp in this.classParts[0].genericParameters) {
        if (str.Length != 0) str.Append(",");
        str.Append(gp.Name);
      }
      return str.ToString();
    }

    private class GenericParameterList : SourceAbstractGenericParameterList {

      private SourceClass sourceClass;

      internal GenericParameterList(SourceClass sc) {
        this.sourceClass = sc;
      }
      protected override string GetText() {
        return sourceClass.GetTemplateParametersText();
      }
      protected override void SetText(String value) {
        // The class is cached under its old name before anything changes. Unparsable text stops
        // the method with no change; otherwise the arity follows the node count, so "K,V" makes
        // "Map<1>" become "Map<2>", and every part gets the text.
        sourceClass.project.CurrentProjectChange.AddToOldNameCache(sourceClass);
        IEnumerable nodes = sourceClass.ParseTemplateParametersText(value);
        if (nodes == null) return;
        int count = AlgUtil.Count(nodes);
        sourceClass.ChangeParamCount(count);
        foreach (SourceClassPart part in sourceClass.classParts)
          part.SetTemplateParametersText(value);
        sourceClass.project.CurrentProjectChange.FixChanged(sourceClass);
      }
      protected override bool CanSetText(string text) {
        // Refuses the text when any part is read-only, when it does not parse, or when a parameter
        // has no name or repeats one, so "T,T" is refused.
        foreach (SourceClassPart part in sourceClass.classParts) {
          if (part.ReadOnly) { return false; }
        }
        IEnumerable nodes = sourceClass.ParseTemplateParametersText(text);
        if (nodes == null) return false;
        Dictionary<string, string> names = new Dictionary<string, string>();
        foreach (INode node in nodes) {
          string name = sourceClass.project.Helper.Characteristics.GetName(node);
          if (name == null || names.ContainsKey(name))
            return false;
          names.Add(name, name);
        }
        return true;
      }

      protected override IEnumerable Parameters {
        get {
          // Walks all parts' parameter lists in step, with one enumerator per part. Each round
          // takes the next parameter from every part and merges them into one GenericParameter,
          // stopping at the first exhausted list and dropping the unfinished round, so the result
          // is as long as the shortest list.
          ArrayList its = new ArrayList();
          foreach (SourceClassPart part in this.sourceClass.classParts) {
            its.Add(part.genericParameters.GetEnumerator());
          }
          if (its.Count > 0) {
            while (true) {
              GenericParameter op = new GenericParameter(this.sourceClass);
              foreach (IEnumerator enumerator in its) {
                if (enumerator.MoveNext()) {
                  op.AddPart((SourceGenericParameter)enumerator.Current);
                } else {
                  yield break;
                }
              }
              yield return op;
            }
          }
        }
      }

      /// <summary>
      /// Counts the combined parameters that Parameters yields, so two parts each declaring 2
      /// parameters give 2.
      /// </summary>
      public override int Count {
        get {
          return AlgUtil.Count(Parameters);
        }
      }
    }

    public class SourceInheritanceList : SciInheritanceList, SciContainer {
      protected readonly SourceClass inheritor;
      protected readonly bool isImplements;

      /// <summary>
      /// A read-only view of one side, implements or extends, of a class's inheritances; pasting
      /// into it goes to the class.
      /// </summary>
      public SourceInheritanceList(SourceClass inheritor, bool isImplements) {
        this.inheritor = inheritor;
        this.isImplements = isImplements;
      }
      private IEnumerable Inheritances {
        get {
          // A class shows either side, an interface only its extends list, and a struct only its
          // implements list; every other kind shows an empty list.
          switch (inheritor.Kind) {
            case SciElementKind.SCI_KIND_CLASS:
              return inheritor.GetInheritances(isImplements);
            case SciElementKind.SCI_KIND_INTERFACE:
              if (isImplements) return StubEmptyEnumerable.Instance;
              return inheritor.GetInheritances(false);
            case SciElementKind.SCI_KIND_STRUCT:
              if (isImplements)
                return inheritor.GetInheritances(true);
              else
                return StubEmptyEnumerable.Instance;
            case SciElementKind.SCI_KIND_ENUMERATOR:
            case SciElementKind.SCI_KIND_DELEGATE:
            case SciElementKind.SCI_KIND_UNION:
            case SciElementKind.SCI_KIND_TEMPLATE_CONTROL:
            default:
              return StubEmptyEnumerable.Instance;
          }
        }
      }
      IEnumerable SciInheritanceList.Inheritences {
        get { return Inheritances; }
      }
      string SciInheritanceList.Text {
        // Text reads as null and a write is ignored, and CanSetText always answers false, so
        // inheritance lists cannot be edited as text.
        get {
          return null;
        }
        set {
        }
      }

      bool SciInheritanceList.CanSetText(string text) {
        return false;
      }
      bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
        // Both paste calls pass this view's side, so an inheritance pasted here joins the matching
        // list.
        return inheritor.CanPasteInheritance(obj, anchor, before, isImplements);
      }
      SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
        return inheritor.PasteInheritance(obj, anchor, before, isImplements);
      }
      IEnumerable SciContainer.Objects {
        get { return Inheritances; }
      }

      private SciInheritanceList AsSciInheritanceList { get { return this; } }
      private SciContainer AsSciContainer { get { return this; } }
    }
    /// <summary>
    /// One logical base-type entry built from the matching declarations in each class part; reads
    /// use parts[0], while changes to the referenced element and the text go to every part.
    /// </summary>
    public class Inheritance : SplitableObject<SciInheritance, SourceClass>, IStampable,
                               SourceReferenceEx, SciInheritance {

      /// <summary>
      /// Set by MarkDeleted when the owner drops its caches; after that, ReferencedElement returns
      /// null.
      /// </summary>
      private bool isDeleted;
      /// <summary>
      /// Raised by one on each Stamp, which SetName calls on the owner's rename; it is exposed as
      /// TimeStamp.
      /// </summary>
      private long timeStamp;

      internal Inheritance(SourceClass cls) : base(cls) { }
      public SciInheritance GetPart1() {
        return parts[0];
      }

      public bool IsImplementation() {
        return parts[0].Implementation;
      }
      IEnumerable Ext.SourceReferenceEx.Parameters {
        get {
          // Parameters come from the first part through a cast to SourceReferenceEx.
          return ((SourceReferenceEx)(object)parts[0]).Parameters;
        }
      }
      SciReference Ext.SourceReferenceEx.ReferenceName {
        get { throw new Exception(); }
      }

      SciReference Ext.SourceReferenceEx.LeftSideOfMemeberAccess {
        get { throw new Exception(); }
      }

      string Ext.SourceReferenceEx.ReferenceNamespaceAliaseQualifier {
        get { throw new Exception(); }
      }

      bool Ext.SourceReferenceEx.UpdateNeeded {
        get { throw new Exception(); }
      }
      #region IStampable Members
      void IStampable.Stamp() {
        timeStamp++;
      }
      void IStampable.MarkDeleted() {
        isDeleted = true;
      }
      #endregion


      protected override void Delete() {
        owner.DeleteInheritance(this);
      }

      protected override bool CanDelete() {
        return true;
      }

      private string GetQualifiedName() {
        return parts[0].QualifiedName;
      }
      protected override SciObject Copy() {

        // The copy is a new inheritance from the project's factory that points to the same element
        // and is not attached to any class; moves and pastes use it.
        SciInheritance si = owner.project.GetFactory().NewInheritance();
        si.ReferencedElement = GetReferencedElement();
        return si;
      }

      private SciElement GetReferencedElement() {
        return parts[0].ReferencedElement;
      }

      #region SciInheritance Members
      SciClass SciInheritance.Inheritor {
        get {
          return owner;
        }
      }

      bool SciInheritance.Implementation {
        get {
          return IsImplementation();
        }
      }
      #endregion

      #region SciElement members
      string SciElement.QualifiedName {
        get {
          return GetQualifiedName();
        }
      }

      SciElementKind SciElement.Kind {
        get {
          return SciElementKind.SCI_KIND_REFERENCE;
        }
      }

      string SciElement.Name {
        get {
          return "Unknown";
        }
        set {
          throw new Exception("The method or operation is not implemented.");
        }
      }

      SciTagList SciElement.TagList {
        get {
          return new SourceTagListStub();
        }
      }

      SciProperties SciElement.SciProperties {
        get {
          return new SourcePropertiesEmpty();
        }
      }

      string SciElement.DeclarationText {
        get {
          throw new Exception("The method or operation is not implemented.");
        }
      }
      bool SciElement.Deleted { get { return isDeleted; } }

      long SciElement.TimeStamp { get { return timeStamp; } }

      /**
       * Visiting referenced elements
       */
      void SciElement.VisitReferences(SciReferenceVisitor visitor) {
        throw new Exception("The method or operation is not implemented.");
      }
      void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement) {
        throw new Exception("The method or operation is not implemented.");
      }
      void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly) {
        throw new Exception("The method or operation is not implemented.");
      }

      bool SciElement.CanSetName(string name) {
        return false;
      }

      bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before) {
        // Asks the target whether it would accept a detached copy; when no copy can be made, the
        // move is refused.
        SciObject copy = Copy();
        if (copy == null)
          return false;
        return targetContainer.CanPaste(copy, anchor, before);
      }

      SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before) {
        // Pastes a copy into the target first and deletes this entry afterwards, through the
        // owner, so that all of its parts are removed.
        SciObject copy = Copy();
        SciElement result = (SciElement)targetContainer.Paste(copy, anchor, before);
        Delete();
        return result;
      }
      bool SciElement.IsPersistent {
        get { return true; }
      }
      #endregion


      #region SciReference Members

      SciElement SciReference.ReferencedElement {
        get {
          // A deleted entry reports no target, even though its parts may still hold one.
          if (isDeleted) return null;
          return GetReferencedElement();
        }
        set {
          // The old qualified name is captured before the change. Any value that is not a template
          // parameter is wrapped in a default instantiation, and the result is set on every part
          // before the rename is reported against the old name.
          string fqn = GetQualifiedName();
          if (value.Kind != SciElementKind.SCI_KIND_TEMPLATE_PARAMETER) {
            value = InstantiationUtil.CreateDefaultInstantiation(value, owner.project);
          }
          foreach (SciInheritance sciBase in parts)
            sciBase.ReferencedElement = value;
          owner.project.CurrentProjectChange.FixRename(this, fqn);

        }
      }

      bool SciReference.CanSetReferencedElement(SciElement element) {
        // Only classes, interfaces and typedefs can be targets, value-type classes are refused,
        // and every part must be writable.
        switch (element.Kind) {
          case SciElementKind.SCI_KIND_CLASS:
          case SciElementKind.SCI_KIND_INTERFACE:
          case SciElementKind.SCI_KIND_TYPEDEF: {
              if (element.Kind == SciElementKind.SCI_KIND_CLASS
                  && element.SciProperties[SciProperty.SCI_PROPERTY_KIND_VALUE_TYPE]) {
                return false;
              }
              foreach (SourceInheritance inh in parts) {
                if (inh.ReadOnly) { return false; }
              }
              return true;
            }
          default:
            return false;
        }
      }

      string SciReference.ReferenceText {
        get {
          return parts[0].ReferenceText;
        }
        set {
          // The new text goes to every part, and the change is then reported with that new text.
          foreach (SciInheritance inh in parts) {
            inh.ReferenceText = value;
          }
          owner.project.CurrentProjectChange.FixRename(this, value);
        }
      }

      bool SciReference.CanSetReferenceText(string text) {
        return false;
      }

      SciObject SciReference.Owner {
        get { return owner; }
      }

      #endregion

      private SciInheritance AsSciInheritance { get { return this; } }
      private SciReference AsSciReference { get { return this; } }
      private SciElement AsSciElement { get { return this; } }
    }
    /// <summary>
    /// One generic parameter merged from the matching parameter of each part. Equality and hash use
    /// the owner and the first part's name, so two objects built by separate enumerations of
    /// Parameters compare equal, which the Constraint lookup relies on.
    /// </summary>
    private class GenericParameter : SplitableObject<SourceGenericParameter, SourceClass>, SciTemplateNonSpecializedParameter {

      internal GenericParameter(SourceClass cls) : base(cls) {
      }
      public override int GetHashCode() {
        return owner.GetHashCode() ^ parts[0].GetName().GetHashCode();
      }

      public override bool Equals(object obj) {
        GenericParameter other = obj as GenericParameter;
        if (other == null) return false;
        return owner.Equals(other.owner) && parts[0].GetName().Equals(other.parts[0].GetName());
      }
      #region SciTemplateNonSpecializedParameter Members

      SciTemplate SciTemplateNonSpecializedParameter.Owner {
        get { return owner; }
      }

      SciTemplateParameterConstraint SciTemplateNonSpecializedParameter.Constraint {
        get {
          // Scans the merged constraints for one whose template parameter equals this one, and
          // returns null when none matches.
          foreach (SciTemplateParameterConstraint spec in owner.GetConstraintsList().Constraints) {
            if (this.Equals(spec.TemplateParameter)) {
              return spec;
            }
          }
          return null;
        }
      }

      #endregion

      #region SciElement Members

      string SciElement.QualifiedName {
        get { return parts[0].GetQualifiedName(); }
      }

      SciElementKind SciElement.Kind {
        // Kind and Name come from the first part only.
        get { return parts[0].Kind; }
      }

      string SciElement.Name {
        get {
          return parts[0].GetName();
        }
        set {
          throw new Exception("The method or operation is not implemented.");
        }
      }

      SciTagList SciElement.TagList {
        get { throw new Exception("The method or operation is not implemented."); }
      }

      SciProperties SciElement.SciProperties {
        get { return new SourcePropertiesEmpty(); }
      }

      string SciElement.DeclarationText {
        get { return ((SciElement)parts[0]).DeclarationText; }
      }

      bool SciElement.Deleted {
        get { throw new Exception("The method or operation is not implemented."); }
      }

      long SciElement.TimeStamp {
        get { throw new Exception("The method or operation is not implemented."); }
      }

      /**
       * Visiting referenced elements
       */
      void SciElement.VisitReferences(SciReferenceVisitor visitor) {
        throw new Exception("The method or operation is not implemented.");
      }

      void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement) {
        throw new Exception("The method or operation is not implemented.");
      }

      void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly) {
        throw new Exception("The method or operation is not implemented.");
      }

      bool SciElement.CanSetName(string name) {
        throw new Exception("The method or operation is not implemented.");
      }

      bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before) {
        throw new Exception("The method or operation is not implemented.");
      }

      SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before) {
        throw new Exception("The method or operation is not implemented.");
      }
      bool SciElement.IsPersistent { get { return true; } }
      #endregion

      private SciTemplateNonSpecializedParameter AsSciTemplateNonSpecializedParameter { get { return this; } }
      private SciElement AsSciElement { get { return this; } }
      private SciObject AsSciObject { get { return this; } }
    }

    /// <summary>
    /// Shows the tags of all parts in part order; lookups match names exactly with string Equals
    /// and take the first match.
    /// </summary>
    private class TagList : SciTagList, SciContainer {
      private readonly SourceClass clazz;

      internal TagList(SourceClass cls) {
        clazz = cls;
      }

      private IEnumerable GetTags() {
        foreach (SourceClassPart part in clazz.classParts) {
          foreach (SciTag tag in part.tagList.Tags) {
            yield return tag;
          }
        }
      }

      string SciTagList.Text {
        get { throw new Exception("The method or operation is not implemented."); }
      }

      IEnumerable SciTagList.Tags() {
        return GetTags();
      }

      IEnumerable SciTagList.Tags(string name) {
        foreach (SciTag tag in GetTags()) {
          if (tag.Name.Equals(name)) {
            yield return tag;
          }
        }
      }

      SciTag SciTagList.GetTag(string name) {
        foreach (SciTag tag in GetTags()) {
          if (tag.Name.Equals(name)) {
            return tag;
          }
        }
        return null;
      }

      string SciTagList.GetTagValue(string name) {
        foreach (SciTag tag in GetTags()) {
          if (tag.Name.Equals(name)) {
            return tag.Value;
          }
        }
        return null;

      }

      void SciTagList.SetTagValue(string name, string value) {
        // Updates the first matching tag found in any part; a name found nowhere is set on the
        // first part's tag list.
        foreach (SciTag tag in GetTags()) {
          if (tag.Name.Equals(name)) {
            tag.Value = value;
            return;
          }
        }
        ((SciTagList)clazz.classParts[0].tagList).SetTagValue(name, value);
      }

      bool SciTagList.CanSetTagValue(string name, string value) {
        // Checks the first matching tag; for a name found nowhere, the first part's tag list
        // decides.
        foreach (SciTag tag in GetTags()) {
          if (tag.Name.Equals(name)) {
            return tag.CanSetValue(value);
          }
        }
        return ((SciTagList)clazz.classParts[0].tagList).CanSetTagValue(name, value);
      }

      IEnumerable SciContainer.Objects {
        get { return GetTags(); }
      }

      SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
        // Tags pasted into the class view always go to the first part's tag list.
        return ((SciContainer)clazz.classParts[0].tagList).Paste(obj, anchor, before);
      }

      bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
        return ((SciContainer)clazz.classParts[0].tagList).CanPaste(obj, anchor, before);
      }
      private SciContainer AsSciContainer { get { return this; } }
      private SciTagList AsSciTagList { get { return this; } }


    }

    private class TemplateParametersConstraintsList : AbstractTemplateParametersConstraintsList {

      private readonly SourceClass clazz;

      internal TemplateParametersConstraintsList(SourceClass c) {
        this.clazz = c;
      }


      protected override IEnumerable Constraints {
        get {
          // Groups the constraints of every part by parameter name, so a constraint on T declared
          // in two parts becomes one entry with two parts.
          Dictionary<string, SplitableTemplateParameterConstraint> dict =
            new Dictionary<string, SplitableTemplateParameterConstraint>();
          foreach (SourceClassPart part in clazz.classParts) {
            foreach (SciTemplateParameterConstraint cons in part.GetConstraints()) {
              string pname = cons.TemplateParameterName;
              SplitableTemplateParameterConstraint c;
              if (dict.TryGetValue(pname, out c)) {
                c.AddPart(cons);
              } else {
                c = new SplitableTemplateParameterConstraint(clazz);
                c.AddPart(cons);
                dict.Add(pname, c);
              }
            }
          }
          return dict.Values;
        }
      }

      protected override bool CanSetText(string value) {
        // Refuses the text when any part is read-only or the class's parser returns null.
        if (clazz.IsPartsReadOnly()) return false;
        return clazz.ParseTemplateParametersConstraintsText(value) != null;
      }

      protected override void SetText(string value) {
        // The same constraint text is written into every part.
        foreach (SourceClassPart part in clazz.classParts) {
          part.SetConstraintsText(value);
        }
      }
    }

    private class Properties : SciProperties {
      private readonly SourceClass clazz;

      internal Properties(SourceClass cls) {
        clazz = cls;
      }

      private bool GetProperty(SciProperty property) {

        // Property reads use the first part's modifiers only.
        return SourceElement.HaveProperty(clazz.classParts[0].modifiers, property);
      }

      bool SciProperties.this[SciProperty property] {
        get {
          return GetProperty(property);
        }
        set {
          // Setting a property to the value it already has does nothing and reports no change.
          if (GetProperty(property) == value)
            return;
          if (value) {
            foreach (SourceClassPart part in clazz.classParts) {
              // Each part is changed inside its own file updater, and the part is registered for
              // adjustment before the updater is disposed at the end of the using block.
              using (IFileUpdater updater = part.file.GetUpdater()) {
                part.doSetProperty(property);
                updater.AddToAdjustList(part);
              }
            }
          } else {
            foreach (SourceClassPart part in clazz.classParts) {
              using (IFileUpdater updater = part.file.GetUpdater()) {
                part.doClearProperty(property);
                updater.AddToAdjustList(part);
              }
            }
          }
          // The change is reported once, after every part has been updated.
          clazz.project.CurrentProjectChange.FixChanged(clazz);
        }
      }

      bool SciProperties.CanSet(SciProperty property, bool value) {
        // Refused when any part is read-only or the shared property rules forbid it; otherwise the
        // first part decides whether the property can be set or cleared.
        if (clazz.IsPartsReadOnly()) return false;
        if (!SourceProperties.PropertiesConstraint.CanSet(property, this)) return false;
        if (value)
          return clazz.classParts[0].doCanSetProperty(property);
        else
          return clazz.classParts[0].doCanClearProperty(property);
      }

      bool SciProperties.Readable(SciProperty property) {
        // Readable and Writable answer from the first part's masks only.
        return SourceElement.HaveProperty(clazz.classParts[0].GetReadible(), property);
      }

      bool SciProperties.Writable(SciProperty property) {
        return SourceElement.HaveProperty(clazz.classParts[0].GetWritable(), property);
      }
    }
  }
}
