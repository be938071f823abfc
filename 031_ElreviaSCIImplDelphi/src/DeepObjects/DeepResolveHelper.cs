/*
 * Helpers for walking the ownership chain of statements and code blocks and for mapping parser
 * node kinds to expression kinds, plus a gate that lazily obtains the project's parse manager and
 * node helper. DeepSciHelper has no state: its owner lookups only follow Owner links upward, and
 * SciExpressionKindFromNode asks the node helper for a node's kind and translates it.
 * DeepNodesGate holds one project and caches the parse manager and node helper on first use.
 * DeepNodeHelper goes through ParseManager, so the helper can only be obtained once the parse
 * manager can be found on the project's platform project.
 */
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Statements;
using Elrevia.Studio.Delphi.STAPI;
namespace Elrevia.SCI.Impl.Delphi.DeepObjects
{
    class DeepSciHelper
    {
        /// <summary>
        /// Returns the nearest enclosing statement. That is the owner itself when it is a statement
        /// (or null). When the statement sits directly in a code block, it is the block's owner if
        /// that is a statement. For example, a statement owned by a code block that statement X
        /// owns yields X, while a code block owned by anything else yields null.
        /// </summary>
        public static SciStatement GetOwnerStatement(SciStatement s)
        {
            if (s.Owner == null || s.Owner is SciStatement) return s.Owner as SciStatement;
            else if (s.Owner is SciCodeBlock)
            {
                SciObject owner = (s.Owner as SciCodeBlock).Owner;
                if (!(owner is SciStatement)) return null;
                else return owner as SciStatement;
            }
            return null;
        }
        /// <summary>
        /// Walks upward through statement owners until it reaches a code block, recursing on each
        /// owner as a statement.
        /// </summary>
        public static SciCodeBlock GetOwnerCodeBlock(SciStatement s)
        {
            if (s.Owner is SciCodeBlock) return s.Owner as SciCodeBlock;
            return GetOwnerCodeBlock(s.Owner as SciStatement);
        }
        /// <summary>
        /// Returns the block that encloses this block's owning statement, not the block itself. A
        /// block with no owner, or whose owner is not a statement, gives null.
        /// </summary>
        public static SciCodeBlock GetOwnerCodeBlock(SciCodeBlock codeBlock)
        {
            if (codeBlock.Owner == null) return null;
            if (codeBlock.Owner is SciStatement) return GetOwnerCodeBlock(codeBlock.Owner as SciStatement);
            return null;
        }
        public static SciExpressionKind SciExpressionKindFromNode(INodeHelper nodeHelper, IDelphiNode node)
        {
            // A missing helper or node gives Unknown without asking for a node kind.
            if (nodeHelper == null) return SciExpressionKind.Unknown;
            else if (node == null) return SciExpressionKind.Unknown;
            DelphiNodeKind k = nodeHelper.GetNodeKind(node);
            switch (k)
            {
                // Both HLit and ILit nodes map to the same generic Literal kind.
                case DelphiNodeKind.NodeHLit:
                case DelphiNodeKind.NodeILit:
                    return SciExpressionKind.Literal;
                case DelphiNodeKind.NodeFLit:
                    return SciExpressionKind.FloatLiteral;
                case DelphiNodeKind.NodeSLit:
                    return SciExpressionKind.StringLiteral;
                case DelphiNodeKind.NodeAsn:
                    return SciExpressionKind.Assignment;
                case DelphiNodeKind.NodeNot:
                    return SciExpressionKind.Not;
                case DelphiNodeKind.NodePlus:
                    return SciExpressionKind.Plus;
                case DelphiNodeKind.NodeMinus:
                    return SciExpressionKind.Minus;
                case DelphiNodeKind.NodeFdiv:
                    return SciExpressionKind.FloatDivide;
                case DelphiNodeKind.NodeMul:
                    return SciExpressionKind.Multiply;
                case DelphiNodeKind.NodeAnd:
                    return SciExpressionKind.LogicalAnd;
                case DelphiNodeKind.NodeDiv:
                    return SciExpressionKind.IntegerDivide;
                case DelphiNodeKind.NodeMod:
                    return SciExpressionKind.Modulus;
                case DelphiNodeKind.NodeOr:
                    return SciExpressionKind.LogicalOr;
                case DelphiNodeKind.NodeEqual:
                    return SciExpressionKind.Equals;
                case DelphiNodeKind.NodeNe:
                    return SciExpressionKind.NotEquals;
                case DelphiNodeKind.NodeGt:
                    return SciExpressionKind.GreaterThan;
                case DelphiNodeKind.NodeGe:
                    return SciExpressionKind.GreaterThanOrEqual;
                case DelphiNodeKind.NodeLt:
                    return SciExpressionKind.LessThan;
                case DelphiNodeKind.NodeLe:
                    return SciExpressionKind.LessThanOrEqual;
                case DelphiNodeKind.NodeId:
                    return SciExpressionKind.Reference;
                case DelphiNodeKind.NodeNameQ:
                    return SciExpressionKind.QualifiedReference;
                case DelphiNodeKind.NodeCall:
                    return SciExpressionKind.FunctionCall;
                case DelphiNodeKind.NodeDeref:
                    return SciExpressionKind.SubPointerReference;
                case DelphiNodeKind.NodeIndex:
                    return SciExpressionKind.ArrayElementReference;
                case DelphiNodeKind.NodeDot:
                    return SciExpressionKind.FieldReference;
                case DelphiNodeKind.NodeInherited:
                    return SciExpressionKind.InheritedReference;
                case DelphiNodeKind.NodeCast:
                    return SciExpressionKind.TypeCast;
            }
            // Any node kind without a case above falls through to Unknown.
            return SciExpressionKind.Unknown;
        }
    }
    class DeepNodesGate
    {
        private DelphiProject delphiProject;
        private IProjectParseManager parseManager;
        private INodeHelper nodesHelper;
        public DeepNodesGate(DelphiProject delphiProject)
        {
            this.delphiProject = delphiProject;
        }
        /// <summary>
        /// Returns null when the project or its platform project is missing. Otherwise it asks the
        /// platform project's service lookup for IProjectParseManager, and the as-cast gives null
        /// if the service is absent or of another type.
        /// </summary>
        private static IProjectParseManager GetParseManager(DelphiProject p)
        {
            if (p == null) return null;
            VFS.PlatformProject platformProject = p.platformProject;
            if (platformProject == null) return null;
            return platformProject.GetService(typeof(IProjectParseManager)) as IProjectParseManager;
        }
        /// <summary>
        /// Returns the given node unchanged; the file argument is not used.
        /// </summary>
        public IDelphiNode GetDeepNode(SciFile file, Elrevia.Delphi.Node node)
        {
            return node;
        }
        internal IProjectParseManager ParseManager
        {
            get
            {
                // Only a non-null result is kept, so a missing parse manager is looked up again on
                // the next access.
                if (parseManager == null)
                    parseManager = GetParseManager(delphiProject);
                return parseManager;
            }
        }
        internal INodeHelper DeepNodeHelper
        {
            get
            {
                // The node helper is fetched once a parse manager is available. Until then this
                // stays null and the lookup is retried on each access.
                if (nodesHelper == null && ParseManager != null)
                    nodesHelper = ParseManager.GetNodesHelper();
                return nodesHelper;
            }
        }
    }
}
