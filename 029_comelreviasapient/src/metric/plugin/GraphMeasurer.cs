/*
 * Builds a control-flow graph for one method body and reduces it to a complexity count. measure
 * drives the sequence: start and end sentinels, statement nodes chained by linkNodes and expanded
 * per statement kind, then deferred rewiring of break, continue, return and throw nodes, repeated
 * passes of the subclass's reducedStrategy, and countCC over live nodes. Nodes keep mirrored
 * successor and predecessor lists. Deletion only flags a node, so nodeSet keeps every node ever
 * created, and idToNode lets branch statements find the node of their target statement.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.metric.plugin
{
    public abstract class GraphMeasurer
    {
        /// <summary>
        /// Sentinels with no statement: every path begins at startNode, and return and throw nodes
        /// are rewired to endNode.
        /// </summary>
        private Node startNode;
        private Node endNode;
        /// <summary>
        /// Every node created, including ones later flagged deleted; nothing is ever removed from
        /// it.
        /// </summary>
        private Hashset nodeSet = new Hashset();
        /// <summary>
        /// Branch, return and throw nodes whose edges are rewired only after the whole graph
        /// exists, so their target nodes and toExit/toContinue values are already in place.
        /// </summary>
        private Hashset branches = new Hashset();
        /// <summary>
        /// Maps a statement identity hash code to its node; a later node for the same id replaces
        /// the earlier entry.
        /// </summary>
        private Hashtable idToNode = new Hashtable();

        protected internal GraphMeasurer()
        {
            startNode = new Node(null, "Start");
            endNode = new Node(null, "End");
        }

        /// <summary>
        /// Called for each live node in every reduce pass. It may relink nodes and flag them
        /// deleted, and it must return true only when it changed something, or reduce never ends.
        /// </summary>
        public abstract bool reducedStrategy(Node node);

        /// <summary>
        /// Nothing is cleared between calls, so a second call on the same instance would build onto
        /// the first graph; EC makes a new measurer for each method.
        /// </summary>
        public int measure(AptMethod method)
        {
            putNode(startNode);
            putNode(endNode);
            // The order matters: branches are collected while building and can only be resolved
            // afterwards, and reduction and counting need the finished graph.
            visitCompoundStatement(method.getBody(), startNode, endNode);
            visitBranches();
            reduce();
            return countCC();
        }

        private void reduce()
        {
            // Starts on nodeSet itself. reducedStrategy only relinks and flags nodes and adds
            // none, so the set does not grow during a pass.
            ICollection nodes = nodeSet;
            while (true)
            {
                bool changed = false;
                int deletedCount = 0;
                foreach (Node node in nodes)
                {
                    if (node.Deleted)
                    {
                        deletedCount++;
                    }
                    else
                    {
                        // Deleted is checked again after the call because the strategy may delete
                        // the node it was given.
                        changed |= reducedStrategy(node);
                        if (node.Deleted)
                        {
                            deletedCount++;
                        }
                    }
                }
                // Stops after the first pass in which no call reported a change.
                if (!changed)
                {
                    break;
                }
                // Once over half of more than 16 nodes are flagged, later passes use a list of the
                // live ones; example: 40 nodes with 21 deleted switch over. nodeSet keeps them all
                // for countCC and ToString.
                if (deletedCount * 2 > nodes.Count && nodes.Count > 16)
                {
                    ArrayList alive = new ArrayList();
                    foreach (Node node in nodes)
                    {
                        if (!node.Deleted)
                        {
                            alive.Add(node);
                        }
                    }
                    nodes = alive;
                }
            }
        }

        /// <summary>
        /// Sums out-degree minus one over live nodes, starting at 2. Example with EC's rules:
        /// Start→A→End reduces to Start→End, giving 2 + 0 (Start) − 1 (End) = 1. An if with only a
        /// then part leaves If with two parallel edges to End, giving 2.
        /// </summary>
        public int countCC()
        {
            IEnumerator iterator = nodesIterator();
            int complexity = 2;
            while (iterator.MoveNext())
            {
                Node node = (Node)iterator.Current;
                if (!node.Deleted)
                {
                    complexity += node.sizeNext() - 1;
                }
            }
            return complexity;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Graph\n");
            Node[] nodes = allNodes();
            // Sorted by line, which the Node constructor sets only in debug mode; otherwise every
            // line is 0 and the order carries no meaning.
            Array.Sort<Node>(nodes);
            for (int i = 0; i < nodes.Length; i++)
            {
                if (!nodes[i].Deleted)
                {
                    builder.Append(nodes[i].ToString());
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Appends to both sides without checking for an existing edge, so parallel edges are kept
        /// and each one counts in countCC. A null end only logs in debug mode and returns false.
        /// </summary>
        public bool addLink(Node from, Node to)
        {
            if (to == null || from == null)
            {
                if (ErrorLog.debug) ErrorLog.log(1, "Falure link adding");
                if (from == null)
                {
                    if (ErrorLog.debug) ErrorLog.log(1, "  Undefined link source");
                }
                else if (ErrorLog.debug)
                {
                    ErrorLog.log(1, "  Link source: " + from.ToString());
                }
                if (to == null)
                {
                    if (ErrorLog.debug) ErrorLog.log(1, "  Undefined link destination");
                }
                else if (ErrorLog.debug)
                {
                    ErrorLog.log(1, "  Link destination: " + to.ToString());
                }
                return false;
            }
            from.addNext(to);
            to.addPrev(from);
            return true;
        }

        /// <summary>
        /// Succeeds only once every edge of the node is gone; the node is flagged, not taken out of
        /// nodeSet.
        /// </summary>
        public bool removeNode(Node node)
        {
            if (node.sizeNext() > 0 || node.sizePrevious() > 0)
            {
                if (ErrorLog.debug)
                {
                    ErrorLog.log(1, "Falure node removing: " + node.ToString());
                }
                return false;
            }
            node.Deleted = true;
            return true;
        }

        /// <summary>
        /// Removes one occurrence of the edge from each side, and returns true whenever both ends
        /// are non-null, whether or not the edge existed.
        /// </summary>
        public bool removeLink(Node from, Node to)
        {
            if (to == null || from == null)
            {
                if (ErrorLog.debug) ErrorLog.log(1, "Falure link removing");
                if (from == null)
                {
                    if (ErrorLog.debug) ErrorLog.log(1, "  Undefined link source");
                }
                else if (ErrorLog.debug)
                {
                    ErrorLog.log(1, "  Link source: " + from.ToString());
                }
                if (to == null)
                {
                    if (ErrorLog.debug) ErrorLog.log(1, "  Undefined link destination");
                }
                else if (ErrorLog.debug)
                {
                    ErrorLog.log(1, "  Link destination: " + to.ToString());
                }
                return false;
            }
            from.removeNext(to);
            to.removePrev(from);
            return true;
        }

        /// <summary>
        /// Dispatches each deferred node by the kind of its statement; every statement node was
        /// created during building, so findNode lookups can reach targets anywhere in the method.
        /// </summary>
        private void visitBranches()
        {
            IEnumerator iterator = branches.GetEnumerator();
            while (iterator.MoveNext())
            {
                Node node = (Node)iterator.Current;
                AptStatement stmt = node.stmt;
                if (stmt is AptBranchStatement)
                {
                    visitBranchStatement((AptBranchStatement)stmt, node);
                }
                else if (stmt is AptReturnStatement)
                {
                    visitReturnStatement((AptReturnStatement)stmt, node);
                }
                else if (stmt is AptThrowStatement)
                {
                    visitThrowStatement((AptThrowStatement)stmt, node);
                }
            }
        }

        private void visitCompoundStatement(AptCompoundStatement block, Node prevNode, Node nextNode)
        {
            // Flattens nested blocks and chains the statements between the two given nodes; an
            // empty block links them directly.
            linkNodes(expandBlock(block), prevNode, nextNode);
        }

        private static string getStmtKind(AptStatement stmt)
        {
            // A label is built only in debug mode: the simple type name after the last dot, passed
            // through Util.replaceAll with "Apt" and then "StatementImpl". Otherwise every label
            // is empty.
            if (ErrorLog.debug)
            {
                string name = stmt.GetType().FullName;
                int index = name.LastIndexOf('.');
                if (index > 0)
                {
                    name = name.Substring(index + 1);
                }
                name = Util.replaceAll(name, "Apt", "");
                return Util.replaceAll(name, "StatementImpl", "");
            }
            return "";
        }

        private void linkNodes(AptStatement[] arr, Node prevNode, Node nextNode)
        {
            Node last = prevNode;
            Node[] created = new Node[arr.Length];
            // All nodes are created and chained first, prevNode→n1→…→nk→nextNode, before any is
            // visited, because each visitor reads node.next() as its exit and needs the following
            // node already linked.
            for (int i = 0; i < arr.Length; i++)
            {
                AptStatement stmt = arr[i];
                Node node = new Node(stmt, getStmtKind(stmt));
                created[i] = node;
                putNode(node);
                addLink(last, node);
                last = node;
            }
            addLink(last, nextNode);
            for (int i = 0; i < created.Length; i++)
            {
                visitStatement(created[i]);
            }
        }

        /// <summary>
        /// Structured statements are expanded in place, and branch, return and throw nodes are only
        /// recorded for visitBranches; every other statement stays a node with one successor.
        /// </summary>
        private void visitStatement(Node node)
        {
            AptStatement stmt = node.stmt;
            if (stmt is AptLoopStatement)
            {
                visitLoopStatement((AptLoopStatement)stmt, node);
            }
            else if (stmt is AptIfStatement)
            {
                visitIfStatement((AptIfStatement)stmt, node);
            }
            else if (stmt is AptSwitchStatement)
            {
                visitSwitchStatement((AptSwitchStatement)stmt, node);
            }
            else if (stmt is AptTryStatement)
            {
                visitTryStatement((AptTryStatement)stmt, node);
            }
            else if (stmt is AptBranchStatement)
            {
                branches.Add(node);
            }
            else if (stmt is AptReturnStatement)
            {
                branches.Add(node);
            }
            else if (stmt is AptThrowStatement)
            {
                branches.Add(node);
            }
        }

        private void visitLoopStatement(AptLoopStatement stmt, Node node)
        {
            AptStatement[] body = expandStatement(stmt.getBody());
            AptExpression preCondition = stmt.PreCondition;
            AptExpression postCondition = stmt.PostCondition;
            AptStatement[] initializers = stmt.Initializers;
            AptStatement[] updates = stmt.UpdateStatements;
            // A foreach collection acts as the precondition, so foreach loops take the pre-tested
            // path below.
            if (stmt.Kind == AptObject_Fields.FOREACH_STATEMENT)
            {
                preCondition = ((AptForeachStatement)stmt).EnumerableCollection;
            }
            // linkNodes has already linked the loop node to the statement after it, which becomes
            // the break target; continue defaults to the loop node itself.
            Node exit = node.next();
            node.toExit = exit;
            node.toContinue = node;

            // Initializers become a chain placed before the loop node that takes over all its
            // incoming edges; previouses() returns a copy, so the relinking does not disturb the
            // loop over it.
            if (initializers.Length > 0)
            {
                Node init = new Node(initializers[0], getStmtKind(initializers[0]));
                putNode(init);
                Node[] previous = node.previouses();
                for (int i = 0; i < previous.Length; i++)
                {
                    removeLink(previous[i], node);
                    addLink(previous[i], init);
                }
                for (int i = 1; i < initializers.Length; i++)
                {
                    Node next = new Node(initializers[i], getStmtKind(initializers[i]));
                    putNode(next);
                    addLink(init, next);
                    init = next;
                }
                addLink(init, node);
            }

            // Pre-tested loops, and loops with neither condition: the body, followed by the update
            // statements, forms a cycle from the loop node back to itself, beside its edge to the
            // exit. Example: while (c) { a; } between P and X gives P→W, W→X, W→a, a→W.
            if (preCondition != null || postCondition == null)
            {
                if (updates.Length > 0)
                {
                    AptStatement[] merged = new AptStatement[body.Length + updates.Length];
                    for (int i = 0; i < body.Length; i++)
                    {
                        merged[i] = body[i];
                    }
                    for (int i = 0; i < updates.Length; i++)
                    {
                        merged[i + body.Length] = updates[i];
                    }
                    body = merged;
                }
                linkNodes(body, node, node);
                if (updates.Length > 0)
                {
                    // continue must run the updates, so it targets the first update's node instead
                    // of the loop node.
                    node.toContinue = findNode(updates[0]);
                }
                // With no condition at all only break can leave, so the edge to the exit is
                // dropped.
                if (preCondition == null && postCondition == null)
                {
                    removeLink(node, exit);
                }
            }
            else
            {
                // Post-tested loops: the body moves in front of the loop node, which takes the
                // condition's place. The node keeps its exit edge and links back to the first body
                // node, and an empty body gives the node a self-loop.
                Node first = node;
                ArrayList created = new ArrayList();
                if (body.Length > 0)
                {
                    first = new Node(body[0], getStmtKind(body[0]));
                    putNode(first);
                    created.Add(first);
                    Node[] previous = node.previouses();
                    for (int i = 0; i < previous.Length; i++)
                    {
                        removeLink(previous[i], node);
                        addLink(previous[i], first);
                    }
                    Node last = first;
                    for (int i = 1; i < body.Length; i++)
                    {
                        Node current = new Node(body[i], getStmtKind(body[i]));
                        putNode(current);
                        created.Add(current);
                        addLink(last, current);
                        last = current;
                    }
                    addLink(last, node);
                }
                addLink(node, first);
                // Body nodes are visited only after the chain is complete, as in linkNodes.
                foreach (Node current in created)
                {
                    visitStatement(current);
                }
            }
        }

        private void visitIfStatement(AptIfStatement stmt, Node node)
        {
            // With both parts present the direct edge to the exit is dropped; with one part it
            // stays as the path that skips it. Each non-empty part is chained from the if node to
            // the exit.
            Node exit = node.next();
            node.toExit = exit;
            AptStatement[] thenPart = expandStatement(stmt.ThenStatement);
            AptStatement[] elsePart = expandStatement(stmt.ElseStatement);
            if (thenPart.Length > 0 && elsePart.Length > 0)
            {
                removeLink(node, exit);
            }
            if (thenPart.Length > 0)
            {
                linkNodes(thenPart, node, exit);
            }
            if (elsePart.Length > 0)
            {
                linkNodes(elsePart, node, exit);
            }
        }

        private void visitTryStatement(AptTryStatement stmt, Node node)
        {
            Node exit = node.next();
            node.toExit = exit;
            // Only Body is expanded; when it is non-empty it replaces the direct edge, so the try
            // node leads only into the body.
            AptStatement[] body = expandStatement(stmt.Body);
            if (body.Length > 0)
            {
                removeLink(node, exit);
                linkNodes(body, node, exit);
            }
        }

        private void visitSwitchStatement(AptSwitchStatement stmt, Node node)
        {
            Node exit = node.next();
            node.toExit = exit;
            // Without a default group the direct edge to the exit stays as the no-match path.
            if (stmt.DefaultGroup != null)
            {
                removeLink(node, exit);
            }
            Node last = node;
            ArrayList created = new ArrayList();
            AptSwitchGroup[] groups = stmt.getBody();
            for (int i = 0; i < groups.Length; i++)
            {
                AptStatement[] statements = expandBlock(groups[i].Statements);
                for (int j = 0; j < statements.Length; j++)
                {
                    Node current = new Node(statements[j], getStmtKind(statements[j]));
                    created.Add(current);
                    putNode(current);
                    addLink(last, current);
                    // All groups form one chain, so control falls through from group to group. The
                    // switch node also gets an edge to the first statement of each later group,
                    // and the first group is reached through the chain's start.
                    if (i > 0 && j == 0)
                    {
                        addLink(node, current);
                    }
                    last = current;
                }
            }
            addLink(last, exit);
            foreach (Node current in created)
            {
                visitStatement(current);
            }
        }

        /// <summary>
        /// A return's single successor is replaced by endNode, unless that successor already is
        /// endNode.
        /// </summary>
        private void visitReturnStatement(AptReturnStatement stmt, Node node)
        {
            Node next = node.next();
            if (next != endNode)
            {
                removeLink(node, next);
                addLink(node, endNode);
            }
        }

        private void visitBranchStatement(AptBranchStatement stmt, Node node)
        {
            Node next = node.next();
            // break goes to the target's toExit, continue to its toContinue, and any other branch
            // kind jumps to the target node itself; nothing changes when the new destination
            // equals the current successor.
            Node target = findNode(stmt.Target);
            if (target != null)
            {
                if (stmt.Kind == AptObject_Fields.BREAK_STATEMENT)
                {
                    Node exit = target.toExit;
                    if (exit != next)
                    {
                        removeLink(node, next);
                        addLink(node, exit);
                    }
                }
                else if (stmt.Kind == AptObject_Fields.CONTINUE_STATEMENT)
                {
                    Node continuation = target.toContinue;
                    if (continuation != next)
                    {
                        removeLink(node, next);
                        addLink(node, continuation);
                    }
                }
                else if (target != next)
                {
                    removeLink(node, next);
                    addLink(node, target);
                }
            }
            else
            {
                // An unresolved or missing target leaves the node's edges as they were and only
                // logs in debug mode.
                AptStatement label = stmt.Target;
                if (label == null)
                {
                    if (ErrorLog.debug)
                    {
                        ErrorLog.log(1, "Branch statement hasn't target: " + node.ToString());
                    }
                    if (ErrorLog.debug)
                    {
                        ErrorLog.log(1, "  Source statement: " + stmt.ToString());
                    }
                    if (stmt.DeclaringMethod != null)
                    {
                        if (ErrorLog.debug) ErrorLog.log(1, "  Method: " + stmt.DeclaringMethod.QualifiedName);
                    }
                }
                else
                {
                    if (ErrorLog.debug)
                    {
                        ErrorLog.log(1, "Falure branch target search: " + node.ToString());
                    }
                    if (ErrorLog.debug)
                    {
                        ErrorLog.log(1, "  Source statement: " + label.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Same rewiring as a return: a throw leads straight to endNode.
        /// </summary>
        private void visitThrowStatement(AptThrowStatement stmt, Node node)
        {
            Node next = node.next();
            if (next != endNode)
            {
                removeLink(node, next);
                addLink(node, endNode);
            }
        }

        /// <summary>
        /// A compound is flattened, null gives an empty array, and any other statement gives a
        /// one-element array.
        /// </summary>
        private AptStatement[] expandStatement(AptStatement block)
        {
            if (block is AptCompoundStatement)
            {
                return expandBlock((AptCompoundStatement)block);
            }
            if (block == null)
            {
                return new AptStatement[0];
            }
            AptStatement[] single = new AptStatement[1];
            single[0] = block;
            return single;
        }

        private AptStatement[] expandBlock(AptCompoundStatement block)
        {
            if (block == null)
            {
                return new AptStatement[0];
            }
            return expandBlock(block.Statements);
        }

        /// <summary>
        /// Returns the same array when no element is directly a compound; otherwise builds a fully
        /// flattened copy. Example: [a, {b, {c}}, d] gives [a, b, c, d].
        /// </summary>
        private AptStatement[] expandBlock(AptStatement[] arr)
        {
            bool hasCompound = false;
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] is AptCompoundStatement)
                {
                    hasCompound = true;
                    break;
                }
            }
            if (!hasCompound)
            {
                return arr;
            }
            ArrayList list = new ArrayList();
            expandBlock(arr, list);
            return (AptStatement[])list.ToArray(typeof(AptStatement));
        }

        private void expandBlock(AptStatement[] arr, ArrayList list)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                AptStatement stmt = arr[i];
                if (stmt is AptCompoundStatement)
                {
                    expandBlock(((AptCompoundStatement)stmt).Statements, list);
                }
                else
                {
                    list.Add(stmt);
                }
            }
        }

        /// <summary>
        /// Sentinels have no statement and so are never in idToNode, which means findNode can only
        /// return statement nodes.
        /// </summary>
        private void putNode(Node node)
        {
            nodeSet.Add(node);
            if (node.Statement != null)
            {
                int id = node.Statement.GetIdentityHashCode();
                idToNode[id] = node;
            }
        }

        private IEnumerator nodesIterator()
        {
            return nodeSet.GetEnumerator();
        }

        private Node[] allNodes()
        {
            return (Node[])nodeSet.ToArray(typeof(Node));
        }

        /// <summary>
        /// Looks the label up by its GetHashCode value; a null label gives null.
        /// </summary>
        private Node findNode(AptStatement label)
        {
            if (label != null)
            {
                return (Node)idToNode[label.GetHashCode()];
            }
            return null;
        }

        /// <summary>
        /// One graph vertex. Its successors and predecessors mirror each other through addLink and
        /// removeLink, and ArrayList keeps duplicate entries for parallel edges.
        /// </summary>
        public sealed class Node : IComparable
        {
            internal AptStatement stmt;
            /// <summary>
            /// Set by the loop, if, switch and try visitors: toExit is where a break aimed at this
            /// statement goes, and toContinue (loops only) is where a continue goes.
            /// </summary>
            internal Node toExit;
            internal Node toContinue;
            private string kind;
            private ArrayList predecessors = new ArrayList(5);
            private ArrayList successors = new ArrayList(5);
            private bool deleted = false;
            private int line = 0;

            public Node(AptStatement stmt, string kind)
            {
                this.stmt = stmt;
                this.kind = kind;
                // line is set only in debug mode: the statement's start line, 0 for Start and
                // int.MaxValue for other sentinels, so sorting places Start first and End last.
                if (ErrorLog.debug)
                {
                    if (stmt != null)
                    {
                        line = stmt.Position.StartLine;
                    }
                    else if (kind.Equals("Start"))
                    {
                        line = 0;
                    }
                    else
                    {
                        line = int.MaxValue;
                    }
                }
            }

            public AptStatement Statement
            {
                get { return stmt; }
            }

            public bool Deleted
            {
                get { return deleted; }
                set { deleted = value; }
            }

            public int sizeNext()
            {
                return successors.Count;
            }

            public int sizePrevious()
            {
                return predecessors.Count;
            }

            /// <summary>
            /// Returns the sole successor; zero or several successors give null. Visitors rely on
            /// this right after linkNodes, when each statement node has exactly one successor.
            /// </summary>
            public Node next()
            {
                if (successors.Count == 1)
                {
                    return (Node)successors[0];
                }
                return null;
            }

            public Node previous()
            {
                if (predecessors.Count == 1)
                {
                    return (Node)predecessors[0];
                }
                return null;
            }

            public Node[] nexts()
            {
                return (Node[])successors.ToArray(typeof(Node));
            }

            public Node[] previouses()
            {
                return (Node[])predecessors.ToArray(typeof(Node));
            }

            public bool hasNext(Node node)
            {
                return successors.Contains(node);
            }

            public bool hasPrevious(Node node)
            {
                return predecessors.Contains(node);
            }

            public void addNext(Node node)
            {
                successors.Add(node);
            }

            public void addPrev(Node node)
            {
                predecessors.Add(node);
            }

            public void removeNext(Node node)
            {
                successors.Remove(node);
            }

            public void removePrev(Node node)
            {
                predecessors.Remove(node);
            }

            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(kind).Append("(").Append(line).Append(")");
                if (successors.Count > 0)
                {
                    builder.Append("->");
                    foreach (Node next in successors)
                    {
                        builder.Append(" ").Append(next.kind).Append("(").Append(next.line).Append(")");
                    }
                }
                builder.Append("\n");
                return builder.ToString();
            }

            public int CompareTo(object o)
            {
                if (o is Node)
                {
                    // Orders by the debug line number, which is what ToString's sort uses.
                    return line - ((Node)o).line;
                }
                throw new ArgumentException();
            }
        }
    }
}
