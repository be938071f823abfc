/*
 * Reports for each method the value MDCMeasurer.measure returns, with reducedStrategy deciding how
 * graph nodes are simplified. For a class it reports the sum of the positive method results,
 * marked not to aggregate. A node holds a dot when its statement calls a method, constructor or
 * destructor declared in another class outside the java.lang and System packages. For a statement
 * with no declaring class, the call must instead be in another compilation unit. Dotted nodes are
 * never reduced, and each node's answer is cached in blackWihte.
 */
using System;
using System.Collections;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class MDC : com.elrevia.sapient.core.metric.MethodMetric
	{
		override public void  measure(AptClass type, IMetricResult result)
		{
			int sum = 0;
			IMetricResult[] nestedResults = result.Survey.getNestedResults(getDescriptor().Id);
			for (int i = 0; i < nestedResults.Length; i++)
			{
				// Zero and negative method results are skipped, so they never lower the sum.
				if (nestedResults[i].getValue() > 0)
				{
					sum += nestedResults[i].getValue();
				}
			}
			result.setValue(sum);
			result.setNotAggregate();
		}
		
		override public void  measure(AptMethod method, IMetricResult result)
		{
			MDCMeasurer measurer = new MDCMeasurer();
			result.setValue(measurer.measure(method));
		}
		
		private class MDCMeasurer:GraphMeasurer
		{
			private bool hasDot(Node node)
			{
				Object cached = blackWihte[node];
				if (cached != null)
					return (bool) cached;
                AptStatement stmt = node.Statement;
                if (stmt != null)
				{
					MDCVisitor visitor = new MDCVisitor(stmt);
					AptVisitor analizer = new AptRecursiveVisitor(visitor);
					// For loops, ifs and switches only the condition or selector is examined, so
					// calls in their bodies are not charged to this node. A loop without a
					// condition leaves isDot false.
					if (stmt is AptLoopStatement)
					{
						AptLoopStatement lStmt = (AptLoopStatement) stmt;
						AptExpression cond = lStmt.Condition;
						if (cond != null)
						{
							cond.visit(analizer);
						}
					}
					else if (stmt is AptIfStatement)
					{
						AptIfStatement ifStmt = (AptIfStatement) stmt;
						ifStmt.Condition.visit(analizer);
					}
					else if (stmt is AptSwitchStatement)
					{
						AptSwitchStatement ifStmt = (AptSwitchStatement) stmt;
						ifStmt.Selector.visit(analizer);
					}
					else
					{
						stmt.visit(analizer);
					}
					blackWihte[node] = visitor.isDot;
					return visitor.isDot;
				}
				else
                {
                    blackWihte[node] = false;
				}
				return false;
			}

			override public bool reducedStrategy(Node node)
			{
                if (hasDot(node))
                {
                    return false;
                }

				Node prev = node.previous();
				Node next = node.next();

                bool res;
				// A node with both neighbours is bypassed: its links are removed, prev is linked
				// straight to next, and the node is dropped.
				if (prev != null && next != null)
				{
                    res = (removeLink(prev, node));
                    removeLink(node, next);
                    // When prev, next and node are all the same node, only the links are removed.
                    // A two-node loop A to node to A still links A to itself and drops node.
                    if (prev != next || node != prev)
					{
                        res &= addLink(prev, next);
                        res &= removeNode(node);
					}
					return res;
				}
				else if (node.hasNext(node) && node.hasPrevious(node))
				{
					// self node, no dot in node
					return removeLink(node, node);
				}

				// Example: node links to A and B, and A is reachable from B. The direct link to A
				// is removed, since A is still reached through B.
				if (node.sizeNext() > 1)
				{
					Node[] nextNodes = node.nexts();
					for (int i = 0; i < nextNodes.Length; i++)
					{
						for (int ii = 0; ii < nextNodes.Length; ii++)
						{
							if (i != ii && isReachable(nextNodes[i], nextNodes[ii]))
							{
								return removeLink(node, nextNodes[i]);
							}
						}
					}
				}

				// With exactly two successors, nexts[1 - ii] is the other one. If a successor
				// leads back to predecessor prevs[i], that predecessor is rerouted past node
				// straight to the other successor.
				if (node.sizeNext() == 2 && node.sizePrevious() > 1)
				{
					Node[] prevs = node.previouses();
					Node[] nexts = node.nexts();
					for (int i = 0; i < prevs.Length; i++)
					{
						for (int ii = 0; ii < nexts.Length; ii++)
						{
							if (isReachable(nexts[ii], prevs[i]))
							{
                                res = (removeLink(prevs[i], node));
								res &= (removeLink(node, nexts[1 - ii]));
								res &= (addLink(prevs[i], nexts[1 - ii]));
							    return res;
							}
						}
					}
				}

				return false;
			}

			private bool isReachable(Node target, Node from)
			{
				if (target == from)
				{
					return true;
				}
				// Only the next() chain is followed, and only while from also has a previous node.
				// A node missing either ends the search with false.
				Node next = from.next();
				Node prev = from.previous();
				if (next != null && prev != null)
				{
					return isReachable(target, next);
				}
				return false;
			}

            private Hashtable blackWihte = new Hashtable();
		}
		
		private class MDCVisitor:AptVisitor
		{
			/// <summary>
			/// Once a qualifying call is found, the flag stays set and later accesses return at
			/// once.
			/// </summary>
			internal bool isDot = false;
			private AptClass cls;
			private AptCompilationUnit unit;
			
			internal MDCVisitor(AptStatement stmt)
			{
				cls = stmt.DeclaringClass;
				if (cls == null)
					unit = stmt.CompilationUnit;
			}

			public override void visitAccessExpression(AptAccessExpression expr)
			{
				if (isDot)
					return ;
				AptDeclaration decl = expr.ReferencedDeclaration;
				if (decl == null)
				{
					return ;
				}
				switch (decl.Kind)
				{                        
					case AptObject_Fields.METHOD_DECLARATION: 
					case AptObject_Fields.CONSTRUCTOR_DECLARATION: 
					case AptObject_Fields.DESTRUCTOR_DECLARATION: 
                    {
                        if (cls != null)
                        {
                            AptClass exprCls = decl.DeclaringClass;
                            // Example: a call into the same class, or into a class of the System
                            // package, leaves isDot false. A call to a method of another class
                            // outside those packages sets it.
                            isDot = !isLangClass(exprCls) && cls != exprCls;
                        }
                        else
                        {
                            isDot = unit != decl.CompilationUnit;
                        }
                        break;                        
                    }
				}
			}
			
			/// <summary>
			/// Unlike the check in FO, this one tolerates a null class or package and answers
			/// false.
			/// </summary>
			private static bool isLangClass(AptClass c)
			{
				if (c == null)
				{
					return false;
				}
				AptPackage pkg = c.getPackage();
				if (pkg == null)
				{
					return false;
				}
				String pqn = pkg.QualifiedName;
				return "java.lang".Equals(pqn) || "System".Equals(pqn);
			}
		}

        public MDC()
        {}
	}
}
