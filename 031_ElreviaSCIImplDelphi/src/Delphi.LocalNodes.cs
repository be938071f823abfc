/*
 * Wraps parser nodes for Delphi constructs that appear inside routines as Sci code-model elements:
 * procedural types, enums and their values, local variables, parameters, nested functions, and
 * inline or local record types. Each wrapper is built from a Node, the SourceFile and an owner,
 * and works out its type or children on first use, caching the result in a field. Delegates and
 * inner functions build their parameter lists the same way. They cut the raw parameter text out of
 * the file text, and each node returned by ChildPerformer.Parameters becomes a
 * DelphiLocalParameter inside a DelphiLocalParameterList. Most setters and the CanSet and Paste
 * members ignore their input or return false or null, so editing operations cannot change these
 * elements. The Visit overrides walk types, parameters and bodies before handing off to the base
 * visitor.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.Delphi;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.DeepObjects;

namespace Elrevia.SCI.Impl.Delphi
{
    // delphi extensions!
    // new delphi classes injected into dol tree.
    internal class DelphiLocalDelegate : DelphiLocalClass, SciDelegate
    {
        /// <summary>
        /// Return type, built once by TypeBuilder.NewType on the first ReturnType read and reused
        /// after that.
        /// </summary>
        private SciType cashed_type;
        /// <summary>
        /// Stays null until ParameterList is first read, then holds the built list for the rest of
        /// this object's life.
        /// </summary>
        private DelphiLocalParameterList parameters;

        internal DelphiLocalDelegate(
            Node varnode,
            SourceFile file,
            SourceObjectBase owner)
            : base(SciElementKind.ekDelegate, varnode, file, owner)
        {
        }

        /// <summary>
        /// A delegate exposes no members, so this returns the shared empty enumerable.
        /// </summary>
        protected override IEnumerable GetMembers()
        {
            return StubEmptyEnumerable.Instance;
        }

        /// <summary>
        /// Visits the return type first, then every parameter, then the base. Reading ParameterList
        /// here triggers the lazy build of the list if it has not happened yet.
        /// </summary>
        protected override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly)
        {
            SourceTypedef.VisitType(((SciDelegate)this).ReturnType, visitor, inDeclarationsOnly);

            foreach (SciParameter parameter in ((SciDelegate)this).ParameterList.Parameters)
            {
                parameter.VisitReferences(visitor, inDeclarationsOnly);
            }
            base.Visit(visitor, inDeclarationsOnly);
        }

        internal bool IsOfObject
        {
            // Reads the isOfObject flag straight from the node. The cast throws if varnode is not
            // a MethodNode.
            get { return ((MethodNode)this.varnode).isOfObject; }
        }

        SciType SciDelegate.ReturnType
        {
            get
            {
                if (cashed_type == null)
                {
                    cashed_type = TypeBuilder.NewType(this);
                }
                return cashed_type;
            }
            set
            {
                // Assigning a return type is not supported and throws.
                throw new Exception("The method or operation is not implemented.");
            }
        }

        SciParameterList SciDelegate.ParameterList
        {
            get
            {
                if (parameters == null)
                {
                    ArrayList parms = new ArrayList();
                    string parsText = String.Empty;
                    FormalParameters formalParameters = ((MethodNode)this.varnode).parms;
                    // A missing parameter node, a node of kind nuNull, or an empty list all lead
                    // to the same result: a list with empty text and no parameters.
                    if (formalParameters != null && formalParameters.kind != Node.Kind.nuNull && formalParameters.Count > 0)
                    {

                        int start = formalParameters[0].startLoc;
                        // The span runs from the first parameter's start to the last parameter's
                        // end. For example, startLoc 10 and endLoc 25 give length 15, and
                        // Substring(10, 15) takes characters 10 to 24.
                        int length = formalParameters[formalParameters.Count - 1].endLoc - start;
                        // A zero or negative span leaves parsText empty instead of passing a
                        // negative length to Substring, which would throw.
                        if (length > 0)
                        {
                            parsText = this.file.GetText().Substring(start, length);
                        }
                        // Parameter elements come from ChildPerformer.Parameters on the converted
                        // node, not from the formalParameters entries. Each one is converted back
                        // to a Node and owned by this delegate.
                        foreach (INode param in this.file.project.Helper.ChildPerformer.Parameters(NewParserHelper.Convert(this.varnode)))
                        {
                            Node node = NewParserHelper.Convert(param);
                            parms.Add(new DelphiLocalParameter(node, this.file, this));
                        }
                    }
                    // The list is stored even when it is empty, so the build runs only once.
                    this.parameters = new DelphiLocalParameterList(parsText, parms);
                }
                return this.parameters;
            }
        }

        bool SciDelegate.CanSetReturnType(SciType type)
        {
            // This throws instead of returning false, so callers cannot probe it the way they
            // probe other CanSet members.
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Read-only list that keeps the parameter text and elements exactly as given to its
    /// constructor.
    /// </summary>
    internal class DelphiLocalParameterList : SciParameterList
    {
        private string text;
        private ArrayList parms;

        internal DelphiLocalParameterList(string text, ArrayList parms)
        {
            this.text = text;
            this.parms = parms;
        }

        #region SciParameterList Members

        string SciParameterList.Text
        {
            get { return text; }
            // Assignments are ignored, and CanSetText always reports false.
            set { }
        }

        bool SciParameterList.CanSetText(string text)
        {
            return false;
        }

        IEnumerable SciParameterList.Parameters
        {
            get { return parms; }
        }

        #endregion

        #region SciContainer Members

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
            // Container traversal sees exactly the same collection as Parameters.
            get { return ((SciParameterList)this).Parameters; }
        }

        #endregion
    }


    internal class DelphiLocalEnum : DelphiLocalClass
    {
        private ArrayList members;

        internal DelphiLocalEnum(
            Node varnode,
            SourceFile file,
            SourceObjectBase owner)
            : base(SciElementKind.ekEnum, varnode, file, owner)
        {
        }

        /// <summary>
        /// Builds the value list once. CollectCommaSeparatedNames_ fills names with one node per
        /// comma-separated entry of the enum node, and each node becomes a DelphiLocalEnumField
        /// owned by this enum. Later calls return the cached list.
        /// </summary>
        protected override IEnumerable GetMembers()
        {
            if (this.members == null)
            {
                this.members = new ArrayList();

                ArrayList names = new ArrayList();
                NewNodeHelper.CollectCommaSeparatedNames_(names, ((EnumNode)varnode).enums);
                foreach (Node node in names)
                {
                    this.members.Add(new DelphiLocalEnumField(node, this.file, this));
                }
            }
            return members;
        }

        /// <summary>
        /// For an enum, the fields and the members are the same cached list.
        /// </summary>
        protected override IEnumerable GetFields()
        {
            return this.GetMembers();
        }
    }

    internal class DelphiLocalEnumField : DelphiLocalElement, SciField
    {
        internal
            DelphiLocalEnumField(
            Node varnode,
            SourceFile file,
            SourceObjectBase owner)
            : base(SciElementKind.ekEnumField, varnode, file, owner)
        {
        }
        SciMemberDefinition SciMember.Definition
        {
            get { return null; }
        }

        string SciMember.Signature
        {
            get { return GetSignature(); }
        }

        /// <summary>
        /// This is null when the owner is not a SciClass.
        /// </summary>
        SciClass SciMember.ContainingClass
        {
            get { return this.Owner as SciClass; }
        }

        bool SciVariable.CanSetInitialValue(SciExpression expression)
        {
            return false;
        }

        bool SciVariable.CanSetType(SciType type)
        {
            return false;
        }

        SciExpression SciVariable.InitialValue
        {
            get { return null; }
            set { }
        }

        SciType SciVariable.Type
        {
            // Creates a new type object on every read, each one referring to the owning enum, so
            // each value's type is its enum. The cast throws if the owner is not a SciElement.
            get { return new DelphiReferenceToKnownObjectType(file, this, (SciElement)this.Owner); }
            set { }
        }
    }


    internal class DelphiLocalVar : DelphiLocalElement, SciVariable
    {
        /// <summary>
        /// Set from the constructor argument. The kind-taking constructor always sets it to false.
        /// </summary>
        internal bool fake;
        /// <summary>
        /// Flags taken from Characteristics.GetProperties in AdjustNode. A value of zero means the
        /// variable has no properties.
        /// </summary>
        private SciPropertiesAsFlags properties;
        private SciType cashed_type;

        /// <param name="varnode">FakeFieldNode</param>
        internal DelphiLocalVar(
            Node varnode,
            SourceFile file,
            SourceObjectBase owner,
            bool fake)
            : base(SciElementKind.ekLocalVariable, varnode, file, owner)
        {
            this.fake = fake;
        }

        /// <param name="varnode">FakeFieldNode</param>
        internal DelphiLocalVar(
            SciElementKind kind,
            Node varnode,
            SourceFile file,
            SourceObjectBase owner)
            : base(kind, varnode, file, owner)
        {
            this.fake = false;
        }

        /// <summary>
        /// Visits the base, then the type, and the initializer only when inDeclarationsOnly is
        /// false. Declaration-only visits therefore never enter the initial-value expression.
        /// </summary>
        protected override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly)
        {
            base.Visit(visitor, inDeclarationsOnly);
            SourceTypedef.VisitType(Type, visitor, inDeclarationsOnly);
            if (!inDeclarationsOnly)
            {
                SciExpression initialValue = ((SciVariable)this).InitialValue;
                if (initialValue != null)
                {
                    initialValue.VisitReferences(visitor);
                }
            }
        }

        public override SciTextPositions GetPositions()
        {
            // Positions come from the span of the wrapped field node, not from the FakeFieldNode
            // itself. The cast requires varnode to be a FakeFieldNode.
            FakeFieldNode ffn = (FakeFieldNode)varnode;
            return new SciTextPositions(ffn.field.startLoc, ffn.field.endLoc);
        }

        public override void AdjustNode(INode n)
        {
            base.AdjustNode(n);
            // Recomputed after every base adjustment, so the flags always match the current node.
            properties = this.file.project.Helper.Characteristics.GetProperties(n);
        }

        internal override SciProperties GetProperties()
        {
            // Zero flags map to the shared empty instance. Any other value is wrapped read-only,
            // with CannotRefactor_Properties passed alongside.
            if (properties == 0)
            {
                return StubEmptyProperties.Instance; // fields/constants have no properties
            }
            else
            {
                return new ReadOnlyProperties(properties, SciPropertiesAsFlags.CannotRefactor_Properties);
            }
        }

        bool SciVariable.CanSetInitialValue(SciExpression expression)
        {
            return false;
        }

        bool SciVariable.CanSetType(SciType type)
        {
            return false;
        }

        SciExpression SciVariable.InitialValue
        {
            get
            {
                Node name = ((FakeFieldNode)varnode).name;
                Node field = ((FakeFieldNode)varnode).field;
                // An initial value exists only when the name is an identifier and a field node is
                // present. A constant yields its value and a parameter yields its initializer.
                // Every other case returns null, and a new expression is built on each read.
                if (name.kind == Node.Kind.nuId && field != null)
                {
                    if (field.kind == Node.Kind.nuConstant)
                    {
                        ConstNode cnode = (ConstNode)field;
                        return ElementFactory.CreateExpression(cnode.value, this.file, this);
                    }
                    else if (field.kind == Node.Kind.nuParam)
                    {
                        FormalParamNode fp = (FormalParamNode)field;
                        return ElementFactory.CreateExpression(fp.initializer, this.file, this);
                    }
                }
                return null;
            }

            set
            {
                return;
            }
        }

        /// <summary>
        /// Built lazily and cached like the delegate's return type. Assignments are ignored.
        /// </summary>
        public SciType Type
        {
            get
            {
                if (this.cashed_type == null)
                {
                    this.cashed_type = TypeBuilder.NewType(this);
                }
                return this.cashed_type;
            }

            set
            {
                return;
            }
        }
    }

    // delphi local parameter
    internal class DelphiLocalParameter : DelphiLocalVar, SciParameter
    {
        /// <summary>
        /// Uses the kind-taking base constructor, so a parameter is never fake and gets the kind
        /// ekParameter.
        /// </summary>
        internal DelphiLocalParameter(
            Node varnode,
            SourceFile file,
            SourceObjectBase owner)
            : base(SciElementKind.ekParameter, varnode, file, owner)
        {
        }

        SciObject SciParameter.Owner
        {
            get { return this.Owner; }
        }
    }

    //delphi classes
    internal class DelphiInnerFunction : DelphiLocalElement, SciFunction
    {
        private SciType cashed_type;
        private DelphiLocalParameterList parameters;

        internal DelphiInnerFunction(
                    Node varnode,
                    SourceFile file,
                    SourceObjectBase owner)
            : base(SciElementKind.ekFunction, varnode, file, owner)
        {
        }

        /// <summary>
        /// Builds the name followed by the parameter signature in parentheses. For example, Foo
        /// with a first parameter of canonical type A and an out parameter of type B gives
        /// "Foo(A,out@B)".
        /// </summary>
        protected override string GetSignature()
        {
            return GetName() + "(" + GetParametersSignature() + ')';
        }

        public string GetParametersSignature()
        {
            StringBuilder sb = new StringBuilder();
            foreach (SciParameter par in ((SciFunction)this).ParameterList.Parameters)
            {
                // Adds a comma before every parameter except the first.
                if (sb.Length != 0) sb.Append(',');

                // The out prefix is written before the ref prefix, so a parameter with both flags
                // gets "out@ref@".
                if (par.SciProperties[SciProperty.Out_Property])
                    sb.Append("out@");

                if (par.SciProperties[SciProperty.Ref_Property])
                    sb.Append("ref@");

                sb.Append(par.Type.GetCanonicalText());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Walks up the owners. A member definition contributes its member's qualified name, and
        /// any other SciElement contributes its own. A code block passes the search to its owner.
        /// If the chain ends without a match, the bare signature is returned. For example, Inner
        /// inside a method named X.Y gives "X.Y.Inner(...)".
        /// </summary>
        public override string GetQualifiedName()
        {
            SourceObjectBase owner = this.Owner;
            while (owner != null)
            {
                if (owner is SciMemberDefinition)
                {
                    return ((SciMemberDefinition)owner).Member.QualifiedName + '.' + this.GetSignature();
                }
                else if (owner is SciElement)
                {
                    return ((SciElement)owner).QualifiedName + '.' + this.GetSignature();
                }
                else owner = owner is SciCodeBlock ? (SourceObjectBase)((SciCodeBlock)owner).Owner : null;
            }
            return this.GetSignature();
        }

        public override SciObject ObjectAtPosition(int offset)
        {
            // Body creates a new MethodBodyBlock on every call.
            SourceCodeBlock block = (SourceCodeBlock)((SciRoutine)this).Body;
            if (block != null)
            {
                SciTextPositions pos = ((SciObject)block).Positions;
                // Both ends are inclusive. An offset equal to the end offset is still answered by
                // the body block, and offsets outside it fall back to the base lookup.
                if (pos.StartOffset <= offset && pos.EndOffset >= offset)
                {
                    return block.ObjectAtPosition(offset);
                }
            }
            return base.ObjectAtPosition(offset);
        }

        /// <summary>
        /// The order is return type, parameters, body, then the base.
        /// </summary>
        protected override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly)
        {

            SourceTypedef.VisitType(((SciFunction)this).ReturnType, visitor, inDeclarationsOnly);

            foreach (SciParameter parameter in ((SciFunction)this).ParameterList.Parameters)
            {
                parameter.VisitReferences(visitor, inDeclarationsOnly);
            }

            SciCodeBlock block = ((SciRoutine)this).Body;
            if (block != null)
            {
                block.VisitReferences(visitor);
            }

            base.Visit(visitor, inDeclarationsOnly);
        }

        bool SciFunction.StateCorrect
        {
            // Always reports false for inner functions.
            get { return false; }
        }

        SciType SciFunction.ReturnType
        {
            get
            {
                if (this.cashed_type == null)
                {
                    this.cashed_type = TypeBuilder.NewType(this);
                }
                return this.cashed_type;
            }
            set { }
        }

        SciThrowList SciFunction.ThrowList
        {
            // Inner functions expose no throw list.
            get { return null; }
        }

        /// <summary>
        /// Built the same way as the delegate's parameter list, with the parameters owned by this
        /// function.
        /// </summary>
        SciParameterList SciFunction.ParameterList
        {
            get
            {
                if (parameters == null)
                {
                    ArrayList parms = new ArrayList();
                    string parsText = String.Empty;
                    FormalParameters formalParameters = ((MethodNode)this.varnode).parms;
                    if (formalParameters != null && formalParameters.kind != Node.Kind.nuNull && formalParameters.Count > 0)
                    {

                        int start = formalParameters[0].startLoc;
                        int length = formalParameters[formalParameters.Count - 1].endLoc - start;
                        if (length > 0)
                        {
                            parsText = this.file.GetText().Substring(start, length);
                        }
                        foreach (INode param in this.file.project.Helper.ChildPerformer.Parameters(NewParserHelper.Convert(this.varnode)))
                        {
                            Node node = NewParserHelper.Convert(param);
                            parms.Add(new DelphiLocalParameter(node, this.file, this));
                        }
                    }
                    this.parameters = new DelphiLocalParameterList(parsText, parms);
                }
                return this.parameters;
            }
        }

        bool SciFunction.CanSetReturnType(SciType value)
        {
            return false;
        }

        SciCodeBlock SciRoutine.Body
        {
            get
            {
                MethodNode method = (MethodNode)varnode;
                // Not cached, so each access creates a separate block scoped to ContainingScope.
                // The blocks used by ObjectAtPosition and Visit are therefore different instances.
                return new MethodBodyBlock(file, this, method, ContainingScope);
            }
            set { return; }
        }

        bool SciRoutine.CanSetBody(SciCodeBlock block)
        {
            return false;
        }

        public SciMemberDefinition Definition
        {
            get { return null; }
        }

        public string Signature
        {
            get { return GetSignature(); }
        }

        public SciClass ContainingClass
        {
            // Inner functions are not treated as class members, so there is no containing class.
            get { return null; }
        }
    }

    [Serializable]
    internal class DelphiInlineClass : DelphiClassB, ICanResolveNode
    {
        /// <summary>
        /// Only the first constructor sets container, and only the second sets varnode. Node and
        /// ContainingScope choose their path by whether container is null.
        /// </summary>
        private SciType container;
        private Node varnode;

        internal DelphiInlineClass(SciElementKind kind, SourceFile file, SciType container)
            : base(kind, file, null)
        // after creating classref.ViewScope is null, directly we can't call GetView() insted VirtualView created.
        // do not use classref.GetView().Owner
        {
            this.container = container;
            // The updater resolves the container's node, and the using block disposes it once the
            // node has been adjusted.
            using (IFileUpdater updater = file.GetUpdater())
            {
                INode varnode = updater.Get(container);
                this.AdjustNode(varnode);
            }
        }

        internal DelphiInlineClass(SciElementKind kind, Node varnode, SourceFile file, SourceObject owner)
            : base(kind, file, owner)
        {
            this.varnode = varnode;
            // The parser node is converted to an INode and applied at once, so the class reflects
            // its node as soon as it is constructed.
            INode node = NewParserHelper.Convert(varnode);
            this.AdjustNode(node);
        }

        protected override SciObject Paste(SciObject obj, SciObject anchor, bool before)
        {
            return null;
        }

        protected override bool CanPaste(SciObject obj, SciObject anchor, bool before)
        {
            return false;
        }

        public INode Node
        {
            get
            {
                // Every read opens and disposes a new updater to resolve the container's node.
                if (this.container != null)
                {
                    using (IFileUpdater updater = this.file.GetUpdater())
                    {
                        return updater.Get(this.container);
                    }
                }
                else
                {
                    return NewParserHelper.Convert(this.varnode);
                }
            }
        }

        public override SciScope ContainingScope
        {
            get
            {
                // Without a container, the scope comes from the base. With one, the container's
                // scope is used.
                if (this.container == null)
                    return base.ContainingScope;
                else
                    return this.container.ContainingScope;
            }
        }

        /// <summary>
        /// Renaming is refused, and SetName ignores any call.
        /// </summary>
        protected override bool CanSetName(string newName)
        {
            return false;
        }

        public override void SetName(string newName, string oldQN, bool renamerefs)
        {
            return;
        }

        public override void AdjustNode(INode n)
        {
            // The current name is captured before the base adjusts to the new node and is applied
            // again afterwards, so adjusting keeps the existing name. If the name was null,
            // nothing is applied again.
            string name = this.GetName();
            base.AdjustNode(n);
            if (name != null)
            {
                this.AdjustName(name);
            }
        }
    }

    internal class DelphiLocalRecord : DelphiInlineClass
    {
        /// <summary>
        /// Passes a null owner to the base and assigns Owner only afterwards, so the AdjustNode
        /// call inside the base constructor runs without an owner.
        /// </summary>
        internal DelphiLocalRecord(SciElementKind kind, Node varnode, SourceFile file, SourceObjectBase owner)
            : base(kind, varnode, file, null)
        {
            this.Owner = owner;
        }

        public override string GetQualifiedName()
        {
            // Same walk as the inner function's, but with no member-definition case, and it
            // appends the plain name instead of a signature.
            SourceObjectBase owner = this.Owner;
            while (owner != null)
            {
                if (owner is SciElement)
                {
                    return ((SciElement)owner).QualifiedName + '.' + this.GetName();
                }
                else owner = owner is SciCodeBlock ? (SourceObjectBase)((SciCodeBlock)owner).Owner : null;
            }
            return this.GetName();
        }

        /// <summary>
        /// Returns the innermost object in the scope which exists at the given position.
        /// </summary>
        /// <param name="offset">Absolute source position.</param>
        /// <returns>The innermost object at the given position.</returns>
        public virtual SciObject ObjectAtPosition(int offset)
        {
            return ObjectAtPosition(SciObjectAtPositionLevel.Member, offset);
        }
    }
}
