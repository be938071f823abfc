/*
 * Finds duplicated statement runs across methods. MatcherRule holds the shared matcher and the
 * depth and weight thresholds, and builds nested messages from groups of statement arrays. DC
 * registers every eligible method body with the matcher while methods are visited. analyzeModel
 * then walks the congruent classes the matcher collected, factors each matching pair of
 * statements, and keeps only fragments that pass the thresholds. Fragments that share a statement
 * are merged into FragmentGroups, and each group with at least two non-empty fragments becomes one
 * linked message. analyzeModel must run after the methods are visited, because it consumes the
 * matcher's contents and then clears them.
 */
using System;
using System.Collections.Generic;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.dc
{
	public abstract class MatcherRule : com.elrevia.sapient.audit.impl.AuditRuleImpl
	{
		/// <summary>
		/// ORs DATAFLOW_REQ into the caller's group, so every matcher rule carries that requirement
		/// flag.
		/// </summary>
		protected internal MatcherRule(int group) : base (group|DATAFLOW_REQ)
		{			
		}
		
		/// <summary>
		/// Null until a subclass's setParameters builds it from minDepth and minWeight, so
		/// setParameters must run before any visit.
		/// </summary>
		protected internal AptMatcher matcher;
		
		/// <summary>
		/// A fragment is reported only if its deepest statement reaches minDepth and its summed
		/// weight reaches minWeight.
		/// </summary>
		protected internal int minDepth;
		
		protected internal int minWeight;
		
		protected internal abstract string MatcherName { get;}
		
		
		/// <summary>
		/// Anchors the top message on the first statement of the first non-empty tree. Under it,
		/// each tree gets an AuditDC.1 child with its 1-based tree number, and each statement gets
		/// an AuditDC.2 grandchild with its 1-based position. Example: for [[a,b],[c]] the top
		/// message and child 1 sit at a, grandchildren 1 and 2 sit at a and b, and child 2 sits at
		/// c with no grandchild. If the top message comes back null, the method returns null at
		/// once and logs nothing further.
		/// </summary>
		protected internal IAuditMessage message(List<AptStatement[]> trees)
		{
			IAuditMessage mainMsg = null;
			int i = 0;
			foreach (AptStatement[] statements in trees)
			{
				IAuditMessage curMsg = null;
				i++;
				for (int j = 0; j < statements.Length; j++)
				{
					AptStatement s = statements[j];
					if (mainMsg == null)
					{
						mainMsg = message(s, MatcherName, (object) null);
						if (mainMsg == null)
						{
							return null;
						}
					}
					if (curMsg == null)
					{
						curMsg = message(mainMsg, s, "AuditDC.1", new object[] { i });
					}
					// A one-statement tree is already pinpointed by its tree-level message, so it
					// gets no per-statement sub-message.
					if (statements.Length == 1)
						break;
					message(curMsg, s, "AuditDC.2", new object[] { j + 1 });
				}
			}
			return mainMsg;
		}
		
		public override void  setParameters(IParameterRegistry registry)
		{
			// Defaults are depth 1 and weight 3 when the registry has no value.
			minDepth = (int) registry.getIntegerValue("depth", 1);
			minWeight = (int) registry.getIntegerValue("weight", 3);
		}
	}
	
	public class DC : MatcherRule
	{
		protected internal override string MatcherName
		{
			get{ return "AuditDC";}
		}
		
		public override void setParameters(IParameterRegistry registry)
		{
			// The base call must come first: the matcher is built from the thresholds it reads,
			// and would otherwise get zeros.
			base.setParameters(registry);
			this.matcher = new AptMatcher(minDepth, minWeight);
		}
		
		/// <summary>
		/// Filled during one processCongruentClasses pass and emptied at its end.
		/// </summary>
		private List<FragmentGroup> fragmentGroups = new List<FragmentGroup>();
		
		public DC() : base(DECLARATION_GRP)
		{			
		}
		
		public override void  visitMethod(AptMethod method)
		{
			AptClass declaringClass = method.DeclaringClass;
			if (declaringClass == null)
			{
				// anonymous in a field initializer
				return;
			}
			// Skips classes whose parent is not a declaration, so only methods of classes declared
			// directly under declarations are matched.
			if (!(method.DeclaringClass.getParent() is AptDeclaration))
			{
				// in method or lambda
				return;
			}
			AptCompoundStatement body = method.getBody();
			if (body == null)
			{
				return;
			}
			matcher.processTree(body, true);
		}
		
		public override void  analyzeModel(AptModel x)
		{
			// Reports what the methods fed into the matcher, then clears the matcher so the next
			// model starts empty.
			processCongruentClasses();
			matcher.clear();
		}
		
		private void processCongruentClasses()
		{
			//get eligible statements into Fragments
			
			System.Collections.IEnumerator enumer = matcher.iterator();
			while (enumer.MoveNext())
			{
				processAPTClass((AptCongruentClass) enumer.Current);
			}
			
			// process collected eligible aptstatements
			StatementPositionComparator pc = new StatementPositionComparator();
			foreach ( var fg in fragmentGroups)
			{
				// FragmentGroup.Count ignores fragments emptied by merges. A group needs two live
				// fragments for there to be any duplicate.
				if (fg.Count < 2)
				{
					continue;
				}
				List<AptStatement[]> trees = fg.AsStatementArrays(pc);
				IAuditMessage msg = message(trees);
				if (msg != null)
					msg.LinkedSubMessages = true;
			}
			
			fragmentGroups.Clear();
			// The statement-to-fragment cache is static, so it must be cleared here or it would
			// link statements into the next model's fragments.
			Fragment.ClearCache();
		}
		
		/// <summary>
		/// Recursive. A tree's parent class is processed first, so a statement already covered by a
		/// matched parent is dropped and not reported again as a smaller duplicate.
		/// </summary>
		private void  processAPTClass(AptCongruentClass cclass)
		{
			if (cclass == null)
				return ;
			
			// Check class size, if only one item - remove reference to it
			
			if (cclass.size() <= 1)
			{
				cclass.reset();
				return ;
			}
			
			AptTree first = null;

			List<AptStatement> eligibleStatements = new List<AptStatement>();
			
			System.Collections.IList collection = cclass.collection();
			int i = - 1;

			// for each aptTree
			// check uplinking - to see if we have been already processed
			// do uplinking unless it's done the same way
			// try to match as there could be new subtrees
			foreach (AptTree at in new System.Collections.ArrayList(collection))
			{
				i++;
				if (at.parent != null)
				{
					processAPTClass(at.parent.cclass);
					// A null class link on the parent, which is set below when a tree is matched
					// or dropped, unlinks this tree and drops it.
					if (at.parent.cclass == null)
					{
						at.cclass = null;
						collection.RemoveAt(i--);
						continue;
					}
				}

				// The first surviving tree is the reference. Later trees join only if the matcher
				// finds them equal to it, and trees that differ stay in the collection.
				if (first == null)
				{
					first = at;
					collection.RemoveAt(i--);
					eligibleStatements.Add(at.statement);
				}
				else if (matcher.equals(first.statement, at.statement))
				{
					first.cclass = null;
					at.cclass = null;
					collection.RemoveAt(i--);					
					eligibleStatements.Add(at.statement);
				}
			}
			
			if (eligibleStatements.Count >= 2)
			// collect for fragments
			{
				for (int j = 0; j < eligibleStatements.Count; j++)
				{
					
					AptStatement f1 = eligibleStatements[j];
					// fr1 is shared by every pair starting at statement j, so j's common
					// statements accumulate in one fragment. processFragment may swap it for an
					// existing fragment through ref.
					Fragment fr1 = new Fragment();
					
					for (int k = j + 1; k < eligibleStatements.Count; k++)
					{
						AptStatement f2 = eligibleStatements[k];
						AptMatcher.LinkInfo linkInfo = matcher.factor(f1, f2);
						
						if (!IsValidFragment(linkInfo.FirstFragment))
							continue;

						Fragment fr2 = new Fragment();
						FragmentGroup fg = null;
						// take care of the first fragment
						// fill in fragment list
						processFragment(linkInfo.FirstFragment, ref fr1, ref fg);
						// fg is still null only when none of the first fragment's statements
						// already belonged to a fragment, so a fresh group is started.
						if (fg == null)
						{
							fg = new FragmentGroup();
							fragmentGroups.Add(fg);
							fg.addFragment(fr1);
						}
						
						// fill in right fragment
						processFragment(linkInfo.SecondFragment, ref fr2, ref fg);
						fg.addFragment(fr2);
					}
				}
			}
			
			// reset class members - no need in cyclic relationships any more
			cclass.reset();
		}
		
		/// <summary>
		/// Adds each statement to curFragment unless the cache already assigns it elsewhere. In
		/// that case curFragment's statements move into the existing fragment, which becomes
		/// current, and the two groups are merged. Emptied fragments and groups stay listed but
		/// count as zero.
		/// </summary>
		private void  processFragment(IList<AptStatement> stmts, ref Fragment curFragment, ref FragmentGroup curGroup)
		{
			foreach (AptStatement st in stmts)
			{
				Fragment fr = Fragment.GetFragment(st);
				if (fr == null || fr == curFragment)
				{
					curFragment.addStatement(st);
					continue;
				}
				fr.merge(curFragment);
				curFragment = fr;
				if (curGroup != null && fr.Group != curGroup)
				{
					// link the groups
					fr.Group.merge(curGroup); 
				}
				curGroup = fr.Group;
			}
		}

		/// <summary>
		/// Takes the deepest depth and the summed weight of the statements, skipping any the
		/// matcher has no info for. Example: depths 1 and 2 with weights 2 and 2 give depth 2 and
		/// weight 4, which passes the defaults of 1 and 3. An empty list gives 0 and 0.
		/// </summary>
		private bool IsValidFragment(IList<AptStatement> stmts )
		{
			int maxDepth = 0;
			int weight = 0;
			foreach (var st in stmts)
			{
				AptMatcher.StatementInfo si = matcher.getStatementInfo(st);
				if (si != null)
				{
					if (si.Depth > maxDepth)
						maxDepth = si.Depth;
					weight += si.Weight;
				}
			}
			if (maxDepth < minDepth || weight < minWeight)
			{
				// fragment is not satisfying threshold
				return false;
			}
			return true;
		}
	}
}
