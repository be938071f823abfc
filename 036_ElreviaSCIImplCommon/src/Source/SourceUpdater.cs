/*
 * Reconciles an existing tree of source objects with a freshly parsed node tree, keeping objects
 * that still match, creating new ones and deleting the rest. Phase_I walks files, namespaces and
 * classes, matching non-member children by name (with generic arity) and by kind, and queues
 * class-level holders. Phase_II then matches the members of those queued holders by signature.
 * When a project change is supplied, additions, changes and deletions are reported to it.
 * Namespace and class declarations are registered on or removed from the project in both entry
 * points.
 */
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common.Tuples;
using System;
using System.Collections;

namespace Elrevia.SCI.Impl.Common.Source
{

public class SourceUpdater :
  ISourceUpdater
{
  /// <summary>
  /// These delegates turn an object or node into an (item, key) tuple. Names key non-members and
  /// signatures key members; the node variants take the helper or the owning object as their
  /// parameter.
  /// </summary>
  private static readonly AlgUtil.To SOURCE_NAME = new AlgUtil.To(SourceUpdater.GetSourceObjectName);
  private static readonly AlgUtil.To SOURCE_SIGNATURE = new AlgUtil.To(SourceUpdater.GetObjectSignature);
  private static readonly AlgUtil.To2 NODE_NAME = new AlgUtil.To2(SourceUpdater.GetNodeName);
  private static readonly AlgUtil.To2 NODE_SIGNATURE = new AlgUtil.To2(SourceUpdater.GetNodeSignature);

  // Methods    
  public void Update(SourceFile file)
  {
    file.ReleaseNode();
    file.Stamp();
    this.doUpdate(file);
  }

  protected virtual void doUpdate(SourceFile file)
  {
    ArrayList arrayList = new ArrayList();
    // Both phases run inside one updater scope so they see the same CompilationUnitNode. The file
    // is adjusted to it first and then acts as the root holder.
    using (IFileUpdater fileUpdater = file.GetUpdater())
    {
      file.AdjustNode(fileUpdater.CompilationUnitNode);
      this.Phase_I(file, fileUpdater.CompilationUnitNode, arrayList, file, file.project.CurrentProjectChange);
      this.Phase_II(arrayList, file, file.project.CurrentProjectChange);
    }
  }

  /// <summary>
  /// Refreshes a single class against a new node; passing a null project change means nothing is
  /// reported as added, changed or deleted.
  /// </summary>
  public void update(DelphiClassB ch, INode newNode, SourceFile file)
  {
    ArrayList arrayList = new ArrayList();
    ch.AdjustNode(newNode);
    this.Phase_I(ch, newNode, arrayList, file, null);
    this.Phase_II(arrayList, file, null);
  }

  /// <summary>
  /// Each queued tuple holds a holder, the child list captured for it in Phase_I, and its new node.
  /// Old members are keyed by signature, and every class child of the new node by signature, which
  /// is null for non-members.
  /// </summary>
  private void Phase_II(ArrayList phase_II_front, SourceFile file, SourceProject.ProjectChange pch)
  {
    foreach (Elrevia.SCI.Impl.Common.Tuples.T<SourceObject, IList, INode> t in phase_II_front)
    {
      IList list = AlgUtil.Map(AlgUtil.Filter(t.list, Filters.MEMBER), SourceUpdater.SOURCE_SIGNATURE);
      IList newChilds = AlgUtil.Map2(this.GetChilds_Phase_II(t.second, file.Helper), SourceUpdater.NODE_SIGNATURE, t.first);
      // The index counts every new child, members or not, so a member is inserted at its place
      // among all children. For example, with new children [m1, Nested, m2], Phase_I leaves
      // [Nested]; m1 goes in at 0 to give [m1, Nested]; Nested is skipped but the index moves to
      // 2; m2 goes in at 2 to give [m1, Nested, m2].
      int index = 0;
      foreach (Elrevia.SCI.Impl.Common.Tuples.T<INode, string> nodetuple in newChilds)
      {
        string signature = nodetuple.t2;
        // A null signature marks a non-member, which Phase_I already placed, so it is skipped here
        // but still counted.
        if (signature != null)
        {
          Elrevia.SCI.Impl.Common.Tuples.T<SourceObject, string> tt = this.Find(list, signature);
          // The matched entry is removed so that a repeated signature pairs with a different old
          // object or becomes a new element. The kept object is then rebound to the node.
          if (tt != null)
          {
            list.Remove(tt);
            this.Update(tt.t1, nodetuple.t1);
            Childs childs = ((ChildsHolder) t.first).GetChilds();
            childs.Insert(index, tt.t1);
            SourceElement changedElement = tt.t1 as SourceElement;
            if (changedElement != null && pch != null)
            {
              pch.FixChanged(changedElement);
            }
          }
          else
          {
            // No old member has this signature, so the factory builds a new element owned by the
            // holder.
            SourceElement addedElement = file.Helper.IElementFactory.CreateElement(nodetuple.t1, file, t.first) as SourceElement;
            Childs childs = ((ChildsHolder) t.first).GetChilds();
            childs.Insert(index, addedElement);
            ((SourceMember) addedElement).UpdateSig();
            if (addedElement != null && pch != null)
            {
              pch.FixAdded(addedElement);
            }
          }
        }
        ++index;
      }
      // Entries still in the list found no signature in the new node and are reported as deleted.
      foreach (Elrevia.SCI.Impl.Common.Tuples.T<SourceObject, string> tt in (IEnumerable) list)
      {
        SourceElement sourceElement = tt.t1 as SourceElement;
        if (sourceElement != null && pch != null)
          pch.FixDeleted(sourceElement);
      }
    }
  }

  /// <summary>
  /// Walks the removed subtree depth-first, skipping lazy children that were never loaded. It marks
  /// inheritances deleted, reports elements, and unregisters namespace and class declarations from
  /// the project.
  /// </summary>
  private void MarkDeleteRec(SourceObject obj, SourceProject.ProjectChange pch)
  {
    if (obj is ChildsHolder)
    {
      LazyChilds lazyChilds = ((ChildsHolder) obj).GetChilds() as LazyChilds;
      if (lazyChilds == null || lazyChilds.IsFiled())
      {
        foreach (SourceObject child in ((ChildsHolder) obj).GetChilds())
          this.MarkDeleteRec(child, pch);
      }
    }
    if (obj is SourceClassPart)
    {
      foreach (SourceInheritance inheritance in ((SourceClassPart) obj).inheritances)
        inheritance.FixDeleted();
    }
    Elrevia.SCI.SciElement sciElement = obj as Elrevia.SCI.SciElement;
    if (sciElement != null && pch != null)
      pch.FixDeleted(sciElement);
    SourceNamespaceDeclaration namespaceDeclaration = obj as SourceNamespaceDeclaration;
    if (namespaceDeclaration != null && obj.file.project != null)
      obj.file.project.RemoveNamespaceDeclaration(namespaceDeclaration);
    SourceClassPart sourceClassPart = obj as SourceClassPart;
    if (sourceClassPart == null || obj.file.project == null)
      return;
    obj.file.project.RemoveClassDeclaration(sourceClassPart);
  }

  /// <summary>
  /// Appends the generic arity so that, for example, class Foo with two generic parameters keys as
  /// "Foo&lt;2&gt;" and never matches a plain Foo. Objects that are neither elements nor namespace
  /// declarations are treated as class parts.
  /// </summary>
  private static object GetSourceObjectName(object o)
  {
    string objectName;
    if (o is SourceElement)
    {
      objectName = ((SourceElement) o).GetName();
      if (o is GenericParametersHolder)
      {
        int count = ((GenericParametersHolder) o).GetGenericParameters().Count;
        if (count > 0)
          objectName = objectName + "<" + count + ">";
      }
    }
    else if (o is SourceNamespaceDeclaration)
    {
      objectName = ((SourceNamespaceDeclaration) o).name;
    }
    else
    {
      SourceClassPart sourceClassPart = (SourceClassPart) o;
      objectName = sourceClassPart.GetName();
      if (sourceClassPart.genericParameters.Count != 0)
        objectName = objectName + "<" + sourceClassPart.genericParameters.Count + ">";
    }
    return new Elrevia.SCI.Impl.Common.Tuples.T<SourceObject, string>((SourceObject) o, objectName);
  }

  private static object GetObjectSignature(object o)
  {
    return new Elrevia.SCI.Impl.Common.Tuples.T<SourceObject, string>((SourceElement) o, ((SourceMember) o).Signature);
  }

  /// <summary>
  /// Builds keys in the same format as GetSourceObjectName so they compare equal. A class node
  /// "Foo" with two generic parameters yields "Foo&lt;2&gt;"; only class nodes get the suffix here.
  /// </summary>
  private static object GetNodeName(object o, object param)
  {
    Helper helper = (Helper) param;
    INode node = (INode) o;
    string nodeName = helper.Characteristics.GetName((INode) o);
    if (helper.Identification.isClass(node))
    {
      int genericCount = AlgUtil.Count(helper.ChildPerformer.GenericParameters(node));
      if (genericCount != 0)
      {
        nodeName = nodeName + "<" + genericCount + ">";
      }
    }
    return new Elrevia.SCI.Impl.Common.Tuples.T<INode, string>(node, nodeName);
  }

  /// <summary>
  /// The parameter is the owning holder, and the helper is taken from that holder's containing
  /// file.
  /// </summary>
  private static object GetNodeSignature(object o, object param)
  {
    SourceObjectBase sourceObjectBase = (SourceObjectBase) param;
    Helper helper = ((SourceFile) ((Elrevia.SCI.SciObject) sourceObjectBase).ContainingFile).Helper;
    return new Elrevia.SCI.Impl.Common.Tuples.T<INode, string>((INode) o, SourceUpdater.GetName((INode) o, sourceObjectBase, helper));
  }

  /// <summary>
  /// Lazy children that were never loaded are left untouched. Otherwise the old non-member children
  /// are keyed by name, and the new node's non-member children are keyed by name in the same way.
  /// </summary>
  private void Phase_I(ChildsHolder oldNode_, INode newNode, ArrayList phase_II_front, SourceFile file, SourceProject.ProjectChange pch)
  {
    if (oldNode_.GetChilds() is LazyChilds && !((LazyChilds) oldNode_.GetChilds()).IsFiled())
      return;
    IList oldChilds = AlgUtil.Map(this.GetChilds_Phase_I(oldNode_), SourceUpdater.SOURCE_NAME);
    IList newChilds = AlgUtil.Map2(this.GetChilds_Phase_I(newNode, file.Helper), SourceUpdater.NODE_NAME, file.Helper);
    SourceObject oldNode = oldNode_ as SourceObject;
    // Class parts and DelphiClassB holders are queued for Phase_II with their child list before
    // the children are dropped.
    if (oldNode != null && this.isPhase_I_to_II_front(oldNode))
    {
      IList childList = oldNode_.GetChilds().AsCollection as IList;
      phase_II_front.Add(new Elrevia.SCI.Impl.Common.Tuples.T<SourceObject, IList, INode>(oldNode, childList, newNode));
      AlgUtil.Map(AlgUtil.Filter(childList, Filters.MEMBER), SourceUpdater.SOURCE_SIGNATURE);
    }
    // The children are rebuilt in the order of the new nodes: matched objects are re-added and the
    // rest are created.
    oldNode_.GetChilds().DropChilds();
    foreach (Elrevia.SCI.Impl.Common.Tuples.T<INode, string> t in newChilds)
    {
      string childName = t.t2;
      Elrevia.SCI.Impl.Common.Tuples.T<SourceObject, string> tt = this.Find(oldChilds, childName);
      // A match needs the same key and the same kind. When a name is reused for a different kind,
      // a new object is created and the old one is deleted afterwards.
      if (tt != null && this.TestKind(tt.t1, t.t1, file.Helper.Identification))
      {
        oldChilds.Remove(tt);
        this.Update(tt.t1, t.t1);
        oldNode_.GetChilds().Add(tt.t1);
        Elrevia.SCI.SciElement ns = tt.t1 as Elrevia.SCI.SciElement;
        // A class part is not an element itself, so its corresponding class is reported as
        // changed.
        if (ns == null && tt.t1 is SourceClassPart)
          ns = ((SourceClassPart) tt.t1).GetCorrespondingClass();
        if (ns != null && pch != null)
          pch.FixChanged(ns);
        ChildsHolder childHolder = tt.t1 as ChildsHolder;
        if (childHolder != null)
          this.Phase_I(childHolder, t.t1, phase_II_front, file, pch);
      }
      else
      {
        SourceObject sourceObject = file.Helper.IElementFactory.CreateElement(t.t1, file, oldNode_ as SourceObject);
        oldNode_.GetChilds().Add(sourceObject);
        if (sourceObject is SourceNamespaceDeclaration)
          file.project.AddNamespaceDeclaration((SourceNamespaceDeclaration) sourceObject, true);
        Elrevia.SCI.SciElement ns = sourceObject as Elrevia.SCI.SciElement;
        // A new class part is reported as a change of its corresponding class rather than as an
        // addition; other new elements are reported as added.
        if (sourceObject is SourceClassPart)
        {
          file.project.AddClassDeclaration((SourceClassPart) sourceObject, true);
          ns = ((SourceClassPart) sourceObject).GetCorrespondingClass();
          if (pch != null)
            pch.FixChanged(ns);
        }
        else if (ns != null && pch != null)
          pch.FixAdded(ns);
        ChildsHolder childHolder = sourceObject as ChildsHolder;
        if (childHolder != null)
          this.Phase_I(childHolder, t.t1, phase_II_front, file, pch);
      }
    }
    // Old children left without a match are deleted together with their whole subtree.
    foreach (Elrevia.SCI.Impl.Common.Tuples.T<SourceObject, string> t in (IEnumerable) oldChilds)
      this.MarkDeleteRec(t.t1, pch);
  }

  /// <summary>
  /// The kind is compared against the namespace kind, against a class part's own kind field, or
  /// against the element's Kind.
  /// </summary>
  private bool TestKind(SourceObject o, INode n, Identification id)
  {
    if (o is SourceNamespaceDeclaration)
      return id.GetKind(n) == SciElementKind.seNamespace;
    if (o is SourceClassPart)
      return id.GetKind(n) == ((SourceClassPart) o).kind;
    return id.GetKind(n) == ((Elrevia.SCI.SciElement) o).Kind;
  }

  /// <summary>
  /// Returns the first entry whose non-null key equals the name, compared case-sensitively with
  /// Equals. A null name matches nothing.
  /// </summary>
  private Elrevia.SCI.Impl.Common.Tuples.T<SourceObject, string> Find(IList list, string name)
  {
    foreach (Elrevia.SCI.Impl.Common.Tuples.T<SourceObject, string> t in (IEnumerable) list)
    {
      string candidateName = t.t2;
      if (candidateName != null && candidateName.Equals(name))
        return t;
    }
    return null;
  }

  private bool isPhase_I_to_II_front(SourceObject o)
  {
    if (!(o is SourceClassPart))
      return o is DelphiClassB;
    return true;
  }

  /// <summary>
  /// A null node yields no children. A class node yields its non-member children and a file or
  /// namespace node yields its elements.
  /// </summary>
  private IList GetChilds_Phase_I(INode node, Helper helper)
  {
    if (node == null)
      return new ArrayList();
    if (helper.Identification.isClass(node))
      return AlgUtil.FilterNot<INode>(helper.ChildPerformer.Class(node), new AlgUtil.To<INode, bool>(helper.Identification.isMember));
    if (helper.Identification.isFileOrNamespace(node))
      return helper.ChildPerformer.FileOrNamespaceElements(node);
    return null;
  }

  /// <summary>
  /// Members are filtered out on the old side too, mirroring the node-side filter, so both lists
  /// cover the same kinds.
  /// </summary>
  private ArrayList GetChilds_Phase_I(ChildsHolder oldNode)
  {
    ArrayList arrayList = new ArrayList();
    foreach (object obj in AlgUtil.Filter(oldNode.GetChilds(), Filters.NOTMEMBER))
      arrayList.Add(obj);
    return arrayList;
  }

  private IList GetChilds_Phase_II(INode oldNode, Helper h)
  {
    return h.ChildPerformer.Class(oldNode);
  }

  /// <summary>
  /// Only member nodes get a signature; for other nodes the null result makes Phase_II skip them.
  /// </summary>
  private static string GetName(INode n, SourceObjectBase sobj, Helper h)
  {
    if (h.Identification.isMember(n))
      return NodeUtil.GetSignature(n, sobj, h);
    return null;
  }

  private void Update(SourceObject old, INode new_)
  {
    old.AdjustNode(new_);
  }
}

}
