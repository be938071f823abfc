/*
 * Scans a method for an extract-method selection given as start and end text offsets, filling a
 * shared InvestigationWorkSet: locals and parameters referenced or changed inside the selection,
 * those declared there, those read after it, and exception type names thrown inside but not caught
 * inside. It also records whether the selection holds a return, the last statement that jumps out
 * of it, and whether every reference inside passes the StaticChecker. The declared-in-selection
 * test in the reference handler relies on a declaration being visited before the uses that follow
 * it.
 */
using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.extractMethod
{
	class Visitor:SequentialVisitor
	{
		public virtual bool ReturnFound
		{
			get
			{
				return returnFound;
			}
			
		}
		public virtual bool JumpOutFound
		{
			get
			{
				return null != jumpOut;
			}
			
		}
		public virtual SciStatement JumpOut
		{
			get
			{
				return jumpOut;
			}
			
		}
		/// <summary>
		/// Starts true and only ever goes false, on the first reference inside the selection that
		/// StaticChecker rejects.
		/// </summary>
		private bool staticPossible = true;
		
		private bool returnFound;
		/// <summary>
		/// Last statement found that leaves the selection; null means none was found.
		/// </summary>
		private SciStatement jumpOut;
		private StaticChecker staticChecker;
		
		private int selStart;
		private int selEnd;
		private InvestigationWorkSet workSet;
		
		
		/// <summary>Initiates the Visitor </summary>
		internal Visitor(SciClass cls, int selStart, int selEnd, InvestigationWorkSet workSet)
		{
			staticChecker = new StaticChecker(cls);
			this.selStart = selStart;
			this.selEnd = selEnd;
			this.workSet = workSet;
		}
		
		/// <summary> Processes a statement </summary>
		public override void  processStatement(SciStatement stmt)
		{
			if (stmt == null)
				return ;
			
			// Children are walked first, so a jump nested inside this statement is checked before
			// the statement itself, and a later find overwrites jumpOut.
			base.processStatement(stmt);
			
			if (isInsideSelection(stmt))
			{
				// Returns are tracked separately through returnFound. A break or similar is
				// harmless when its target is inside the selection or begins right after it, since
				// the extracted call continues there anyway; a null target counts as leaving.
				if (stmt is SciFlowChangeStatement && !(stmt is SciReturnStatement))
				{
					SciStatement target = ((SciFlowChangeStatement) stmt).TargetStatement;
					if (target == null || (!isInsideSelection(target) && !isRightAfterSelection(target)))
					{
						jumpOut = stmt;
						return ;
					}
				}
				else if (stmt is SciExpressionStatement)
				{
					SciExpression expr = ((SciExpressionStatement) stmt).Expression;
					if (expr is SciAssignmentExpression)
					{
						SciExpression lValue = ((SciAssignmentExpression) expr).LValue;
						// An assignment whose left side refers to a routine rather than a variable
						// is recorded in jumpOut as well.
						if (lValue.Kind == SciExpressionKind.SciREFERENCE && ((SciReferenceExpression) lValue).ReferencedElement is SciRoutine)
						{
							jumpOut = stmt;
							return ;
						}
					}
				}
			}
		}
		
		/// <summary> Processes a code block </summary>
		public override void  processCodeBlock(SciCodeBlock cb)
		{
			try
			{
				// A StopException ends only the walk of this block; the surrounding walk carries
				// on.
				base.processCodeBlock(cb);
			}
			catch (StopException)
			{
			}
		}
		
		/// <summary> Processes for-each statements</summary>
		public override void  processForeachStmt(SciForeachStatement stmt)
		{
			base.processForeachStmt(stmt);
			if (!isInsideSelection(stmt))
				return ;
			// The loop variable of a foreach lying wholly inside the selection counts as declared
			// there, so its uses are not reported as inputs.
			workSet.declaredInSelection.add(stmt.Parameter);
		}
		
		/// <summary> Processes the if statements </summary>
		public override void  processIfStmt(SciIfStatement ifs)
		{
			processExpression(ifs.Condition);
			
			SciStatement then = ifs.ThenStatement;
			processStatement(then);
			// When the selection lies within the then branch, the else branch is not walked: code
			// there cannot run after the selected code, so its reads must not land in
			// referencedAfterSelection.
			if (!isSelectionInside(then))
			{
				processStatement(ifs.ElseStatement);
			}
		}
		
		/// <summary> Processes an expression </summary>
		public override void  visitExpression(SciExpression expr)
		{
			if (expr is SciReferenceExpression)
			{
				visitReferenceExpression((SciReferenceExpression) expr);
			}
			else if (expr is SciFunctionCallExpression)
			{
				visitFunctionCallExpression((SciFunctionCallExpression) expr);
			}
		}
		
		private System.Object visitReferenceExpression(SciReferenceExpression expr)
		{
			SciElement target = expr.ReferencedElement;
			// Every reference inside the selection, not only those to locals, is checked for
			// static use.
			if (isInsideSelection(expr) && staticPossible && !staticChecker.canBeStatic(expr))
			{
				staticPossible = false;
			}
			if (target is SciParameter || SciTools.isLocalVariable(target))
			{
				SciVariable var = (SciVariable) target;
				if (isInsideSelection(expr))
				{
					// Variables declared inside the selection are skipped; others become inputs,
					// and become altered too when ChangeMatcher sees this expression changing
					// them.
					if (!workSet.declaredInSelection.contains(var))
					{
						if (!workSet.referencedInSelection.contains(var))
						{
							workSet.referencedInSelection.add(var);
						}
						if (ChangeMatcher.isExpressionChanging(expr) && !workSet.alteredInSelection.contains(var))
						{
							workSet.alteredInSelection.add(var);
						}
					}
				}
				else if (isAfterSelection(expr) && !workSet.referencedAfterSelection.contains(var))
				{
					// References before the selection are ignored; only those starting after
					// selEnd are recorded here.
					workSet.referencedAfterSelection.add(var);
				}
			}
			return null;
		}
		
		private System.Object visitFunctionCallExpression(SciFunctionCallExpression expr)
		{
			return null;
		}
		
		/// <summary>  Processes the try statement </summary>
		public override void  processTryStmt(SciTryStatement ts)
		{
			// Outside the selection a try is walked normally; inside, its catch types are tracked
			// so throws in the try block can be filtered.
			if (!isInsideSelection(ts))
			{
				base.processTryStmt(ts);
				return ;
			}
			
			// Type names come from the resolved element's qualified name, or from the reference
			// text when the type is unresolved.
			SupportClass.SetSupport throwSet = new SupportClass.TreeSetSupport();
			
			IEnumerable blocks = ts.CatchBlocks;
			System.Collections.IEnumerator iter = blocks.GetEnumerator();
			while (iter.MoveNext())
			{
				SciStatement tmpBlock = (SciStatement) iter.Current;
				if (tmpBlock is SciCatchBlockStatement)
				{
					SciParameter varDecl = ((SciCatchBlockStatement) tmpBlock).Parameter;
					if (varDecl != null)
					{
						workSet.declaredInSelection.add(varDecl);
						SciType varType = varDecl.Type;
						SciElement varTypeElement = varType.ReferencedElement;
						if (varTypeElement == null)
						{
							throwSet.Add(varType.ReferenceText);
						}
						else
						{
							throwSet.Add(varTypeElement.QualifiedName);
						}
					}
				}
			}
			
			// Names already caught by an enclosing try are dropped from throwSet before adding, so
			// the removal after the try block takes out only this try's own names. Example: outer
			// and inner try both catch IOException; the inner throwSet ends empty and IOException
			// stays caught after the inner block.
			Util.removeAll(throwSet, workSet.catchedSet);
			Util.addAll(workSet.catchedSet, throwSet);
			
			processStatement(ts.TryBlock);
			
			// Catch and finally blocks are walked after the removal, because exceptions thrown
			// there are not caught by this try.
			Util.removeAll(workSet.catchedSet, throwSet);
			
			iter = blocks.GetEnumerator();
			while (iter.MoveNext())
			{
				SciStatement catchBlock = (SciStatement) iter.Current;
				processStatement(catchBlock);
			}
			
			processStatement(ts.FinallyBlock);
		}
		
		/// <summary>
		/// Skips types caught by an enclosing try inside the selection, matching by qualified name
		/// when resolved and by text otherwise; what gets recorded is the reference text.
		/// </summary>
		private void  addThrowSpecifier(SciReference throwRef)
		{
			if (throwRef != null)
			{
				SciElement spec = throwRef.ReferencedElement;
				if (spec == null)
				{
					if (workSet.catchedSet.Contains(throwRef.ReferenceText))
					{
						return ;
					}
				}
				else if (workSet.catchedSet.Contains(spec.QualifiedName))
				{
					return ;
				}
				
				workSet.throwSet.Add(throwRef.ReferenceText);
			}
		}
		
		/// <summary>Processes the declaration statement </summary>
		public override void  processDeclStmt(SciDeclarationStatement stmt)
		{
			base.processDeclStmt(stmt);
			// Variables are marked as declared only after the base walk of the statement.
			if (isInsideSelection(stmt))
			{
				IEnumerable vars = stmt.Elements;
				System.Collections.IEnumerator iter = vars.GetEnumerator();
				while (iter.MoveNext())
				{
					SciElement next = (SciElement) iter.Current;
					if (next is SciVariable)
						workSet.declaredInSelection.add((SciVariable) next);
				}
			}
		}
		
		/// <summary> throw statements </summary>
		public override void  processThrowStmt(SciThrowStatement stmt)
		{
			base.processThrowStmt(stmt);
			if (isInsideSelection(stmt))
			{
				
				SciExpression exp = stmt.Expression;
				if (exp != null)
				{
					// The static type of the thrown expression is what gets reported.
					addThrowSpecifier(exp.Type);
				}
			}
		}
		
		/// <summary> Processes return statements </summary>
		public override void  processReturnStmt(SciReturnStatement stmt)
		{
			base.processReturnStmt(stmt);
			if (isInsideSelection(stmt))
			{
				returnFound = true;
			}
		}
		
		private bool isAfterSelection(SciObject o)
		{
			SciTextPositions pos = o.Positions;
			// Strictly after: an object starting exactly at selEnd is not after the selection.
			return selEnd < pos.StartOffset;
		}
		private bool isInsideSelection(SciObject o)
		{
			SciTextPositions pos = o.Positions;
			// Both bounds are inclusive; the object must lie wholly within selStart to selEnd.
			return selStart <= pos.StartOffset && pos.EndOffset <= selEnd;
		}
		private bool isRightAfterSelection(SciObject o)
		{
			SciTextPositions pos = o.Positions;
			if (selEnd > pos.StartOffset)
			{
				return false;
			}
			// The text between selEnd and the target's start must be empty once comments and
			// directives are stripped; a target starting before selEnd is never right after.
			System.String text = o.ContainingFile.GetText().Substring(selEnd, (pos.StartOffset) - (selEnd));
			text = TextUtils.stripComments(text, true, o.Language);
			text = TextUtils.stripDirectives(text, true);
			return text.Equals("");
		}
		private bool isSelectionInside(SciObject o)
		{
			SciTextPositions pos = o.Positions;
			// The reverse of isInsideSelection: the object encloses the whole selection.
			return pos.StartOffset <= selStart && selEnd <= pos.EndOffset;
		}
		
		public virtual bool mayBeStatic()
		{
			return staticPossible;
		}
	}
}
