/*
 * Base implementation shared by the Delphi expression wrappers: it holds the parser node and a
 * creation context, and lazily computes kind, type, operands and parameter passing mode, caching
 * each in a field. Subclasses supply children by overriding GetOperands and may preset _kind or
 * override CalcType. The base class then drives traversal, position lookup and reference visiting
 * over whatever operands they return. The context supplies owner, parent, scope and body block,
 * and SetContext can swap it without rebuilding the tree. Type resolution asks the deep resolver
 * first and falls back to the other resolver when that returns nothing.
 */
using System;
using System.Collections;
using Elrevia.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common.Instantiations;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Statements;
using System.Diagnostics;
namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
    /// <summary>
    /// Base wrapper class for all deep Expression nodes
    /// </summary>
    class DelphiExpressionBase : DelphiDeepObject, SciExpression
    {
        /// <summary>
        /// Marks an expression that is not a call argument; ParameterPassingMode then keeps the
        /// default mode.
        /// </summary>
        private const int NO_ARGUMENT = -1;
        protected SciExpressionKind _kind;
        protected IEnumerable _operands;
        protected SciType _type;
        protected ExpressionCreationContext context;
        private bool passingModeCalculated;
        protected SciParameterPassingMode parmPassingMode = SciParameterPassingMode.cdeclRef;
        private int parameterIndex = NO_ARGUMENT;

        public DelphiExpressionBase(IDelphiNode node, ExpressionCreationContext context)
            : base((SourceFile)context.ContainingFile, (SourceObjectBase)context.Owner, context.ContainingScope, node)
        {
            // Keeps its own copy so this object does not share the caller's context instance.
            this.context = context.Clone();
        }
        /// <summary>
        /// If this node is a argument for a routine call it passes the nth position of the
        /// argument
        /// </summary>
        internal int ParameterIndex
        {
            set { parameterIndex = value; }
        }
        internal SciParameterPassingMode ParameterPassingMode
        {
            get
            {
                // The mode is computed once. Because the flag is set before the lookup, setting
                // ParameterIndex after the first read has no effect.
                if (!passingModeCalculated)
                {
                    passingModeCalculated = true;
                    parmPassingMode = SciParameterPassingMode.cdeclRef;
                    if (parameterIndex != NO_ARGUMENT) // this is an argument to a function call
                    {
                        // get the function & it's parameter
                        SciFunctionCallExpression call = context.Owner as SciFunctionCallExpression;
                        // The lookup needs the context owner to be a call whose Function is a
                        // reference to a SciFunction with a parameter list. If any link is
                        // missing, the default cdeclRef is kept.
                        if (call != null)
                        {
                            SciReferenceExpression f = call.Function as SciReferenceExpression;
                            SciFunction func = f == null ? null : f.ReferencedElement as SciFunction;
                            SciParameterList p = func == null ? null : func.ParameterList;
                            if (p != null)
                            {
                                // The parameter at this argument's index is taken. var wins over
                                // constant when both are set, and a parameter with neither keeps
                                // cdeclRef.
                                SciParameter thisParm = ImplUtils.GetNthObject(p.Parameters, (uint)parameterIndex) as SciParameter;
                                if(thisParm != null)
                                {
                                    if(thisParm.SciProperties[SciProperty.var])
                                        parmPassingMode = SciParameterPassingMode.var;
                                    else if (thisParm.SciProperties[SciProperty.constant]) // constant pass by ref
                                        parmPassingMode = SciParameterPassingMode.constRef;
                                }
                            }
                        }
                    }
                }
                return parmPassingMode;
            }
        }
        /// <summary>
        /// Change the expression creation context of this node.
        /// </summary>
        /// <param name="context">Expression creation context</param>
        /// <remarks>Use only for optimisations when you don't want recreate the tree!!!</remarks>
        internal void SetContext(ExpressionCreationContext context)
        {
            // A null context is ignored. Unlike the constructor, this stores the given instance
            // without copying, and it updates the base owner and scope so they match the new
            // context.
            if (context == null) return;
            this.context = context;
            base.Owner = context.Owner as SourceObjectBase;
            scope = context.ContainingScope;
        }
        /// <summary>
        /// Goes down the expression tree to find the most specific expression at a
        /// specified position.
        /// </summary>
        /// <param name="offset">text offset</param>
        /// <returns>The expression object (possibly 'this') at the text position.</returns>
        internal virtual SciObject ObjectAtPosition(int offset)
        {
            // Expects every operand to be a DelphiExpressionBase, since the foreach casts each
            // one. The search recurses into the first operand whose source range contains the
            // offset; if no operand contains it, this expression is returned.
            foreach (DelphiExpressionBase e in AsSciExpression.Operands)
            {
                if (DelphiStatementBase.ContainsPosition(e, offset))
                {
                    return e.ObjectAtPosition(offset);//give the child a chance to refine it
                }
            }
            return this;
        }
        internal SourceCodeBlock BodyBlock { get { return this.context.BodyBlock; } }
        #region SciExpression Members and related

        IEnumerable SciExpression.Operands
        {
            get
            {
                // Built once from the subclass's GetOperands and reused on every later read.
                if (_operands == null)
                    _operands = GetOperands;
                return _operands;
            }
        }
        /// <summary>
        /// Expressions have no operands unless a subclass overrides this.
        /// </summary>
        protected virtual IEnumerable GetOperands { get { return StubEmptyEnumerable.Instance; } }
        SciObject SciExpression.Owner
        {
            get
            {
                return context.Owner;
            }
        }
        SciExpression SciExpression.Parent
        {
            get
            {
                return context.Parent;
            }
        }
        public virtual SciExpressionKind Kind
        {
            get
            {
                // A kind preset by a subclass constructor is kept; otherwise it is derived from
                // the node. If the node maps to Unknown, the mapping is repeated on every read.
                if (_kind == SciExpressionKind.Unknown && MyNode != null)
                    _kind = DeepSciHelper.SciExpressionKindFromNode(NodeHelper, MyNode);
                return _kind;
            }
        }
        protected virtual SciType CalcType()
        {
            SciType t = null;
            // The deep resolver's answer picks the path. Null falls back to
            // NewResolver.ResolveType on this node, and an Unknown-kind type or a typed pointer is
            // returned as is. Any other kind is replaced by a type rebuilt from its referenced
            // element through createType.
            try
            {
                SciElement e = null;
                t = DeepResolver.DelphiDeepResolver.EvaluateExpressionType(this);
                if (t != null)
                {
                    switch (t.Kind)
                    {
                        case SciTypeKind.Unknown:
                            break;
                        case SciTypeKind.TypedPointer:
                            return t;
                        default:
                            e = t.ReferencedElement;
                            t = null;
                            break;
                    }
                }
                if (t == null)
                {
                    if (e == null)
                    {
                        e = NewResolver.ResolveType(AsSciExpression.Project, (Elrevia.Delphi.Node)MyNode, this);
                    }
                    t = createType(e);
                }
            }
            catch { }
            // Any exception during resolution is swallowed, and whatever t held at that point,
            // normally null, is returned.
            return t;
        }
        public virtual SciType Type
        {
            get
            {
                // A null type is not cached, so resolution runs again on the next read.
                if (_type == null)
                    _type = CalcType();
                return _type;
            }
        }
        /// <summary>
        /// Manages creation of the SciType from the actual element. Has special case if the element is an SciTypedef.
        /// </summary>
        /// <param name="element">The element with the original type. Can be a SciTypeDef</param>
        /// <returns></returns>
        protected SciType createType(SciElement element)
        {
            SciType result = null;
            SciElement ce = null;
            // For a typedef, its original type is kept when that type's kind is Unknown or its
            // referenced element is already the library element; otherwise it is discarded and
            // rebuilt on the library element. Any other element is looked up as a library element
            // and wrapped.
            if (element is SciTypeDef)
            {
                result = (element as SciTypeDef).OriginalType;
                if (result.Kind != SciTypeKind.Unknown)
                {
                    ce = NewResolver.FindLibraryElement(result.ReferencedElement);
                    if (ce != result.ReferencedElement)
                    {
                        result = null; // this is temporary hack for Diana build.
                    }
                    
                }
            }
            else ce = NewResolver.FindLibraryElement(element);
            if (result == null)
            {
                // The new wrapper type is owned by this expression.
                TypeOnRE tore = new TypeOnRE(ce);
                tore.SetOwner(this);
                result = tore;
            }
            return result;
        }
        object SciExpression.Accept(SciExpressionVisitor visitor)
        {
            // Each operand is passed to the visitor and then walks its own operands, giving a
            // pre-order walk below this node. This node itself is not passed to the visitor here,
            // and the return value is always null.
            foreach (SciExpression e in AsSciExpression.Operands)
            { //the ordering might currently be wrong but I'll risk that
                VisitorWithCheck.Accept(e, visitor);
            }
            return null;
        }
        void SciExpression.VisitReferences(SciReferenceVisitor visitor)
        {
            foreach (SciExpression e in AsSciExpression.Operands)
            {
                // A null element means no filtering, so every reference under each operand reaches
                // the visitor.
                VisitorExpressionToReference.VisitReferences(e, visitor, null);
            }
        }
        void SciExpression.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
        {
            // Wraps the visitor in a filter that forwards only references whose element equals the
            // given one, then runs the unfiltered walk.
            AsSciExpression.VisitReferences(new SciReferenceVisitor(new VisitorReferenceFilter(visitor, referencedElement).OnReference));
        }
        SciScope SciObject.ContainingScope
        {
            get
            {
                return context.ContainingScope;
            }
        }
        #endregion
        /// <summary>
        /// Cast to SciExpression. To access base class methods
        /// </summary>
        protected SciExpression AsSciExpression
        {
            // Explicit interface members such as Operands are only reachable through an
            // interface-typed reference.
            [DebuggerStepThrough]
            get { return this; }
        }
    }
}
