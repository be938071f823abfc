/*
 * Represents a forward declaration in a Delphi source file and finds its parse node again each
 * time it is needed, without storing it. The node is found by position: this object's index in its
 * owner's object list picks the child at the same index under the owner's node, or under the
 * compilation unit when there is no owner. Both lists must therefore stay in the same order.
 * Renaming, unlinking, the signature, text positions and the referenced-element lookup all go
 * through this lookup, while the cloning and copy overrides do nothing or return null.
 */
using System;
using System.Collections;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI;
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
    [Serializable]
    public class DelphiForward : SourceObject, SciForwardDeclaration, ICanResolveNode
    {
        public DelphiForward(SourceFile file, SourceObject owner) : base(file, owner) { }

        INode ICanResolveNode.Node
        {
            get { return NewParserHelper.Convert( ForwardNode ); }
        }

        /// <summary>
        /// Each read opens its own file updater and repeats the whole search. For example, if this
        /// forward is the third entry (index 2) in a namespace's objects, the third child of that
        /// namespace's node is returned.
        /// </summary>
        private Node ForwardNode
        {
            get
            {
                Node node;
                using( IFileUpdater fu = file.GetUpdater())
                {
                    INode rootnode;
                    if( (Owner == null) )
                        rootnode = fu.CompilationUnitNode;
                    else
                        rootnode = fu.Get(Owner);
                    // An unrecognised owner kind falls back to the file's top-level objects, which
                    // is the same list used when there is no owner.
                    ArrayList objlist;
                    if( ( Owner == null ) )
                        objlist = file.objects;
                    else if( ( Owner is SourceNamespaceDeclaration ) )
                        objlist = ( (SourceNamespaceDeclaration)Owner ).objects;
                    else if( ( Owner is SourceClassPart ) )
                        objlist = ( (SourceClassPart)Owner ).objects;
                    else if(Owner is DelphiUnitClass )
                    {
                        // A DelphiUnitClass keeps its children in childs, so they are copied into
                        // an ArrayList to give IndexOf the same list shape as the other owners.
                        objlist = new ArrayList();
                        foreach( SourceObject obj in ((DelphiUnitClass)Owner).childs)
                            objlist.Add(obj);
                    }
                    else
                        objlist = file.objects;

                    int index = objlist.IndexOf( this );
                    IEnumerable objects =
                        file.project.Helper.ChildPerformer.Objects(rootnode);
                    node = NewParserHelper.Convert( (INode)
                                                            AlgUtil.Nth(objects, index));
                }
                return node;
            }
        }

        /// <summary>
        /// Resolves the node again and writes the new name through the updater that this method
        /// opens and disposes itself.
        /// </summary>
        internal void ProcessRename(string newname)
        {
            using( IFileUpdater fu = file.GetUpdater())
            {
                INode node = NewParserHelper.Convert( ForwardNode );
                file.project.Helper.Write.SetName(node, newname, fu);
            }
        }

        /// <summary>
        /// The owner must implement SciScope, because the cast throws otherwise. With no owner, the
        /// file itself is the scope.
        /// </summary>
        public SciScope Scope
        {
            get
            {
                if( Owner != null )
                    return (SciScope) Owner;
                return file;
            }
        }

        public string Signature
        {
            get
            {
                Node n = ForwardNode;
                // Class references get a full signature. Other forward kinds, and a class, interface
                // or record forward (the parser's aggregate node with forward set), give only their
                // bare name, as the forward helper compares it; any other kind gives null.
                if( n.kind == Node.Kind.ClassRef )
                    return NodeUtil.GetSignature(NewParserHelper.Convert(n), Owner, file.project.Helper);
                else if( n.kind == Node.Kind.RecordForward || n.kind == Node.Kind.TypedefForward ||
                    n.kind == Node.Kind.SetForward || n.kind == Node.Kind.EnumForward ||
                    n.kind == Node.Kind.ArrayForward || n is AggregateNode)
                    return Node.NameOf(((NamedNode)n).name);
                else
                    return null;
            }
        }

        /// <summary>
        /// Blanks the node's whole text span from startLoc to endLoc. The caller supplies and owns
        /// the updater that records the edit.
        /// </summary>
        public void Unlink( IFileUpdater fu)
        {
            Node node = ForwardNode;
            fu.Replace(node.startLoc, node.endLoc, string.Empty );
        }

        public override void CloneTo(SourceObject obj) { }

        public sealed override SourceObject CloneTo(SourceFile file, SourceObject owner)
        {
            return null;
        }

        public override void AdjustNode(INode n)
        {
        }

        /// <summary>
        /// Returns this forward for any level and offset, since it has no finer parts to resolve.
        /// </summary>
        public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
        {
            return this;
        }

        protected override void Visit(SciReferenceVisitor visitor, bool inDelarationsOnly)
        {
        }

        protected override SourceObjectBase Copy()
        {
            return null;
        }

        /// <summary>
        /// A null node yields the empty span (0, 0) instead of failing.
        /// </summary>
        public override SciTextPositions GetPositions()
        {
            Node n = ForwardNode;
            if (n != null)
                return new SciTextPositions(n.startLoc, n.endLoc);
            else
                return new SciTextPositions(0, 0);


        }
        #region SciForwardDeclaration Members

        /// <summary>
        /// Returns the first class part in the scope whose corresponding class name equals the
        /// signature, ignoring case, or null if none matches. A null signature never matches,
        /// because Equals with null returns false.
        /// </summary>
        SciElement SciForwardDeclaration.ReferencedElement
        {
            get
            {
                SciScope scope = this.Scope;
                string sig = this.Signature;
                foreach(SciObject obj in scope.Objects)
                {
                    if( obj is SciClassPart )
                    {
                        SciClass cls = ((SciClassPart)obj).CorrespondingClass;
                        if( cls.Name.Equals( this.Signature, StringComparison.InvariantCultureIgnoreCase))
                            return cls;
                    }
                }
                return null;

            }

        }

        #endregion
    }
}
