/*
 * Models one Delphi method in the source model and edits its text through a file updater. Most
 * edits get an IFileUpdater from the file and convert the method's parse node to a MethodNode.
 * They change the declaration heading and also the separate implementation heading, when
 * GetDefinition finds one in the file's namespace declaration. Setting and clearing properties map
 * each SciProperty onto helper calls; abstract and external remove the implementation, and
 * clearing them restores a body. Renaming, deletion and collision resolution recompute the
 * overload modifier among same-named functions, and a rename is reported to the platform project,
 * which may reverse it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common.Util;
using Elrevia.SCI.Impl.Delphi.DeepObjects;
using VFS;

namespace Elrevia.SCI.Impl.Delphi
{
  /// <summary>
  /// Holds no pointer to its implementation; every edit that needs it looks it up again through
  /// GetDefinition or GetDefinitionNode.
  /// </summary>
  [Serializable]
  public class DelphiMethod : SourceMethod, IHasAssociatedTypes, IProcFuncTransformable
  {
    public DelphiMethod(SciElementKind kind, SourceFile file, SourceObject owner)
      : base(kind, file, owner)
    {
    }

    /// <summary>
    /// Replaces the base tag list factory with a Delphi tag list bound to this method.
    /// </summary>
    protected override SourceTagList createTagList()
    {
      return new DelphiTagList(this);
    }

    /// <summary>
    /// True only when the owner is an SciElement of kind ekUNITCLASS. A null owner or an owner that
    /// is not an element gives false. Several editing methods refuse or return early when this is
    /// true.
    /// </summary>
    internal bool InUnitClass
    {
      get
      {
        SciElement o = this.Owner as SciElement;
        return o != null && o.Kind == SciElementKind.ekUNITCLASS;
      }
    }

    /// <summary>
    /// Read from modifiers. Used to strip and restore the "operator " prefix in ImplementationName
    /// and to skip collision resolution.
    /// </summary>
    private bool IsOperator
    {
      get { return HaveProperty(modifiers, SciProperty.spIsOperator); }
    }
    
    /// <summary>
    /// Scans only the first SourceNamespaceDeclaration among the file's children and returns the
    /// DelphiMethodDefinition whose Member is this method. Returns null when there is no namespace
    /// declaration or no match. The scan is repeated on every call, and many edits call it.
    /// </summary>
    protected override SciMemberDefinition GetDefinition()
    {
      SourceNamespaceDeclaration ns = (SourceNamespaceDeclaration)AlgUtil.Find(
          file.childs,
          o => o is SourceNamespaceDeclaration);
      if (ns == null) return null;
      foreach (SciObject o in ns.objects)
      {
        DelphiMethodDefinition item = o as DelphiMethodDefinition;
        if (item != null && item.Member == this)
          return item;
      }
      return null;
    }

    /// <summary>
    /// Returns the implementation's parse node, or null when no definition exists. Several callers
    /// compare this node with the declaration node and skip the second edit when both are the same
    /// object.
    /// </summary>
    internal MethodNode GetDefinitionNode()
    {
      DelphiMethodDefinition md = (DelphiMethodDefinition)GetDefinition();
      MethodNode mn = null;
      if (md != null)
        mn = md.DefinitionNode;
      return mn;
    }

    /// <summary>
    /// The getter slices the declaration's generic list out of the current file text without its
    /// angle brackets, and returns null when the name has none. For a list "&lt;T, U&gt;" spanning
    /// offsets 10 to 16, Substring(11, 16 - 10 - 2) yields "T, U".
    /// </summary>
    protected override string TemplateParametersText
    {
      get
      {
        using (IFileUpdater fu = file.GetUpdater())
        {
          MethodNode mn = (MethodNode)NewParserHelper.Convert(fu.Get(this));
          if (mn.name.GenericParms != null && mn.name.GenericParms.Count > 0)
          {
            return fu.FileText.Substring(mn.name.GenericParms.startLoc + 1, mn.name.GenericParms.endLoc - mn.name.GenericParms.startLoc - 2);
          }
        }
        return null;
      }
      // Applies the same text to the declaration heading and, when one exists, to the
      // implementation heading. It then queues this method for adjustment.
      set
      {
        using (IFileUpdater fu = file.GetUpdater())
        {
          MethodNode declNode = (MethodNode)NewParserHelper.Convert(fu.Get(this));
          SetTemplateParameters(value, fu, declNode);
          MethodNode defNode = GetDefinitionNode();
          if (defNode != null)
          {
            SetTemplateParameters(value, fu, defNode);
          }
          fu.AddToAdjustList(this);
        }
      }
    }

    /// <summary>
    /// On a qualified name such as TFoo.Bar, only the right-hand identifier's generic list is
    /// touched. A null or empty value removes the whole list, brackets included. Otherwise the text
    /// between existing brackets is replaced, or "&lt;value&gt;" is inserted right after the name;
    /// for example, Bar with value "T" becomes Bar&lt;T&gt;.
    /// </summary>
    private static void SetTemplateParameters(string value, IFileUpdater fu, MethodNode methodNode)
    {
      Node name = methodNode.name;
      if (name.kind == Node.Kind.nkQualified)
        name = ((BinaryOp)name).right;
      if (value == null || value.Length == 0)
      {
        if (name.GenericParms != null && name.GenericParms.Count > 0)
        {
          fu.Replace(name.GenericParms.startLoc, name.GenericParms.endLoc, string.Empty);
        }
      }
      else
      {
        if (name.GenericParms != null && name.GenericParms.Count > 0)
        {
          fu.Replace(name.GenericParms.startLoc + 1, name.GenericParms.endLoc - 1, value);
        }
        else
          fu.Replace(name.endLoc, name.endLoc, "<" + value + ">");
      }
    }

    /// <summary>
    /// Turns text such as "T, U" into parameter objects through the parser helper.
    /// </summary>
    protected override IEnumerable ParseTemplateParametersText(string value)
    {
      return NewParserHelper.ParseGenericParameterListText(value);
    }

    /// <summary>
    /// Always a fresh empty list, so no constraint is reported for a method's generic parameters.
    /// </summary>
    protected override IEnumerable<SciTemplateParameterConstraint> GetConstraints()
    {
      return new LinkedList<SciTemplateParameterConstraint>();
    }

    /// <summary>
    /// Creates a method of the same kind in the target file and owner, and copies base state
    /// through CloneTo(m). Each parameter is then cloned with the new method as its owner, so the
    /// copies belong to the clone, not to this method.
    /// </summary>
    public override SourceObject CloneTo(SourceFile file, SourceObject owner)
    {
      DelphiMethod m = new DelphiMethod(Kind, file, owner);
      CloneTo(m);
      foreach (SourceParameter p in parameters)
        m.parameters.Add(p.CloneTo(file, m));
      return m;
    }

    /// <summary>
    /// Unit routines paste only their heading text, as cut from the file below. Every other method
    /// uses the base text.
    /// </summary>
    public override string GetTextToPaste(SciElementKind destContainerkind)
    {
      string source;
      if (this.InUnitClass)
      {
        using (IFileUpdater fu = file.GetUpdater())
        {
          MethodNode mn = (MethodNode)NewParserHelper.Convert(fu.Get(this));
          // For a unit routine, only the heading is copied: from the node start up to the body, or
          // the whole node when it has no body of its own (an interface heading's is its implementation's).
          source = fu.FileText.Substring(mn.startLoc, (mn.body != null && !mn.derivedBody ? mn.body.startLoc : mn.endLoc) - mn.startLoc);
        }
      }
      else
      {
        source = base.GetTextToPaste(destContainerkind);
      }
      return source;
    }

    /// <summary>
    /// Always null: no name is proposed after a paste.
    /// </summary>
    public override string GuessNameAfterPaste(SciContainer container)
    {
      return null;
    }

    /// <summary>
    /// At object level, an offset inside the body's span, with both ends inclusive, is resolved by
    /// the body block. Any other offset or level goes to the base. GetBody builds a new block on
    /// each call.
    /// </summary>
    public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
    {
      if (SciObjectAtPositionLevel.spoObjects == level)
      {
        SourceCodeBlock scb = (SourceCodeBlock)GetBody();
        if (scb != null)
        {
          SciTextPositions pos = ((SciObject)scb).Positions;
          if (pos.StartOffset <= offset && pos.EndOffset >= offset)
            return scb.ObjectAtPosition(offset);
        }
      }

      return base.ObjectAtPosition(level, offset);
    }

    /// <summary>
    /// Shorthand for the object-level lookup above.
    /// </summary>
    internal SciObject ObjectAtPosition(int offset)
    {
      return ObjectAtPosition(SciObjectAtPositionLevel.spoObjects, offset);
    }

    /// <summary>
    /// After the base copy, writes an implementation for the copy, taking this method's body as its
    /// source. PasteImplementation may skip this for unit routines, abstract methods and interface
    /// members.
    /// </summary>
    protected override SourceElement CopyElement()
    {
      SourceElement copy = base.CopyElement();
      ((DelphiMethod)copy).PasteImplementation(this);
      return copy;
    }

    /// <summary>
    /// Read-only code block over a compound statement. It exposes only the statement's span, its
    /// text, owner, file and project. Its member lists and visitors are empty, every Can* query
    /// returns false, and edit calls return null or do nothing.
    /// </summary>
    class InClassBody : SciCodeBlock
    {

      CompoundStatement st;
      SourceFile file;
      SourceObjectBase owner;
      public InClassBody(SourceFile file, SourceObjectBase owner, CompoundStatement st)
      {
        this.file = file;
        this.owner = owner;
        this.st = st;
      }

      public SciObject Owner
      {
        get { return owner; }
      }

      public IEnumerable Statements
      {
        get { return StubEmptyEnumerable.Instance; }
      }

      public IEnumerable DeclaredElements
      {
        get { return StubEmptyEnumerable.Instance; }
      }

      public bool IsDeleted
      {
        get { return false; }
      }

      public void VisitExpressions(SciExpressionVisitor visitor, int expressionKind){}
      void SciScope.VisitExpressions(SciExpressionVisitor visitor) { }

      public void VisitStatements(SciStatementVisitor visitor, int statementKind){}
      void SciScope.VisitStatements(SciStatementVisitor visitor) { }

      public void VisitReferences(SciReferenceVisitor vistior, SciElement referencedElement) { }
      void SciScope.VisitReferences(SciReferenceVisitor visitor) { }

      public bool CanPaste(SciObject obj, SciObject anchor, bool before)
      {
        return false;
      }

      public SciObject Paste(SciObject obj, SciObject anchor, bool before)
      {
        return null;
      }

      public IEnumerable Objects
      {
        get { return StubEmptyEnumerable.Instance; }
      }

      public bool ReadOnly
      {
        get { return true; }
      }

      /// <summary>
      /// Rebuilt from the statement's start and end offsets on each access.
      /// </summary>
      public SciTextPositions Positions
      {
        get { return new SciTextPositions(st.startLoc, st.endLoc); }
      }

      public SciObject Copy()
      {
        return null;
      }

      public SciScope ContainingScope
      {
        get { return owner.ContainingScope; }
      }

      public SciFile ContainingFile
      {
        get { return file; }
      }

      public bool CanReplace(SciObject newObj)
      {
        return false;
      }

      public bool CanDelete()
      {
        return false;
      }

      public SciObject Replace(SciObject newObj)
      {
        return null;
      }

      public SciObject Cut()
      {
        return null;
      }

      public void Delete()
      {
      }

      public bool CanCut()
      {
        return false;
      }

      public SciUserData UserData
      {
        get { return null; }
      }

      public SciProject Project
      {
        get { return file.project; }
      }

      /// <summary>
      /// Reads the current file text through an updater and slices the statement's span, with
      /// endLoc taken as exclusive.
      /// </summary>
      public string GetText()
      {
        using (IFileUpdater fu = file.GetUpdater())
          return fu.FileText.Substring(st.startLoc, st.endLoc - st.startLoc);
      }

      public string Language
      {
        get { return "delphi"; }
      }
    }

    /// <summary>
    /// Fixed mask of readable properties, the same for every instance.
    /// </summary>
    protected override SciPropertiesAsFlags GetReadible()
    {
      return (SciPropertiesAsFlags)0x36180A077DFL;
    }

    /// <summary>
    /// Fixed mask of writable properties, the same for every instance.
    /// </summary>
    protected override SciPropertiesAsFlags GetWritable()
    {
      return (SciPropertiesAsFlags)0x361808037FFL;
    }

    /// <summary>
    /// Rules are checked in this order. Nothing can be set on a unit routine. Abstract needs
    /// virtual or dynamic already set. Virtual is refused while static is among the modifiers.
    /// Visibility is refused inside an interface or class interface. Everything else is allowed.
    /// </summary>
    protected override bool doCanSetProperty(SciProperty p)
    {
      if (InUnitClass)
        return false;
      if (p == SciProperty.spVirtualAbstract)
      {
        // abstract requires the method to be virtual or dynamic
        SciElement se = this;
        if (!se.SciProperties[SciProperty.spVirtual] && !se.SciProperties[SciProperty.spDynamic])
          return false;
      }
      if (p == SciProperty.spVirtual && HaveProperty(modifiers, SciProperty.spStatic))
      {
        return false;
      }
      if (GetContainingClass().Kind == SciElementKind.ekINTERFACE ||
          GetContainingClass().Kind == SciElementKind.ekCLASSINTF)
      {
        // interface members have no visibility
        if (SourceProperties.isVisibilityProperty(p))
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Applies the same unit-routine and interface visibility rules as setting does, without the
    /// abstract and virtual checks.
    /// </summary>
    protected override bool doCanClearProperty(SciProperty p)
    {
      if (InUnitClass)
        return false;

      if (GetContainingClass().Kind == SciElementKind.ekINTERFACE ||
          GetContainingClass().Kind == SciElementKind.ekCLASSINTF)
      {
        // interface members have no visibility
        if (SourceProperties.isVisibilityProperty(p))
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Delegates to DelphiProperty. The visibility update below treats a result of 0 as "no related
    /// position".
    /// </summary>
    int GetRelatedPropertyPosition()
    {
      return DelphiProperty.GetRelatedPropertyPosition(this);
    }

    /// <summary>
    /// Converts the declaration node, then edits by property group. spPackage resets visibility to
    /// spNull. Visibility values move the member to the matching section. spClass is written on
    /// both headings, matching the "class " prefix that GetImplementationHeading writes. Other
    /// directives go on the declaration only. Abstract and external also drop the implementation.
    /// </summary>
    protected override void doSetProperty(SciProperty p)
    {
      using (IFileUpdater fu = file.GetUpdater())
      {
        Node n = NewParserHelper.Convert(fu.Get(this));
        switch (p)
        {
          case SciProperty.spPackage:
            int rp = GetRelatedPropertyPosition();
            NewNodeHelper.UpdateMemberVisibility(this, SciProperty.spNull, fu, rp != 0, rp);
            break;
          case SciProperty.spNull:
          case SciProperty.spPublic:
          case SciProperty.spPrivate:
          case SciProperty.spProtected:
          case SciProperty.spPublished:
          case SciProperty.spStrictPrivate:
          case SciProperty.spStrictProtected:
          {
            // Passes whether a related position exists, along with the position itself.
            rp = GetRelatedPropertyPosition();
            NewNodeHelper.UpdateMemberVisibility(this, p, fu, rp != 0, rp);
            break;
          }
          case SciProperty.spClass:
            // Written on the declaration first, then on the implementation heading when one
            // exists.
            NewNodeHelper.InsertProperty((NamedNode)n, p, file.project.Helper, fu);
            var node = GetDefinitionNode();
            if (node != null)
              NewNodeHelper.InsertProperty(node, p, file.project.Helper, fu);
            break;

          case SciProperty.spOverride:
          case SciProperty.spVirtual:
          case SciProperty.spStatic:
          case SciProperty.spReintroduce:
          case SciProperty.spOverload:
          case SciProperty.spDynamic:
          case SciProperty.spDepricated:
          case SciProperty.spPlatform:
          case SciProperty.spInline:
          case SciProperty.spVarArgs:
          case SciProperty.spAssembler:
            NewNodeHelper.InsertProperty((NamedNode)n, p, file.project.Helper, fu);
            break;
          case SciProperty.spVirtualAbstract:
          case SciProperty.spExternal:
            NewNodeHelper.InsertProperty((NamedNode)n, p, file.project.Helper, fu);
            // An abstract or external method has no body in Delphi, so the separate implementation
            // is deleted after the directive is inserted.
            this.RemoveImplementation();
            break;
          // The properties from here to the end of the switch change no text.
          case SciProperty.spForward:
            break;
          case SciProperty.spIsDefault:
            break;
          case SciProperty.spTipoTest:
            break;
          case SciProperty.spGenericHintDeprecated:
            break;
          case SciProperty.spGenericHintLibrary:
            break;
          case SciProperty.sp32Bits:
            break;
          case SciProperty.spReloadable:
            break;
          case SciProperty.spResolutionStub:
            break;
          case SciProperty.spIsOperator:
            break;
          case SciProperty.spDesignOnly:
            break;
          case SciProperty.spRuntime:
            break;
          case SciProperty.spNotification:
            break;
          case SciProperty.spProcedure:
            break;
          case SciProperty.spExperimental:
            break;
          case SciProperty.spHelper:
            break;
          case SciProperty.spNewSlot:
            break;
          case SciProperty.spMessage:
            break;
        }
      }
    }

    /// <summary>
    /// Setting override or abstract to true also sets virtual. That nested call has p equal to
    /// spVirtual, which doesn't match the condition, so the recursion stops after one level.
    /// Clearing override or abstract leaves virtual as it is.
    /// </summary>
    protected override void SetProperty(SciProperty p, bool value)
    {
      base.SetProperty(p, value);

      if (SciProperty.spOverride == p || SciProperty.spVirtualAbstract == p)
      {
        if (value)
          SetProperty(SciProperty.spVirtual, true);
      }
    }

    /// <summary>
    /// Mirrors doSetProperty. The visibility values listed here reset visibility through
    /// SetMemberVisibility with spNull. spClass is removed from both headings, and other directives
    /// from the declaration only.
    /// </summary>
    public override void doClearProperty(SciProperty p)
    {
      using (IFileUpdater fu = file.GetUpdater())
      {
        Node n = NewParserHelper.Convert(fu.Get(this));
        switch (p)
        {
          case SciProperty.spNull:
          case SciProperty.spPublic:
          case SciProperty.spPrivate:
          case SciProperty.spProtected:
          case SciProperty.spPublished:
          case SciProperty.spStrictPrivate:
            NewNodeHelper.SetMemberVisibility(this, SciProperty.spNull);
            break;
          case SciProperty.spClass:
            NewNodeHelper.ClearProperty((NamedNode)n, p, fu);
            var node = GetDefinitionNode();
            if (node != null)
              NewNodeHelper.ClearProperty(node, p, fu);
            break;
          case SciProperty.spOverride:
          case SciProperty.spVirtual:
          case SciProperty.spStatic:
          case SciProperty.spReintroduce:
          case SciProperty.spOverload:
          case SciProperty.spDynamic:
          case SciProperty.spDepricated:
          case SciProperty.spPlatform:
          case SciProperty.spInline:
          case SciProperty.spVarArgs:
          case SciProperty.spAssembler:
            NewNodeHelper.ClearProperty((NamedNode)n, p, fu);
            break;
          case SciProperty.spVirtualAbstract:
          case SciProperty.spExternal:
            NewNodeHelper.ClearProperty((NamedNode)n, p, fu);
            // Gives the method an empty begin/end body again. SetBodyText puts it into an existing
            // body or writes a new implementation.
            SetBodyText("begin\nend;\n");
            break;
          case SciProperty.spPackage:
            break;
          case SciProperty.spForward:
            break;
          case SciProperty.spIsDefault:
            break;
          case SciProperty.spTipoTest:
            break;
          case SciProperty.spGenericHintDeprecated:
            break;
          case SciProperty.spGenericHintLibrary:
            break;
          case SciProperty.sp32Bits:
            break;
          case SciProperty.spReloadable:
            break;
          case SciProperty.spResolutionStub:
            break;
          case SciProperty.spIsOperator:
            break;
          case SciProperty.spIsOverload:
            break;
          case SciProperty.spApi:
            break;
          case SciProperty.spLocal:
            break;
          case SciProperty.spExport:
            break;
          case SciProperty.spMessage:
            break;
        }
      }
    }

    /// <summary>
    /// Builds the name used on the implementation heading: the first class part's
    /// ImplementationClassPrefix, a dot, then the method name. For an operator, "operator " is
    /// stripped before prefixing and restored after, so "operator Add" with prefix TFoo becomes
    /// "operator TFoo.Add". A method with no DelphiClass or no parts keeps its bare name.
    /// </summary>
    internal string ImplementationName
    {
      get
      {
        string qName = GetName();
        if (IsOperator)
          qName = qName.Substring("operator ".Length);

        DelphiClass containingClass = this.ContainingClass as DelphiClass;
        if (containingClass != null && containingClass.Parts.Count > 0)
        {
          DelphiClassPart firstPart = containingClass.Parts[0] as DelphiClassPart;
          if (firstPart != null)
            qName = firstPart.ImplementationClassPrefix + "." + qName;
        }
        if (IsOperator)
          return "operator " + qName;
        return qName;
      }
    }

    /// <summary>
    /// Wraps the parameter signature in parentheses and, for generics, prefixes the count of
    /// comma-separated template parameters. Template "T, U" with signature "integer" gives
    /// "&lt;2&gt;(integer)". Each read of TemplateParametersText opens an updater and converts the
    /// node again.
    /// </summary>
    internal string ParametersSignature
    {
      get
      {
        string retVal = "(" + ParameterList.GetParametersSignature() + ")";
        if (TemplateParametersText != null && TemplateParametersText.Length > 0)
        {
          retVal = "<" + TemplateParametersText.Split(',').Length + ">" + retVal;
        }
        return retVal;
      }
    }

    /// <summary>
    /// Builds the heading for a new implementation: name, generics, then the parameter text in
    /// parentheses when there are parameters. The keyword is procedure when spProcedure is set or
    /// the return type is DelphiWrongType, otherwise function. Constructor and destructor override
    /// it, and operators get none. Functions end with ": ReturnType;" and the rest with ";". Class
    /// methods get "class " in front. Example: "function TCalc.Sum(A, B: Integer): Integer;".
    /// </summary>
    private string GetImplementationHeading()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(ImplementationName);
      string templates = TemplateParametersText;
      if (templates != null && templates.Length > 0)
      {
        sb.Append('<').Append(templates).Append('>');
      }
      if (ParameterList.Count > 0)
        sb.Append('(').Append(((SciParameterList)ParameterList).Text).Append(')');
      SciType returnType = ((SciFunction)this).ReturnType;
      bool addMethodKind = this.SciProperties[SciProperty.spProcedure];
      string kind = "procedure ";
      if (!addMethodKind && !(returnType is DelphiWrongType))
        kind = "function ";
      switch (Kind)
      {
        case SciElementKind.ekConstructor:
          kind = "constructor ";
          break;
        case SciElementKind.ekDestructor:
          kind = "destructor ";
          break;
      }
      // The empty keyword still goes through Insert(0, kind), so an operator heading starts with
      // "operator " from ImplementationName.
      if (IsOperator)
        kind = string.Empty;
      if (!addMethodKind && !(returnType is DelphiWrongType) &&
          Kind != SciElementKind.ekConstructor && Kind != SciElementKind.ekDestructor)
        sb.Insert(0, kind).Append(": ").Append(returnType.GetText()).Append(';');
      else
        sb.Insert(0, kind).Append(';');
      // Checked last so that "class " ends up in front of the keyword.
      if (HaveProperty(modifiers, SciProperty.spClass))
        sb.Insert(0, "class ");
      return sb.ToString();
    }

    /// <summary>
    /// Inserts a new implementation at the position the helper picks in the compilation unit. The
    /// body is the original's body text plus a newline, or an empty begin/end block when the
    /// original has none. Unit routines, abstract methods and interface members get nothing, since
    /// they have no separate implementation here.
    /// </summary>
    internal void PasteImplementation(DelphiMethod original)
    {
      if (this.InUnitClass)
        return;

      if (HaveProperty(modifiers, SciProperty.spVirtualAbstract))
        return;

      if (ContainingClass.Kind == SciElementKind.ekINTERFACE ||
          ContainingClass.Kind == SciElementKind.ekCLASSINTF)
        return;

      using (IFileUpdater iu = file.GetUpdater())
      {
        SciCodeBlock body = ((SciRoutine)original).Body;
        string bodyText = (body != null ? body.GetText() + "\n" : "begin\nend;\n");
        int position = NewNodeHelper.GetPositionForNewImpl((CompiledNode)NewParserHelper.Convert(iu.CompilationUnitNode));
        string heading = GetImplementationHeading();
        iu.Replace(position, position, heading + "\n" + bodyText);
        // Queues the file's first child, a namespace declaration, for adjustment after the
        // insertion.
        iu.AddToAdjustList((SciNamespaceDeclaration)AlgUtil.Nth(file.childs, 0));
      }
    }

    /// <summary>
    /// Replaces the declaration's own body when it has one. Failing that, it replaces the
    /// implementation's body. Otherwise it writes a fresh implementation made of
    /// GetImplementationHeading plus the given text. Callers pass the full text, begin and end
    /// included.
    /// </summary>
    internal void SetBodyText(string body_text)
    {
      using (IFileUpdater iu = file.GetUpdater())
      {
        MethodNode mn = (MethodNode)NewParserHelper.Convert(iu.Get(this));
        if (mn.body != null)
        {
          iu.Replace(mn.body.startLoc, mn.body.endLoc, body_text);
          return;
        }
        MethodNode dmn = GetDefinitionNode();
        if (dmn != null && dmn.body != null)
        {
          iu.Replace(dmn.body.startLoc, dmn.body.endLoc, body_text);
          return;
        }
        CompiledNode cu = (CompiledNode)NewParserHelper.Convert(iu.CompilationUnitNode);
        int position = NewNodeHelper.GetPositionForNewImpl(cu);
        string heading = GetImplementationHeading();
        iu.Replace(position, position, heading + "\n" + body_text);
        iu.AddToAdjustList((SciNamespaceDeclaration)AlgUtil.Nth(file.childs, 0));
      }
    }

    /// <summary>
    /// True when either the declaration node or the implementation node has a body.
    /// </summary>
    internal bool HasBody()
    {
      using (IFileUpdater iu = file.GetUpdater())
      {
        MethodNode mn = (MethodNode)NewParserHelper.Convert(iu.Get(this));
        if (mn.body != null)
          return true;
      }
      {
        MethodNode dmn = GetDefinitionNode();
        if (dmn != null && dmn.body != null)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Deletes the whole implementation, heading and body. Does nothing for a unit routine or when
    /// no implementation exists.
    /// </summary>
    internal void RemoveImplementation()
    {
      if (this.InUnitClass)
        return;
      
      using (IFileUpdater iu = file.GetUpdater())
      {
        MethodNode dmn = GetDefinitionNode();
        if (dmn != null)
        {
          iu.Replace(dmn.startLoc, dmn.endLoc, String.Empty);
          iu.AddToAdjustList((SciNamespaceDeclaration)AlgUtil.Nth(file.childs, 0));
        }
      }
    }

    /// <summary>
    /// Prefers the implementation's body and falls back to the declaration's own body. Returns null
    /// when neither has one. A new MethodBodyBlock in the method's containing scope is built on
    /// each call.
    /// </summary>
    public override SciCodeBlock GetBody()
    {
      MethodNode dmn = GetDefinitionNode();
      if (dmn != null && dmn.body != null)
      {
        return new MethodBodyBlock(file, this, dmn, this.ContainingScope);
      }
      using (IFileUpdater iu = file.GetUpdater())
      {
        MethodNode mn = (MethodNode)NewParserHelper.Convert(iu.Get(this));
        if (mn.body != null)
        {
          return new MethodBodyBlock(file, this, mn, this.ContainingScope);
        }
      }
      return null;
    }

    /// <summary>
    /// Copies only the text of the given block through SetBodyText.
    /// </summary>
    protected override void SetBody(SciCodeBlock newBody)
    {
      SetBodyText(newBody.GetText());
    }

    #region IProcFuncTransformable Members

    /// <summary>
    /// Rewrites the heading keyword to function with the new return type: first on the declaration,
    /// then on the implementation when it is a separate node. The method is then queued for
    /// adjustment and marked changed.
    /// </summary>
    void IProcFuncTransformable.TransformToFunction(string new_type)
    {
      using (IFileUpdater iu = file.GetUpdater())
      {
        MethodNode declNode = (MethodNode)NewParserHelper.Convert(iu.Get(this));

        MethodNode defNode = GetDefinitionNode();
        NewNodeHelper.TransformHeading(declNode, "function", new_type, iu);
        if (defNode != null && declNode != defNode)
        {
          NewNodeHelper.TransformHeading(defNode, "function", new_type, iu);
        }
        iu.AddToAdjustList(this);
        FixChanged();
      }
    }

    /// <summary>
    /// Same as TransformToFunction, but with the keyword procedure and no return type.
    /// </summary>
    void IProcFuncTransformable.TransformToProcedure()
    {
      using (IFileUpdater iu = file.GetUpdater())
      {
        MethodNode declNode = (MethodNode)iu.Get(this);

        MethodNode defNode = GetDefinitionNode();
        NewNodeHelper.TransformHeading(declNode, "procedure", null, iu);
        if (defNode != null && declNode != defNode)
        {
          NewNodeHelper.TransformHeading(defNode, "procedure", null, iu);
        }
        iu.AddToAdjustList(this);
        FixChanged();
      }
    }
    #endregion

    #region IHasAssociatedTypes Members

    /// <summary>
    /// Carries no state; AdjustTypeText ignores its link argument.
    /// </summary>
    object IHasAssociatedTypes.BeforeTypeChange()
    {
      return null;
    }

    /// <summary>
    /// Only the implementation's return type text is replaced, and only when the implementation is
    /// a separate node with a return type.
    /// </summary>
    void IHasAssociatedTypes.AdjustTypeText(object link, string newText)
    {
      using (IFileUpdater fu = file.GetUpdater())
      {
        MethodNode declNode = (MethodNode)NewParserHelper.Convert(fu.Get(this));

        MethodNode defNode = GetDefinitionNode();
        // Only the implementation heading is changed here. When declNode equals defNode, there is no second
        // heading to update.
        if (defNode != null && defNode.returnType != null && defNode.returnType.returnType != null && declNode != defNode)
          fu.Replace(defNode.returnType.returnType.startLoc, defNode.returnType.returnType.endLoc, newText);
      }
    }

    /// <summary>
    /// For functions only, replaces the reference node with newName. It then rebuilds the
    /// declaration's return type text with that span swapped for newName and writes the result over
    /// the implementation's return type. For a return type TList&lt;TFoo&gt;, renaming the TFoo
    /// reference to TBar gives "TList&lt;TBar&gt;". Procedures are left unchanged, and the result
    /// is always true.
    /// </summary>
    bool IHasAssociatedTypes.SetReferenceName(SciElement element, INode obj, string newName, IUpdaterProvider up)
    {
      if (!element.SciProperties[SciProperty.spProcedure])
      {
        using (IFileUpdater fu = up.GetUpdater())
        {
          Node n = NewParserHelper.Convert(obj);
          fu.Replace(n.startLoc, n.endLoc, newName);
          string fileText = fu.FileText;
          MethodNode declNode = (MethodNode)NewParserHelper.Convert(fu.Get(this));
          int start = declNode.returnType.returnType.startLoc;
          int end = declNode.returnType.returnType.endLoc;
          string mn2Text = fileText.Substring(start, n.startLoc - start) + newName +
                     fileText.Substring(n.endLoc, end - n.endLoc);

          MethodNode defNode = GetDefinitionNode();
          if (defNode != null)
          {
            fu.Replace(defNode.returnType.returnType.startLoc, defNode.returnType.returnType.endLoc, mn2Text);
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Always empty.
    /// </summary>
    IEnumerable<SciReference> IHasAssociatedTypes.GetReferenceLinkedTo()
    {
      return StubEmptyEnumerable<SciReference>.Instance;
    }

    #endregion

    /// <summary>
    /// The text arrives with its parentheses already added, or empty to drop the list.
    /// </summary>
    private void SetParameterList(string text, IFileUpdater fu)
    {
      Node n = NewParserHelper.Convert(fu.Get(this));
      MethodNode declNode = (MethodNode)n;

      MethodNode defNode = GetDefinitionNode();
      // A declaration with parentheses has its list replaced; one without takes the list after
      // its name, and so does its implementation.
      if (declNode.parms != null && declNode.parms.kind != Node.Kind.nkNoParmList)
      {
        fu.Replace(declNode.parms.startLoc, declNode.parms.endLoc, text);
        if (defNode != null && defNode != declNode && defNode.parms != null)
        {
          fu.Replace(defNode.parms.startLoc, defNode.parms.endLoc, text);
        }
      }
      else
      {
        fu.Replace(declNode.name.endLoc, declNode.name.endLoc, text);
        if (defNode != null && defNode != declNode && defNode.parms == null)
          fu.Replace(defNode.name.endLoc, defNode.name.endLoc, text);
      }
    }

    /// <summary>
    /// Removes a separate implementation first, then deletes the declaration through the helper.
    /// Overload modifiers are then recomputed for the remaining functions with this name, with
    /// added false, and the first namespace declaration is queued for adjustment.
    /// </summary>
    protected override void doDelete()
    {
      using (IFileUpdater fu = file.GetUpdater())
      {

        MethodNode declNode = (MethodNode)NewParserHelper.Convert(fu.Get(this));
        MethodNode defNode = GetDefinitionNode();
        if (defNode != null && declNode != defNode)
        {
          fu.Replace(defNode.startLoc, defNode.endLoc, "");
        }
        NewNodeHelper.DeleteNode(declNode, fu);
        FixOverloadModifier(GetName(), false, this.ContainingScope);
        SourceNamespaceDeclaration nsd = (SourceNamespaceDeclaration)AlgUtil.Nth(file.childs, 0);
        fu.AddToAdjustList(nsd);
      }
    }

    /// <summary>
    /// Operators are left as they are. Other members are transformed for the target class, taken
    /// from the container or from the class part's class. A constructor is renamed Create and given
    /// an added integer parameter to make its signature unique. A destructor is renamed Destroy,
    /// and any other method is renamed to resolve the conflict. Overload modifiers are then
    /// recomputed with added true.
    /// </summary>
    public override void resolveColision(SciScope container)
    {
      if (IsOperator)
        return;

      SciClass sciClass = container as SciClass;
      if (sciClass == null)
        sciClass = ((SciClassPart)container).CorrespondingClass;

      DelphiMemberTransformer.Transform(this, sciClass);

      if (Kind == SciElementKind.ekConstructor)
      {
        SetName("Create", false);
        ElementNameConflictUtil.resolveConflictSignature_AddParam(this, ParameterList,
          container, '(', ')', "integer", DelphiProject.GetNameComparer());
      } else if (Kind == SciElementKind.ekDestructor)
      {
        SetName("Destroy", false);
      } else
      {
        ElementNameConflictUtil.resolveConflictSignature_Rename(this, ParameterList,
          container, '(', ')', DelphiProject.GetNameComparer());
      }
      FixOverloadModifier(GetName(), true, container);
    }

    /// <summary>
    /// Invalid identifiers are rejected. A change of letter case only, such as "foo" to "Foo", is
    /// accepted at once, because Delphi names compare without case. An identical name, or any other
    /// name, must form a safe name-plus-signature in the owner, using the Delphi comparer, and then
    /// pass the base checks.
    /// </summary>
    protected override bool CanSetName(string newName)
    {
      if (!NewParserHelper.IsValidId(newName))
        return false;

      if (String.Compare(newName, GetName(), true) == 0)
      {
        if (!newName.Equals(GetName()))
          return true;
      }
      if (!SourceUtil.IsSafeSignature(newName, newName + '(' + ParameterList.GetParametersSignature() + ')', (SciContainer)Owner, DelphiProject.GetNameComparer()))
        return false;
      return base.CanSetName(newName);
    }

    /// <summary>
    /// Builds a dotted chain of enclosing class names, innermost last, and stops at a
    /// DelphiUnitClass. A method of TInner nested in TOuter gives "TInner" and then
    /// "TOuter.TInner". The nearest Delphi namespace declaration supplies its name plus postfix.
    /// Returns the platform's answer.
    /// </summary>
    bool sendRenameNotification(string newName, string oldName)
    {
      string ns = "";
      string qClassName = "";
      SciClass containing_class = this.ContainingClass;
      while (containing_class != null && (!(containing_class is DelphiUnitClass)))
      {
        if (qClassName.Length > 0)
        {
          qClassName = containing_class.Name + "." + qClassName;
        }
        else
        {
          qClassName = containing_class.Name;
        }
        containing_class = containing_class.ContainingClass;
      }

      SciScope containingscope = this.ContainingScope;
      while (containingscope != null && (!(containingscope is SciNamespaceDeclaration)))
      {
        containingscope = containingscope.ContainingScope;
      }

      if (containingscope is DelphiNamespaceDeclaration)
        ns = ((SciNamespaceDeclaration)containingscope).Name + ((DelphiNamespaceDeclaration)containingscope).NamespaceDeclPostfix;

      string parameters = ParametersSignature;
      // Only a plain "(...)" signature is passed, without its parentheses. A generic signature
      // such as "<2>(integer)" doesn't start with "(", so an empty string is sent.
      if (parameters.StartsWith("(") && parameters.EndsWith(")"))
        parameters = parameters.Substring(1, parameters.Length - 2);
      else
        parameters = string.Empty;

      return file.project.platformProject.NotifyRename(file.platformFile.FullName, ns, oldName, newName, "SY_METHOD", "method", qClassName, parameters, string.Empty);
    }


    /// <summary>
    /// Collects the property accessor references in the containing class that point at this method.
    /// After the base rename, it writes the new name into each of them, so the accessors keep
    /// pointing here. For files that are not temporary, the platform is then told of the rename,
    /// and a refusal renames the method back to its old short name.
    /// </summary>
    public override void SetName(string newName, string oldQN, bool renameReferences)
    {
      // avoid acessor corruption
      List<SciReference> rev_refs = new List<SciReference>();
      if (renameReferences)
      {
        foreach (SciMember sm in GetContainingClass().Members)
        {
          if (sm.Kind == SciElementKind.ekPROPERTY)
          {
            foreach (SciReference sr in ((SciCompoundMember)sm).Accessors)
            {
              if (sr.ReferencedElement == this)
                rev_refs.Add(sr);
            }
          }
        }
      }
      // end avoid acessor corruption

      base.SetName(newName, oldQN, renameReferences);

      // avoid acessor corruption
      foreach (SciReference sr in rev_refs)
        sr.ReferenceText = newName;

      // As a field does: the platform renames the calls; if it refuses, the old name comes back.
      if (DelphiGenericFactory.isTemporary(this.file))
        return;
      // The old qualified name is cut at its first parenthesis, so "TFoo.Bar(integer)" becomes
      // "TFoo.Bar" before GetLastId reduces it.
      string oldName = NewNodeHelper.GetLastId(oldQN.IndexOf('(') >= 0 ? oldQN.Substring(0, oldQN.IndexOf('(')) : oldQN);
      bool notificationResult = sendRenameNotification(newName, oldName);
      ((SciProjectExt)file.project).SynchronizeSource();
      if (!notificationResult)
        base.SetName(oldName, this.GetQualifiedName(), renameReferences);
    }

    /// <summary>
    /// The implementation node is fetched before the declaration is renamed. It is then renamed to
    /// ImplementationName with any generics appended. Overload modifiers are recomputed first for
    /// the old name, as removed, then for the new name, as added.
    /// </summary>
    protected override void doSetName(string name, string oldQN)
    {
      using (IFileUpdater fu = file.GetUpdater())
      {
        MethodNode dn = GetDefinitionNode();
        base.doSetName(name, oldQN);
        if (oldQN.IndexOf('(') >= 0)
          oldQN = oldQN.Substring(0, oldQN.IndexOf('('));
        string qName = ImplementationName;

        if (dn != null)
        {
          file.project.Helper.Write.SetName(NewParserHelper.Convert(dn), WithTemplate(qName), fu);
        }
      }
      FixOverloadModifier(NewNodeHelper.GetLastId(oldQN), false, ContainingScope);
      FixOverloadModifier(GetName(), true, ContainingScope);
    }

    /// <summary>
    /// Cuts at the last "&lt;", so "Foo&lt;T&gt;" gives "Foo". A name without "&lt;" is returned
    /// unchanged.
    /// </summary>
    private static string WithoutTemplate(string fullName)
    {
      string result = fullName;
      int i = result.LastIndexOf("<");
      if (i != -1)
        result = result.Substring(0, i);
      return result;
    }

    /// <summary>
    /// Appends the current generic text in brackets, so "TFoo.Bar" with template "T" gives
    /// "TFoo.Bar&lt;T&gt;".
    /// </summary>
    internal string WithTemplate(string fullName)
    {
      string result = fullName;
      if (TemplateParametersText != null && TemplateParametersText.Length > 0)
      {
        result = result + "<" + TemplateParametersText + ">";
      }
      return result;
    }

    /// <summary>
    /// Counts the other functions in the container whose name matches without case. When this
    /// method takes the name, overload is on if any other exists. When it leaves the name, overload
    /// stays on only if at least two others remain. Deleting one of two Bar methods gives the
    /// survivor count 1, so its overload is cleared. This method's own flag is set only when added.
    /// </summary>
    void FixOverloadModifier(string name, bool added, SciScope container)
    {
      int count = 0;
      foreach (SciObject so in container.Objects)
      {
        if (so is SciFunction && so != this && String.Compare(((SciMember)so).Name, name, true) == 0)
          count++;
      }

      bool on = added ? (count > 0) : (count > 1);

      foreach (SciObject so in container.Objects)
      {
        if (so is SciFunction && so != this && String.Compare(((SciMember)so).Name, name, true) == 0)
          ((SciMember)so).SciProperties[SciProperty.spOverload] = on;
      }
      if (added)
        ((SciMember)this).SciProperties[SciProperty.spOverload] = on;
    }

    #region IParseTreeElement Members

    /// <summary>
    /// A new wrapper is built on each access and reads its data from the file when used.
    /// </summary>
    protected override SourceParameterList ParameterList
    {
      get { return new DelphiSourceParameterList(this); }
    }

    /// <summary>
    /// Edits parameter text on the declaration heading and on the implementation heading.
    /// </summary>
    protected class DelphiSourceParameterList : SourceMethod.SourceParameterList
    {
      internal DelphiSourceParameterList(DelphiMethod method)
        : base(method)
      {
      }

      /// <summary>
      /// Calls TypeBuilder.InsertForwardsForParameters before any text changes. The list is wrapped
      /// in parentheses, or becomes empty for null or empty text. The method is then queued for
      /// adjustment and marked changed.
      /// </summary>
      protected override void SetText(string newText)
      {
        TypeBuilder.InsertForwardsForParameters((DelphiMethod)Owner, newText);

        using (IFileUpdater fu = Owner.file.GetUpdater())
        {
          ((DelphiMethod)Owner).SetParameterList(
            newText == null || newText.Length == 0 ? string.Empty : "(" + newText + ")",
             fu);
          fu.AddToAdjustList(Owner);
          Owner.FixChanged();
        }
      }

      /// <summary>
      /// Computed by the resolver from the declaration node's type symbol, not from the raw text.
      /// </summary>
      public override string GetParametersSignature()
      {
        using (IFileUpdater fu = Owner.file.GetUpdater())
        {
          MethodNode mn = (MethodNode)NewParserHelper.Convert(fu.Get(Owner));
          return NewResolver.getParametersSignature(mn.type.Symbol, Owner.Project, Owner);
        }
      }

      /// <summary>
      /// The base paste updates the declaration. The same parameter text is then pasted into the
      /// implementation at the matching position. Nothing more is done when the implementation has
      /// no parameter list, is the declaration node itself, or has kind nkNoParmList.
      /// </summary>
      protected override void doPaste(SourceParameter obj, int pos, bool before)
      {
        DelphiMethod meth = (DelphiMethod)Owner;
        string methodSignature = meth.ParametersSignature;
        using (IFileUpdater fu = Owner.file.GetUpdater())
        {
          base.doPaste(obj, pos, before);
          MethodNode declNode = (MethodNode)NewParserHelper.Convert(fu.Get(Owner));

          MethodNode defNode = meth.GetDefinitionNode();
          if (defNode != null)
          {
            if (defNode.parms == null || defNode == declNode || defNode.parms.kind == Node.Kind.nkNoParmList)
              return;

            string text = obj.GetTextToPaste(SciElementKind.ekPACKAGE);
            INode prev = fu.Get(Owner);
            INode inext = null;
            // The anchor is the pos-th parameter of the declaration, read after the base paste. A
            // negative pos passes a null anchor.
            if (pos >= 0)
            {
              IEnumerable childs = File.Helper.ChildPerformer.Parameters(prev);
              inext = (INode)AlgUtil.Nth(childs, pos);
            }
            File.Helper.Write.PasteParameter(NewParserHelper.Convert(defNode), text, inext, before, fu);
          }
        }
      }
    }

    #endregion
  }
}
