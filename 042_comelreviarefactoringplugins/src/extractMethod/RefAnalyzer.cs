/*
 * Walks a statement and classifies each variable of a given list as unused, assigned before any
 * read, or referenced, writing the result into a caller-supplied int array whose slots line up
 * with the list by index. A variable's first touch decides its mode: once a slot leaves UNUSED it
 * is not changed again. Nesting depth (myLevel) is compared against an allowance (myMaxLvl), so
 * only assignments at an allowed depth count as ASSIGNED; loops and two-branch ifs raise the
 * allowance by one. An if with an else walks each branch into its own array and merges them
 * afterwards.
 */
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.plugins.util.sci.collections;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.extractMethod
{
	
	class RefAnalyzer:SequentialVisitor
	{
		
		/// <summary>
		/// Mode values stored per variable slot; UNUSED is 0, so a zero-filled array starts with
		/// every variable unused.
		/// </summary>
		internal const int UNUSED = 0;
		
		internal const int ASSIGNED = 1;
		
		internal const int REFERENCED = 2;
		
		private int myLevel;
		
		/// <summary>
		/// Deepest statement level at which a plain assignment may still mark ASSIGNED; it starts
		/// at 1 so only the top statement qualifies, and each enclosing loop or two-branch if adds
		/// one.
		/// </summary>
		private int myMaxLvl;
		
		/// <summary>
		/// Array currently being written; it is the caller's array except while an if/else branch
		/// is being walked.
		/// </summary>
		private int[] myCurrRefMode;
		
		private int[] myMode;
		
		private SupportClass.SetSupport myLabels = new SupportClass.TreeSetSupport();
		
		private BaseList<SciVariable> myReferencedVariables;
		
		
		/// <summary>
		/// Both arguments are kept as given: mode[k] holds the result for referencedVariables[k],
		/// so mode must be at least as long as the list, and results land in the caller's array.
		/// </summary>
		internal RefAnalyzer(BaseList<SciVariable> referencedVariables, int[] mode)
		{
			myReferencedVariables = referencedVariables;
			myMode = mode;
		}
		
		
		public virtual void  visit(SciStatement stmt)
		{
			// Only level and allowance are reset per call; the mode array and labels are not, so
			// marks accumulate across calls on one instance.
			myLevel = 0;
			myMaxLvl = 1;
			// A StopException from the walk ends it early; marks set so far stay in the array.
			try
			{
				myCurrRefMode = myMode;
				processStatement(stmt);
			}
			catch (StopException)
			{
			}
			return ;
		}
		private bool maySetAssigned()
		{
			// Example: visit enters its statement at level 1 against an allowance of 1, so an
			// assignment there counts; a statement one level deeper counts only inside a loop or
			// an if/else, where the allowance is 2.
			return myLevel <= myMaxLvl;
		}
		
		public override void  processStatement(SciStatement stmt)
		{
			if (stmt == null)
			{
				return ;
			}
			if (stmt.Kind == SciStatementKind.SciLABELED_STATEMENT)
			{
				// Labels are stored without comments and without a trailing colon, so outer: is
				// kept as outer.
				System.String label = TextUtils.stripComments(stmt.GetText(), true, stmt.Language);
				if (label.EndsWith(":"))
				{
					label = label.Substring(0, (label.Length - 1) - (0));
				}
				myLabels.Add(label);
			}
			myLevel++;
			if (stmt is SciLoopStatement)
			{
				SciLoopStatement loopStmt = (SciLoopStatement) stmt;
				// The loop's parts are walked with one extra allowed level, so an assignment
				// directly in the loop body still counts.
				myMaxLvl++;
				base.processStatement(loopStmt.Initialization);
				processExpression(loopStmt.ExitCondition);
				processExpression(loopStmt.RepeatCondition);
				processStatement(loopStmt.Iteration);
				processStatement(loopStmt.BodyStatement);
				myMaxLvl--;
			}
			else if (stmt is SciSwitchStatement)
			{
				base.processStatement(stmt);
			}
			else if (stmt is SciIfStatement)
			{
				SciIfStatement ifStmt = (SciIfStatement) stmt;
				SciStatement elseS = ifStmt.ElseStatement;
				
				if (elseS == null)
				{
					base.processStatement(stmt);
				}
				else
				{
					SciStatement thenS = ifStmt.ThenStatement;
					
					// The condition is walked into the outer array before the branches, since it
					// runs whichever branch is taken.
					processExpression(ifStmt.Condition);
					
					int[] oldModes = myCurrRefMode;
					int[] thenModes = new int[myCurrRefMode.Length];
					System.Array.Copy(myCurrRefMode, 0, thenModes, 0, myCurrRefMode.Length);
					int[] elseModes = new int[myCurrRefMode.Length];
					System.Array.Copy(elseModes, 0, thenModes, 0, myCurrRefMode.Length);
					
					myMaxLvl++;
					
					// Each branch writes into its own array so one branch's marks cannot hide the
					// other's when they are compared below.
					myCurrRefMode = thenModes;
					processStatement(thenS);
					myCurrRefMode = elseModes;
					processStatement(elseS);
					
					myMaxLvl--;
					
					myCurrRefMode = oldModes;

					// ok, we now know what it was after either of the branches - let's set the global one accordingly
					for (int i = 0; i < myCurrRefMode.Length; i++)
					{
						// Only slots still UNUSED before the if are merged. A variable becomes
						// ASSIGNED only when both branches assigned it first; otherwise it becomes
						// REFERENCED if either branch read it, since on that path it may be read
						// before any write.
						if (myCurrRefMode[i] == RefAnalyzer.UNUSED)
						{
							if (thenModes[i] == RefAnalyzer.ASSIGNED)
							{
								if (elseModes[i] == RefAnalyzer.ASSIGNED)
								{
									myCurrRefMode[i] = RefAnalyzer.ASSIGNED;
								}
							}
							if (myCurrRefMode[i] == RefAnalyzer.UNUSED && (thenModes[i] == RefAnalyzer.REFERENCED || elseModes[i] == RefAnalyzer.REFERENCED))
							{
								myCurrRefMode[i] = RefAnalyzer.REFERENCED;
							}
						}
					}
				}
			}
			else
			{
				base.processStatement(stmt);
			}
			// Level is restored on every path through the method, keeping myLevel balanced for the
			// sibling statements that follow.
			myLevel--;
		}
		
		public override void  processExpression(SciExpression expr)
		{
			if (expr is SciAssignmentExpression)
			{
				processAssignmentExpression((SciAssignmentExpression) expr);
			}
			else if (expr is SciReferenceExpression)
			{
				processReferenceExpression((SciReferenceExpression) expr);
			}
			else
			{
				base.processExpression(expr);
			}
		}
		
		/// <summary>
		/// Returns true only for compound assignments (+=, &lt;&lt;=, ??= and the like), which read
		/// the target before writing it; plain SciASSIGN and every other kind return false.
		/// </summary>
		private bool isAssignOp(SciExpression expr)
		{
			switch (expr.Kind)
			{
				
				case SciExpressionKind.SciASSIGN: 
					return false;
				case SciExpressionKind.SciASSIGN_AND:  
				case SciExpressionKind.SciASSIGN_BITWISE_SHIFT_LEFT: 
				case SciExpressionKind.SciASSIGN_BITWISE_SHIFT_RIGHT: 
				case SciExpressionKind.SciASSIGN_DIVIDE: 
				case SciExpressionKind.SciASSIGN_MINUS: 
				case SciExpressionKind.SciASSIGN_OR: 
				case SciExpressionKind.SciASSIGN_UNSIGNED_BITWISE_SHIFT_RIGHT: 
				case SciExpressionKind.SciASSIGN_PLUS: 
				case SciExpressionKind.SciASSIGN_REMAINDER: 
				case SciExpressionKind.SciASSIGN_TIMES: 
				case SciExpressionKind.SciASSIGN_XOR: 
				case SciExpressionKind.SciASSIGN_POWER: 
				case SciExpressionKind.SciASSIGN_NULL_COALESCE: 
					return true;
				
			}
			
			return false;
		}
		
		private void  processAssignmentExpression(SciAssignmentExpression expr)
		{
			bool doBase = true;
			if (maySetAssigned())
			{
				// The right side is walked first, so in x = x + 1 the read of x marks it
				// REFERENCED before the write is seen.
				processExpression(expr.RValue);
				
				doBase = false;
				
				SciExpression lvalue = expr.LValue;
				// A compound assignment reads the old value, so its target is walked as an
				// ordinary reference and ends up REFERENCED, not ASSIGNED.
				if (isAssignOp(expr))
				{
					processExpression(lvalue);
				}
				else if (lvalue is SciReferenceExpression)
				{
					SciElement reference = ((SciReferenceExpression) lvalue).ReferencedElement;
					
					if ((reference != null) && (reference is SciVariable))
					{
						// indexOf gives -1 for a variable outside the tracked list; such variables
						// are ignored.
						int index = myReferencedVariables.indexOf((SciVariable) reference);
						
						if (index >= 0 && myCurrRefMode[index] == UNUSED)
						{
							myCurrRefMode[index] = ASSIGNED;
						}
					}
				}
			}
			// Past the allowed depth the whole assignment goes to the base walk, so no ASSIGNED
			// mark is set for it here.
			if (doBase)
			{
				base.processExpression(expr);
			}
		}
		
		private void  processReferenceExpression(SciReferenceExpression expr)
		{
			SciElement element = expr.ReferencedElement;
			if (element != null && (element is SciVariable)) 
			{
				int index = myReferencedVariables.indexOf((SciVariable) element);
				// Same first-touch rule: a read marks only a slot that is still UNUSED, so a
				// variable assigned earlier stays ASSIGNED.
				if (index >= 0 && myCurrRefMode[index] == UNUSED) 
				{
					myCurrRefMode[index] = REFERENCED;
				}
			}
			base.processExpression(expr);
		}
	}
}
