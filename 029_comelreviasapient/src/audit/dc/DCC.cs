/*
 * Two duplicate-block rules built on MatcherRule. DCC compares the constructors of one class, and
 * DCCB compares the then and else blocks of an if statement. Both ask the matcher's factorBlock
 * for the common statements of two blocks and test depth and weight over the first side with
 * processTree. Matches that pass produce one tree per block for message.
 */
using System;
using System.Collections.Generic;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.dc
{
	public class DCC : MatcherRule
	{
		protected internal override string MatcherName
		{
			get { return "AuditDCC"; }
		}

		public DCC() : base(DECLARATION_GRP)
		{			
		}
		
		public override void setParameters(IParameterRegistry registry)
		{
			base.setParameters(registry);
			this.matcher = new AptMatcher(minDepth, minWeight);
		}
		
		/// <summary>
		/// Constructor 0 is the reference row. factorBlock's two fragments are treated as
		/// index-aligned, so second[k] is the partner of first[k]. From the third constructor on,
		/// each row is aligned to row 0's columns, and a column missing from any constructor is
		/// nulled in every earlier row. Example: factoring 0 with 1 gives [a,b] and [a1,b1], and 0
		/// with 2 gives [b] and [b2]. Row 2 becomes [null,b2], and column a is nulled in rows 0 and
		/// 1.
		/// </summary>
		public override void  visitClass(AptClass type)
		{
			AptMethod[] methods = type.Constructors;
			AptStatement[][] eligibleStatemetns = new AptStatement[methods.Length][];
					
			if (methods.Length < 2)
				return ;
			
			//put all eligible Statements into first constructor as collection
			for (int j = 1; j < methods.Length; j++)
			{
				AptMatcher.LinkInfo block = matcher.factorBlock(methods[0].getBody(), methods[j].getBody());
				AptStatement[] first = new AptStatement[block.FirstFragment.Count];
				block.FirstFragment.CopyTo(first, 0);
				AptStatement[] second = new AptStatement[block.SecondFragment.Count];
				block.SecondFragment.CopyTo(second, 0);
				
				if (j == 1)
				{
					eligibleStatemetns[0] = first;
					eligibleStatemetns[1] = second;
					continue;
				}
				
				eligibleStatemetns[j] = new AptStatement[eligibleStatemetns[0].Length];
				for (int i = 0; i < eligibleStatemetns[0].Length; i++)
				{
					bool found = false;
					for (int k = 0; k < first.Length; k++)
					{
						if (eligibleStatemetns[0][i] == first[k])
						{
							eligibleStatemetns[j][i] = second[k];
							found = true;
							break;
						}
					}
					
					if (!found)
						for (int r = 0; r < j; r++)
							eligibleStatemetns[r][i] = null;
				}
			}
			
			
			// Thresholds are measured on the reference row only, skipping nulled columns.
			int maxDepth = 0;
			int weight = 0;
			for (int j = 0; j < eligibleStatemetns[0].Length; j++)
			{
				if (eligibleStatemetns[0][j] == null)
					continue;
				
				AptTree t = matcher.processTree(eligibleStatemetns[0][j], false);
				
				if (t.depth > maxDepth)
					maxDepth = t.depth;
				weight += t.weight;
			}
			
			if (maxDepth < minDepth || weight < minWeight)
				//fragment is not satisfying threshold
				return ;
			
			// Each constructor's row is compacted without its nulls into one tree for message.
			List<AptStatement[]> trees = new List<AptStatement[]>();
			for (int i = 0; i < eligibleStatemetns.Length; i++)
			{
				List<AptStatement> lst = new List<AptStatement>();
				for (int j = 0; j < eligibleStatemetns[i].Length; j++)
				{
					if (eligibleStatemetns[i][j] != null)
					{
						lst.Add(eligibleStatemetns[i][j]);
					}
				}
				trees.Add(lst.ToArray());
			}
			message(trees);
		}
	}
	
	public class DCCB : MatcherRule
	{
		/// <summary>
		/// Both branches must carry this kind before they are cast to AptCompoundStatement.
		/// </summary>
		private const int KIND_COMPOUND = 17;

		protected internal override string MatcherName
		{
			get { return "AuditDCCB"; }
		}		

		public DCCB() : base(STATEMENT_GRP){}

		public override void setParameters(IParameterRegistry registry)
		{
			base.setParameters(registry);
			this.matcher = new AptMatcher(minDepth, minWeight);
		}

		
		public override void  visitIfStatement(AptIfStatement stmt)
		{
			AptStatement then = stmt.ThenStatement;
			AptStatement @else = stmt.ElseStatement;
			if (@else == null) 
				return;
			if (then.Kind != KIND_COMPOUND || @else.Kind != KIND_COMPOUND) 
				return;
			AptMatcher.LinkInfo block = matcher.factorBlock((AptCompoundStatement) then, (AptCompoundStatement) @else);
			
			// Nothing is reported when the two branches share no statements.
			if (block.FirstFragment.Count <= 0)
			{
				return; //no factored statements available
			}

			List<AptStatement[]> trees = new List<AptStatement[]>();
			AptStatement[] first = new AptStatement[block.FirstFragment.Count];
			block.FirstFragment.CopyTo(first, 0);
			trees.Add(first);

			first = new AptStatement[block.SecondFragment.Count];
			block.SecondFragment.CopyTo(first, 0);
			trees.Add(first);
			
			// As in DCC, depth and weight come from the then side alone.
			int maxDepth = 0;
			int weight = 0;
			for (int j = 0; j < block.FirstFragment.Count; j++)
			{
				AptTree t = matcher.processTree(block.FirstFragment[j], false);
				
				if (t.depth > maxDepth)
					maxDepth = t.depth;
				weight += t.weight;
			}
			
			if (maxDepth < minDepth || weight < minWeight)
				//fragment is not satisfying threshold
				return ;
			
			this.message(trees);
			
		}

	}
}
