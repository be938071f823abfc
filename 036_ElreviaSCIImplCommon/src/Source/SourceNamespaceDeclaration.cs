/*
 * Models one namespace declaration block in a source file: declared children go in childs, and
 * extra objects created from syntax nodes go in objects. AdjustNode reads the name and rebuilds
 * objects from the node but leaves childs untouched. Edits go through the file's updater. Delete
 * removes the text, detaches the declaration, reports the removed members to the current project
 * change and then deletes an owner or file left empty, while pasting inserts text at the helper's
 * default position and adds the clone to childs. Offset lookups search childs first, then objects,
 * and fall back to an enum constant.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.SCI.Ext;

namespace Elrevia.SCI.Impl.Common.Source;

[Serializable()]
public class SourceNamespaceDeclaration : SourceObject, SciNamespaceDeclaration, ChildsHolder
{
    /// <summary>
    /// Set by the constructor or AdjustData; the SciNamespaceDeclaration.Name setter does not
    /// change it.
    /// </summary>
    internal string name;

    public readonly Childs childs = [];
    /// <summary>
    /// Extra objects built from the node's object children; AdjustNode swaps in a new list each
    /// time.
    /// </summary>
    public ArrayList objects = [];


    public SourceNamespaceDeclaration(SourceFile file, SourceObject owner) : base(file, owner)
    {
    }


    public SourceNamespaceDeclaration(string name, SourceFile file, SourceObject owner) : base(file, owner)
    {
        this.name = name;
    }

    public override void Dispose()
    {
        childs.Clear();
        // Each extra object is disposed before the list is cleared and set to null, so the
        // declaration cannot be used after Dispose.
        foreach (SourceObjectBase o in objects)
        {
            o.Dispose();
        }

        objects.Clear();
        objects = null;
        name = null;
        base.Dispose();
    }

    protected void AdjustData(string name)
    {
        this.name = name;
    }

    public override void AdjustNode(INode node)
    {
        string name = file.Helper.Characteristics.GetName(node);

        // A fresh list is built from the node's object children through the helper's
        // CreateExtraObject.
        objects = [];

        foreach (INode n in file.Helper.ChildPerformer.Objects(node))
        {
            SciObject o = file.Helper.Deep.CreateExtraObject(n, file, this);
            objects.Add(o);
        }
        AdjustData(name);
    }

    /// <summary>
    /// A namespace declaration cannot be cloned: this returns null, and the copy methods below do
    /// nothing or also return null.
    /// </summary>
    public sealed override SourceObject CloneTo(SourceFile file, SourceObject owner)
    {
        return null;
    }

    public override void CloneTo(SourceObject obj)
    {
    }

    protected internal override SourceObjectBase Copy()
    {
        return null;
    }

    internal void RemoveFromOwner()
    {
        // With no owner the declaration sits directly in the file, so it is removed from the
        // file's children instead.
        if (Owner != null)
        {
            ((ChildsHolder)Owner).GetChilds().Remove(this);
        }
        else
        {
            ((ChildsHolder)file).GetChilds().Remove(this);
        }
    }

    internal void doDelete()
    {
        using (IFileUpdater updater = file.GetUpdater())
        {
            // Getting the node first makes sure the positions read next are current; the whole
            // range is then replaced with empty text.
            updater.Get(this);
            SciTextPositions pos = GetPositions();
            updater.Replace(pos.StartOffset, pos.EndOffset, "");
        }
    }

    protected internal override void Delete()
    {
        // The order matters: unregister from the project, remove the text and detach within one
        // updater scope, report every collected member as deleted, and finally cascade.
        RemoveNamespaceDeclarationFromNamespace();
        using (file.GetUpdater())
        {
            doDelete();
            RemoveFromOwner();
        }

        ArrayList changed = [];
        var theses = new ArrayList();
        theses.Add(this);
        // Gathers this declaration's members through COLLECT_MEMBERS so each one can be reported
        // to the project change.
        AlgUtil.Fold(theses, changed, SourceProject.COLLECT_MEMBERS);
        foreach (SciElement el in changed)
        {
            file.project.CurrentProjectChange.FixDeleted(el);
        }

        // Cascades upward: for example, a nested declaration that was its owner's only child makes
        // the owner delete itself too, and a top-level declaration that leaves the file with no
        // children deletes the file.
        if (Owner != null && ((ChildsHolder)Owner).GetChilds().Count == 0)
        {
            Owner.Delete();
        }

        if (Owner == null && file.childs.Count == 0)
        {
            file.Delete();
        }
    }

    protected void RemoveNamespaceDeclarationFromNamespace()
    {
        file.project.RemoveNamespaceDeclaration(this);
    }


    protected internal virtual void SetName(string newName, int pos)
    {
        using (IFileUpdater updater = file.GetUpdater())
        {
            // Writes the new name into the node at the given position and queues the declaration
            // for adjustment so the name is read back; the AfterSetName hook runs while the
            // updater is still open.
            INode node = updater.Get(this);
            file.Helper.Write.SetNDNeme(node, newName, pos, updater);
            updater.AddToAdjustList(this);
            AfterSetName(newName, pos);
        }
    }

    protected virtual void AfterSetName(string newName, int pos)
    {
    }


    Childs ChildsHolder.GetChilds()
    {
        return childs;
    }


    /// <summary>
    /// Only direct children are scanned; deeper declarations are not included.
    /// </summary>
    internal ArrayList NamespaceDeclarations()
    {
        ArrayList namespaceDeclarations = [];
        foreach (SciObject obj in childs)
        {
            if (obj is SciNamespaceDeclaration)
            {
                namespaceDeclarations.Add(obj);
            }
        }
        return namespaceDeclarations;
    }

    protected internal virtual SourceObject PasteObject(SciObject o, SciObject anchor, bool before)
    {
        SourceObject obj = (SourceObject)o;
        // A null clone means the paste failed, and nothing else is done.
        SourceObject clone = doPasteObject(obj);
        if (clone == null)
        {
            return null;
        }

        if (clone is SourceElement)
        {
            ((SourceElement)clone).FixAdded();
            using (IFileUpdater updater = file.GetUpdater())
            {
                ((SourceElement)clone).tagList.SetTextExternal(((SourceElement)obj).tagList.GetText());
                updater.AddToAdjustList(clone);
            }
        }
        else if (clone is SourceClassPart)
        {
            using (IFileUpdater updater = file.GetUpdater())
            {
                ((SourceClassPart)clone).tagList.SetTextExternal(((SourceClassPart)obj).tagList.GetText());
                updater.AddToAdjustList(clone);
            }
        }

        return clone;
    }

    protected virtual SourceObject doPasteObject(SourceObject obj)
    {
        SourceObject result = null;
        using (IFileUpdater updater = file.GetUpdater())
        {
            if (obj is SourceElement)
            {
                ((SourceElement)obj).resolveColision(this);
            }

            string text = obj.GetTextToPaste(SciElementKind.Unknown);
            text = AddTypePreffix(obj, text);
            result = obj.CloneTo(file, this);
            if (result == null)
            {
                // A source whose CloneTo returns null, such as another namespace declaration,
                // aborts before any text is written.
                return null;
            }
            if (result is SourceMember mbr)
            {
                // The member's signature is refreshed now that it belongs to this container.
                mbr.UpdateSig();
            }

            INode ndCont = updater.Get(this);
            int pos = file.Helper.Write.GetDefaultPositionToPasteTo(ndCont);
            // The text goes at the helper's default paste position in this declaration's node,
            // followed by a newline.
            updater.Replace(pos, pos, text + "\n");
            childs.Add(result);
        }

        return result;
    }

    protected virtual string AddTypePreffix(SourceObject obj, string text)
    {
        return text;
    }

    protected internal override void Visit(SciReferenceVisitor visitor, bool inDelarationsOnly)
    {
        foreach (SourceObject obj in childs)
        {
            obj.Visit(visitor, inDelarationsOnly);
        }
    }

    /// <summary>
    /// A non-enum child whose inclusive range holds the offset wins at once. Otherwise the extra
    /// objects are tried, and then the last enum constant that matched, whose lookup is used only
    /// if it is non-null. With no hit, DotLevel gives null and other levels give this declaration.
    /// </summary>
    public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
    {
        SourceObject enumObj = null;
        foreach (SourceObject obj in childs)
        {
            {
                SciTextPositions pos = obj.GetPositions();
                if (pos.StartOffset <= offset && pos.EndOffset >= offset)
                {
                    if (!(obj is SciElement) || ((SciElement)obj).Kind != SciElementKind.MemberEnumConstant)
                    {
                        return obj.ObjectAtPosition(level, offset);
                    }
                    else if (((SciElement)obj).Kind == SciElementKind.MemberEnumConstant)
                    {
                        enumObj = obj;
                    }
                }
            }
        }

        foreach (SourceObjectBase obj in objects)
        {
            SciTextPositions pos = obj.GetPositions();
            if (pos.StartOffset <= offset && pos.EndOffset >= offset)
            {
                return obj.ObjectAtPosition(level, offset);
            }
        }

        if (enumObj != null)
        {
            SciObject so = enumObj.ObjectAtPosition(level, offset);
            if (so != null)
            {
                return so;
            }
        }

        return level == SciObjectAtPositionLevel.DotLevel ? null : this;
    }

    public SciNamespace GetNamespace()
    {
        // Resolves the namespace through the project's GetVE with this declaration.
        return (SciNamespace)file.project.GetVE(this, true);
    }


    SciNamespace SciNamespaceDeclaration.Namespace => GetNamespace();

    IEnumerable SciNamespaceDeclaration.NamespaceDeclarationList => NamespaceDeclarations();

    string SciNamespaceDeclaration.Name
    {
        get => name;
        // Renaming through this interface is ignored, matching CanSetName, which always returns
        // false.
        set { }
    }

    IEnumerable SciNamespaceDeclaration.Classes
    {
        get
        {
            ArrayList classes = [];
            // Copies only the children that pass the CLASS filter.
            childs.CopyTo(classes, Filters.CLASS);
            return classes;
        }
    }

    bool SciNamespaceDeclaration.CanSetName(string name)
    {
        return false;
    }

    IEnumerable SciScope.DeclaredElements
    {
        get
        {
            // Only children that are SciElement are reported; other child objects are skipped.
            ArrayList elements = [];
            foreach (SciObject obj in childs)
            {
                if (obj is SciElement)
                {
                    elements.Add(obj);
                }
            }
            return elements;
        }
    }

    bool SciScope.IsDeleted => false;

    /// <summary>
    /// No expressions or statements are visited at this level.
    /// </summary>
    void SciScope.VisitExpressions(SciExpressionVisitor visitor, int expressionKind)
    {
    }

    void SciScope.VisitExpressions(SciExpressionVisitor visitor)
    {
    }

    void SciScope.VisitStatements(SciStatementVisitor visitor, int statementKind)
    {
    }

    void SciScope.VisitStatements(SciStatementVisitor visitor)
    {
    }

    void SciScope.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
    {
        // Wraps the visitor so that only references to the given element get through, and visits
        // declarations and bodies alike.
        Visit(new FilteredVisitor(visitor, referencedElement), false);
    }

    void SciScope.VisitReferences(SciReferenceVisitor visitor)
    {
        Visit(visitor, false);
    }

    /// <summary>
    /// Pasting through the container interface is refused; the PasteObject method above is the
    /// paste path.
    /// </summary>
    bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
    {
        return false;
    }

    SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
    {
        return null;
    }

    IEnumerable SciContainer.Objects
    {
        get
        {
            // Extra objects come first, followed by the declared children.
            ArrayList objects = [];
            objects.AddRange(this.objects);
            foreach (object child in childs)
            {
                objects.Add(child);
            }

            return objects;
        }
    }

    private SciNamespaceDeclaration AsSciNamespaceDeclaration => this;
    private SciContainer AsSciContainer => this;
    private SciScope AsSciScope => this;
}
