using System;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.internals.dataflow.tuples;
using Tuple = com.elrevia.sapient.internals.dataflow.tuples.Tuple;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	internal class APT_Stmt_Translator
	{
		private ControlFlowGraph theGraph;
		private ValueTable vt;
		private SwitchTuple currSwitch;
		private LabelInfo labels;
		internal ExceptionHandlingArea exceptions;
		private ITuple lastTuple;
		private IJavaLoop[] loops;
		private JavaLoop currentLoop;
		// flag to rise that the stmt on the top on the AST has a label
		private bool topIsActive;
		
		private LabelTuple tEntry;
		private LabelTuple tPrologue;
		private LabelTuple tEpilogue;
		private LabelTuple tEnd;
		
		/// <summary>
		/// Sets the Loop.BodyEnd
		/// </summary>
		private ITuple LoopBodyEnd
		{
			// This is valid only between pushLoop and restoreLoopContext, while currentLoop is not
			// null.
			set 
			{
				currentLoop.BodyEnd = value;
			}
		}

		/// <summary>
		/// Gets the loops created during the traversion.
		/// </summary>
		/// <returns></returns>
		public IJavaLoop[] Loops
		{
			get 
			{ 
				// This holds only outermost loops in source order, and it is null when the method
				// has none.
				return loops;
			}
		}
    
		// create all the tuples corresponding to the source code of the
		// body of a method
		internal static ITuple translateMethodBody(AptStatement stmt,
			ValueTable vtable,
			ControlFlowGraph g)
		{
			LabelTuple tEntryVal = null;
			
			if (stmt != null)
			{
				// create a label just before the declarations
				// for pre/postconditions and assume/requires from declared properties
				tEntryVal = new LabelTuple(null, stmt, "Prologue:");

				// creates a translator immediately because
				// we need one for pre/postconditions
				APT_Stmt_Translator tsuite = new APT_Stmt_Translator(vtable);
				tsuite.theGraph = g;
				tsuite.tPrologue = tEntryVal;
				// Each LabelTuple is linked after the tuple it is given, so the chain is Prologue,
				// Entry, Epilogue, End. Prologue conditions are inserted after tPrologue, so they
				// land before Entry. Epilogue conditions land between Epilogue and End.
				tsuite.tEntry = new LabelTuple(tsuite.tPrologue, stmt, "Entry:");
				tsuite.tEpilogue = new LabelTuple(tsuite.tEntry, stmt, "Epilogue:");
				tsuite.tEnd = new LabelTuple(tsuite.tEpilogue, stmt, "End:");
				// The outermost exception area spans the whole method, so a lookup with no
				// enclosing try still finds an area.
				g.exceptions.setArea(tsuite.tPrologue, tsuite.tEnd);
				tsuite.exceptions = g.exceptions;

				// Both condition blocks are built before the body, because return statements and
				// handler lookups in the body need tEpilogue and tEnd to be fully wired.
				tsuite.translatePrologue();
				tsuite.translateEpilogue();

				// insert chained constructor call and initializations if any
				AptConstructorInvocationExpression constructorCall = g.method.ConstructorInvocation;
				// The constructor call and the initializers are linked after Entry in source
				// order, before the body. Each step continues from lastTuple.
				ITuple linkAfter = tsuite.tEntry;

				if (constructorCall != null)
				{
					tsuite.translateExpr(constructorCall, false,
						null, null,
						linkAfter);
					linkAfter = tsuite.lastTuple;
				}

				AptExpression[] constructorInitializers = g.method.ConstructorInitialization;
				if (constructorInitializers != null)
				{
					for (int i = 0; i < constructorInitializers.Length; i++)
					{
						tsuite.translateExpr(constructorInitializers[i], false,
							null, null,
							linkAfter);
						linkAfter = tsuite.lastTuple;
					}
				}

				// translate the body of the method
				tsuite.translate(stmt, null, null, linkAfter);    
				// This is null when the body contains no loop.
				g.LoopsArray = tsuite.Loops;
			}

			// This returns the head of the whole chain, the Prologue label, or null when there is
			// no body.
			return tEntryVal;
		}

		private ITuple translatePrologueCondition(AptExpression e, ITuple t)
		{
			// create tuples for (boolean) expr including 
			// intermediate results for sub-expressions
			IVal cond = translateExpr(e, true, null, null, t);

			// and the AssumeTuple for "cond"
			AssumeTuple assumeTup = new AssumeTuple(cond, lastTuple, e);

			return assumeTup;
		}

		private ITuple translateMethodPrologueCondition(AptMethod m, ITuple t)
		{
			AptExpression[] reqs = m.Preconditions;
			ITuple headTuple = t;
			for (int i = 0; i < reqs.Length; i++)
			{
				headTuple = translatePrologueCondition(reqs[i], headTuple);
			}

			return headTuple;
		}

		private ITuple translateClassPrologueCondition(AptClass m, ITuple t)
		{
			AptExpression[] reqs = m.Invariants;
			ITuple headTuple = t;
			for (int i = 0; i < reqs.Length; i++)
			{
				headTuple = translatePrologueCondition(reqs[i], headTuple);
			}

			return headTuple;
		}

		private ITuple translateEpilogueCondition(AptExpression e, ITuple t)
		{
			// create tuples for (boolean) expr including 
			// intermediate results for sub-expressions
			IVal cond = translateExpr(e, true, null, null, t);

			// and the RequireTuple for "cond"
			RequireTuple requireTup = new RequireTuple(cond, lastTuple, e);

			return requireTup;
		}

		private ITuple translateMethodEpilogueCondition(AptMethod m, ITuple t)
		{
			AptExpression[] ens = m.Postconditions;
			ITuple headTuple = t;
			for (int i = 0; i < ens.Length; i++)
			{
				headTuple = translateEpilogueCondition(ens[i], headTuple);
			}

			return headTuple;
		}

		private ITuple translateClassEpilogueCondition(AptClass c, ITuple t)
		{
			AptExpression[] ens = c.Invariants;
			ITuple headTuple = t;
			for (int i = 0; i < ens.Length; i++)
			{
				headTuple = translateEpilogueCondition(ens[i], headTuple);
			}

			return headTuple;
		}

		/**
			[2.2.5] The pre-conditions of a class, (i.e. (logical) conjunction of
			known assertions (cf. 3)), are inserted at the entry point of 
		   each accessible method.
		   The post-conditions of a class, (i.e. (logical) conjunction of known assertions
		   (cf. 3)), are inserted at the exit point of each and every method,
		   of this class, that ensures terminating normally (not by abrupt
		   completion).
		*/
		private void translatePrologue()
		{
			AptMethod m = theGraph.Method;
			ITuple t = tPrologue;

			// collect invariants of the own class to avoid
			// "recursive calls" on this type
			// t = t [+] Inv [+] PreC[0] [+] ... [+] PreC[n]
			Hashset already = new Hashset();

			AptClass c = m.DeclaringClass;

			// Only the first supertype is followed at each step. The set stops the walk if a class
			// comes up again.
			while (c != null)
			{
				if (already.Contains(c))
					break;
				else
					already.Add(c);

				t = translateClassPrologueCondition(c, t);

				AptClass[] sup = c.getSuperClass();
				if (sup.Length > 0)
				{
					c = sup[0];
				}
				else
					break;
			}

			// Overridden methods' conditions are added after the class invariants and before the
			// method's own conditions.
			AptMethod[] overrides = m.getOverridden();
			for (int i = 0; i < overrides.Length; i++)
			{
				t = translateMethodPrologueCondition(overrides[i], t);
			}

			// Hack: if the method does not declare any preconditions
			//	 create a Nop tuple such that the loop below can be exited with the []
			translateMethodPrologueCondition(m, t);
			if (t == tPrologue)
			{
				new NopTuple(t, m);
			}

			// [2.2.5.1] Conditions generate tuples already flagged as "don't report"
			for (Tuple tpl = tPrologue; !ReferenceEquals(tpl, tEntry); tpl = (Tuple) tpl.Next)
			{
				tpl.setAsAssertGenerated();
			}
		}

		private void translateEpilogue()
		{
			AptMethod m = theGraph.Method;
			ITuple t = tEpilogue;

			// collect invariants since they are checked at exit points
			// also; [Mantis-4225]
			// t = t [+] Inv [+] Ens[0] [+] ... [+] Ens[n]
			Hashset already = new Hashset();

			AptClass c = m.DeclaringClass;
			while (c != null)
			{
				if (already.Contains(c))
					break;
				else
					already.Add(c);

				t = translateClassEpilogueCondition(c, t);

				AptClass[] sup = c.getSuperClass();
				if (sup.Length > 0)
				{
					c = sup[0];
				}
				else
					break;
			}

			AptMethod[] overrides = m.getOverridden();
			for (int i = 0; i < overrides.Length; i++)
			{
				t = translateMethodEpilogueCondition(overrides[i], t);
			}

			translateMethodEpilogueCondition(m, t);

			// [2.2.5.1] Conditions generate tuples already flagged as "don't report"
			for (Tuple tpl = tEpilogue; !ReferenceEquals(tpl, tEnd); tpl = (Tuple) tpl.Next)
			{
				tpl.setAsAssertGenerated();
			}
		}

		private ITuple translate(AptStatement stmt,
			LabelTuple onBreak, LabelTuple onContinue,
			ITuple linkAfter)
		{
			ITuple anyStmt;

			LabelTuple label = null;
			// The labels and flag are saved so that labels pushed for this statement are visible
			// only while it is being translated. They are restored after the switch.
			LabelInfo saveInfo = labels;
			bool saveTopIsActive = topIsActive;
			topIsActive = false;
	
			// add label for the loop being translated
			AptLabel[] loopLabels = stmt.Labels;
			if (stmt is AptStatementImpl)
			{
				label = ((AptStatementImpl) stmt).label;

				// A label tuple might be insterted for labeled loops,
				// but also for if-statements with assert conditions
				if (label != null)
				{
					// A label made earlier by a goto or a switch group is not linked yet. It is
					// put into the chain here, when its statement is reached.
					label.insertAfter(linkAfter);
					label.AptObject = stmt;
					linkAfter = label;
				}
				else if (loopLabels != null && loopLabels.Length > 0)
				{
					linkAfter = label = new LabelTuple(linkAfter, stmt);
					((AptStatementImpl) stmt).label = label;
				}

				if (loopLabels != null)
				{
					for (int i = 0; i < loopLabels.Length; i++)
					{
						// Several labels on one statement all share the same tuple.
						// setupContinueLabel depends on this to update every consecutive entry
						// that shares that tuple.
						labels = new LabelInfo(loopLabels[i].LabelName, label, labels);
						topIsActive = true;
					}
				}
			}

			switch (stmt.Kind)
			{

				case 3: // while
				{
					anyStmt =
						translateWhile((AptLoopStatement) stmt, linkAfter);
					break;
				}

				case 24: // do ... while
				case 28: // do ... until
				{
					anyStmt =
						translateDo((AptLoopStatement) stmt, linkAfter);
					break;
				}

				case 10: // for
				{
					anyStmt =
						translateFor((AptLoopStatement) stmt,
							onBreak, onContinue,
							linkAfter);
					break;
				}

				case 11: // foreach
				{
					anyStmt =
						translateForeach((AptForeachStatement) stmt,
							linkAfter);
					break;
				}

				case 9: // if
				{
					anyStmt =
						translateIf((AptIfStatement) stmt,
							onBreak, onContinue,
							linkAfter);
					break;
				}
				
				case 6: // switch
				{
					anyStmt =
						translateSwitch((AptSwitchStatement) stmt, onContinue,
							linkAfter);
					break;
				}
				
				case 23: // switch group
				{
					anyStmt =
						translateSwitchGroup((AptSwitchGroup) stmt,
							onBreak, onContinue,
							linkAfter);
					break;
				}
				
				case 17: // compound
				{
					anyStmt =
						translateCompound((AptCompoundStatement) stmt,
							onBreak, onContinue,
							linkAfter);
					break;
				}
				
				case 18: // empty
				{
					// An empty statement emits nothing, and the chain continues from linkAfter.
					anyStmt = linkAfter;
					break;
				}
				
				case 12: // break
				{
					anyStmt =
						translateBreak((AptBranchStatement) stmt,
							onBreak,
							linkAfter);
					break;
				}
				
				case 25: // continue
				{
					anyStmt =
						translateContinue((AptBranchStatement) stmt,
							onContinue,
							linkAfter);
					break;
				}
				
				case 22: // using
				{
					anyStmt =
						translateUsing((AptUsingStatement) stmt,
							onBreak, onContinue,
							linkAfter);
					break;
				}
				
				case 7: // return
				{
					anyStmt =
						translateReturn((AptReturnStatement) stmt,
							linkAfter);
					break;
				}
				
				case 20: // declaration
				{
					anyStmt = translateDeclaration((AptDeclarationStatement) stmt, linkAfter);
					break;
				}
				
				case 19: // expression
				{
					anyStmt = translateExpression((AptExpressionStatement) stmt, linkAfter);
					break;
				}
				
				case 5: // synchronized
				{
					anyStmt = translateSynchronized((AptSynchronizedStatement) stmt,
						onBreak, onContinue,
						linkAfter);
					break;
				}

				case 29: // with
				{
					anyStmt = translateWith((AptWithStatement) stmt,
					                        onBreak, onContinue,
					                        linkAfter);
					break;
				}
				
				case 4: // try
				{
					anyStmt = translateTry((AptTryStatement) stmt,
						onBreak, onContinue,
						linkAfter);
					break;
				}
				
				case 8: // throw
				{
					anyStmt =
						translateThrow((AptThrowStatement) stmt,
							linkAfter);
					break;
				}
				
				case 26: // assert
				{
					anyStmt =
						translateAssert((AptAssertStatement) stmt, linkAfter);
					break;
				}
				case 13: // goto
				{
					anyStmt = translateGoto ((AptBranchStatement) stmt, linkAfter);
					break;
				}
				
				// A statement kind not listed here stops the translation of the whole method.
				default:
				{
					throw new System.ApplicationException("AST_Stmt_Translator.Unknown_statement_kind___1: " + stmt.Kind);
				}

			}

			// restore the labels
			labels         = saveInfo;
			topIsActive    = saveTopIsActive;

			return anyStmt;
		}

		// translate a goto statement
		private ITuple translateGoto(AptBranchStatement stmt, ITuple linkAfter)
		{
			AptLabel lbl = stmt.Label;
			if (lbl != null)
			{
				AptStatementImpl target = (AptStatementImpl)lbl.getTarget();
				if(target != null)
				{
					if(target.label == null)
					{
						// The target label is created unlinked. translate inserts it once the
						// target statement is reached, which makes forward gotos work.
						target.label = new LabelTuple(null, stmt);
					}
					return new GotoTuple(target.label, linkAfter, stmt);
				}
			}
			// if we did not have a label or did not find the target then
			// just jump to the epilogue
			LabelTuple returnTarget = exceptions.findReturnTarget(tEpilogue);
			return new GotoTuple(returnTarget, linkAfter, stmt);
		}

		// translate a foreach statement
		private ITuple translateForeach(AptForeachStatement stmt,
			ITuple linkAfter)
		{
			AptExpression collection = stmt.EnumerableCollection;
			IVal loopVar = translateExpr(collection, true, null, null,
				linkAfter);
			// The collection value is assigned to a pseudo variable, so its evaluation stays as a
			// tuple in the graph.
			lastTuple = new AssignmentTuple(
				vt.pseudo(collection.Type), loopVar, lastTuple, collection);

			LabelTuple loopStart = new LabelTuple(lastTuple, stmt);
			LabelTuple bodyStart = new LabelTuple(loopStart, stmt);

			LabelTuple exit = new LabelTuple(bodyStart, stmt);

			// [Mantis-2799] "continue" in Java is actually "break/continue"  
			// in all other languages. "continue" jumps to the end of loop body.
			setupContinueLabel(loopStart);

			// the loop either enters the body or exits
			IVal hasNext = vt.pseudo(AptTypeImpl.Boolean);
			ITuple afterTT = new IfTuple(hasNext, bodyStart, exit, loopStart, stmt);

			// push the entering properties on the loopContext stack
			pushLoop(bodyStart, exit, loopStart, afterTT, stmt);
			
			AptVariable iteratorVar = stmt.IteratorVariable;
			// The iteration variable is reused if it is already known and registered only if it is
			// not. Each pass then assigns it a pseudo value at bodyStart.
			IVar vNav = vt.findUserVariable(iteratorVar);
			if(vNav == null) 
				vNav = vt.addUserVariable(iteratorVar, 2);
			afterTT = new AssignmentTuple(
				vNav,
				vt.pseudo(iteratorVar.getType()),
				bodyStart, collection);
			
			// cast the expression to xjc (hack for csw006)
			((AptExpressionImpl)collection).Bits = 16;
			
			afterTT = translate(stmt.getBody(), exit, loopStart, afterTT);

			// body = body [+] (g)
			LoopBodyEnd = new GotoTuple(loopStart, afterTT, stmt);

			restoreLoopContext();
			return exit;
		}
		
		// translate a while statement
		private ITuple translateWhile(AptLoopStatement stmt, ITuple linkAfter)
		{
			// The condition tuples are linked after origin, ahead of conStart. The body follows
			// conStart, and the goto at the end returns to origin to test the condition again.
			LabelTuple origin = new LabelTuple(linkAfter, stmt);
			LabelTuple conStart = new LabelTuple(origin, stmt);
			LabelTuple exit = new LabelTuple(conStart, stmt);
			setupContinueLabel(origin);
			
			translateExpr(stmt.Condition, false,
				conStart, exit,
				origin);
			
			// push the entering properties on the loopContext stack
			pushLoop(conStart, exit, origin, lastTuple, stmt);
			// translate the statements in suite
			ITuple afterTT = translate(stmt.getBody(), exit, origin, conStart);

			// body = body [+] (g)
			LoopBodyEnd = new GotoTuple(origin, afterTT, stmt);

			restoreLoopContext();
			return exit;
		}

		// translate a do while statement
		private ITuple translateDo(AptLoopStatement stmt, ITuple linkAfter)
		{
			// create tuples for (boolean) expr including 
			// intermediate results for sub-expressions
			LabelTuple origin = new LabelTuple(linkAfter, stmt);
			// The condition is linked after doHead and the body after origin. This places the body
			// before the condition, so control enters the body first. continue goes to doHead,
			// where the condition is evaluated.
			LabelTuple doHead = new LabelTuple(origin, stmt);
			LabelTuple exit = new LabelTuple(doHead, stmt);
			setupContinueLabel(doHead);
	
			translateExpr(stmt.Condition, false,
				origin, exit,
				doHead);

			// push the entering properties on the loopContext stack
			pushLoop(origin, doHead, doHead, lastTuple, stmt);
			// translate the statements in suite
			ITuple afterTT =
				translate(stmt.getBody(), exit, doHead, origin);

			// Do statement body end is last tuple inserted by translateStatement
			LoopBodyEnd = afterTT;
	
			restoreLoopContext();
			return exit;
		}

		// translate a for statement
		private ITuple translateFor(AptLoopStatement stmt,
			LabelTuple onBreak, LabelTuple onContinue,
			ITuple linkAfter)
		{
			// translate initialization code
			AptStatement[] stmts = stmt.Initializers;
			ITuple anyStmt = linkAfter;
			for (int i = 0; i < stmts.Length; i++)
			{
				anyStmt = translate(stmts[i], onBreak, onContinue, anyStmt);
			}

			// create tuples for (boolean) expr including 
			// intermediate results for sub-expressions
			LabelTuple loopStart = new LabelTuple(anyStmt, stmt, "For condition");
			LabelTuple bodyStart = new LabelTuple(loopStart, stmt, "For body");
			LabelTuple loopEntry = new LabelTuple(bodyStart, stmt, "For entry");
			LabelTuple exit = new LabelTuple(loopEntry, stmt, "For exit");

			// [Mantis-2799] "continue" in Java is actually "break/continue"  
			// in all other languages. "continue" jumps to the end of loop body.
			setupContinueLabel(loopEntry);
      
			AptExpression expr = stmt.Condition;
			// With no condition, nothing branches. loopStart falls straight into the body, and
			// exit is reached only through break or goto.
			ITuple conditionEnd = loopStart;

			if (expr != null)
			{
				translateExpr(stmt.Condition, false,
					bodyStart, exit,
					loopStart);
				conditionEnd = lastTuple;
			}
			
			// push the entering properties on the loopContext stack
			pushLoop(bodyStart, exit, loopStart, conditionEnd, stmt);

			// translate the statements in body
			translate(stmt.getBody(), exit, loopEntry, bodyStart);

			// translate update statements
			stmts = stmt.UpdateStatements;
			anyStmt = loopEntry;
			for (int i = 0; i < stmts.Length; i++)
			{
				// The update statements are linked after loopEntry, after the body tuples, and end
				// with a goto back to the condition.
				anyStmt = translate(stmts[i], exit, loopEntry, anyStmt);
			}

			// body = body [+] g
			LoopBodyEnd = new GotoTuple(loopStart, anyStmt, stmt);

			restoreLoopContext();
			return exit;
		}

		// translate an if statement
		private ITuple translateIf(
			AptIfStatement stmt,
			LabelTuple onBreak, LabelTuple onContinue,
			ITuple linkAfter)
		{
			// create tuples for (boolean) expr including 
			// intermediate results for sub-expressions
			LabelTuple thenStmt = new LabelTuple(linkAfter, stmt);
			LabelTuple elseStmt = new LabelTuple(thenStmt, stmt);

			// The condition branches to thenStmt or elseStmt. The then tuples are linked after
			// thenStmt, so they come before elseStmt.
			translateExpr(stmt.Condition, false,
				thenStmt, elseStmt,
				linkAfter);

			// translate the statements in 'then' part
			linkAfter = translate(stmt.ThenStatement,
				onBreak, onContinue,
				thenStmt);
			
			AptStatement elseStatement = stmt.ElseStatement;
			if (elseStatement != null)
			{
				// add break in 'then' branch of if ... for 
				// goto at end of then and if constructs
				LabelTuple endOfIf = new LabelTuple(elseStmt, stmt);

				// With an else branch, the then branch must jump over the else tuples to endOfIf.
				// Without one, elseStmt already is the join point.
				new GotoTuple(endOfIf, linkAfter, stmt); // break

				// translate the statements in 'else' part
				translate(
					elseStatement,
					onBreak, onContinue,
					elseStmt);

				return endOfIf;
			}
			else
				return elseStmt;
		}

		// translate a switch statement
		private ITuple translateSwitch
			(AptSwitchStatement stmt, LabelTuple onContinue, ITuple linkAfter)
		{
			// The current switch is saved and restored so that a nested switch does not take the
			// outer switch's cases.
			SwitchTuple saveCurrSwitch = currSwitch;

			// create tuples for (int) expr including 
			// intermediate results for sub-expressions
			LabelTuple endOfSwitch = new LabelTuple(linkAfter, stmt);
			IVal selector = translateExpr(stmt.Selector, true, null, null, linkAfter);

			// The SwitchTuple is inserted after endOfSwitch.Prev, so it sits after the selector
			// tuples and just before endOfSwitch. Every case target is attached to it later.
			currSwitch = new SwitchTuple(selector, endOfSwitch, endOfSwitch.Prev, stmt);
			linkAfter = currSwitch;

			AptStatement[] statements = stmt.getBody();
			// translate the statements in suite
			for (int i = 0; i < statements.Length; i++)
			{
				// endOfSwitch is the break target inside the switch. onContinue is passed through,
				// so continue still reaches the enclosing loop.
				linkAfter = translate(statements[i], endOfSwitch, onContinue, linkAfter);
			}
			currSwitch = saveCurrSwitch;
			return endOfSwitch;
		}

		// translate a switch group
		private ITuple translateSwitchGroup(
			AptSwitchGroup stmt,
			LabelTuple onBreak, LabelTuple onContinue,
			ITuple linkAfter)
		{
			AptCaseLabel[] labels = stmt.CaseLabels;
			AptStatement[] statements = stmt.Statements;
			LabelTuple target;

			if(statements.Length > 0)
			{
				AptStatementImpl first = (AptStatementImpl) statements[0];
			// The case target is the label of the group's first statement, made or reused here.
			// translate links it in when that statement is translated.
			target = first.label;
				if (target == null)
				first.label = target = new LabelTuple(null, first);
			else
				target.AptObject = first;
			}
			else
			{
				// A group with no statements gets an unlinked label as its target.
				target = new LabelTuple(null,stmt);
			}

			for (int i = 0; i < labels.Length; i++)
			{
				if (labels[i].Default)
				{
					// If more than one group marks default, the last one set wins.
					currSwitch.DefaultLabel = target;
				}
				else
				{
					// Case expressions are linked after currSwitch.Prev, so they are evaluated
					// before the dispatch and not inside the group body.
					IVal caseVal = translateExpr(labels[i].Condition, true,
						null, null,
						currSwitch.Prev);
					currSwitch.pushCase(target, caseVal);
				}
			}

			for (int i = 0; i < statements.Length; i++)
			{
				linkAfter = translate(statements[i], onBreak, onContinue, linkAfter);
			}

			return linkAfter;
		}

		// translate a block statement
		private ITuple translateCompound(
			AptCompoundStatement stmt,
			LabelTuple onBreak, LabelTuple onContinue,
			ITuple linkAfter)
		{
			AptStatement[] stmts = stmt.Statements;

			for (int i = 0; i < stmts.Length; i++)
			{
				linkAfter = translate(stmts[i], onBreak, onContinue, linkAfter);
			}

			return linkAfter;
		}

		// translate a break statement
		private ITuple translateBreak(
			AptBranchStatement stmt, LabelTuple onBreak, ITuple linkAfter)
		{
			AptLabel label = stmt.Label;
			// A labeled break whose label is not in scope falls back to the plain break target.
			// With neither, no tuple is emitted and the chain continues unchanged.
			if (label != null)
			{
				LabelTuple br = findLabel(label.LabelName);
				if (br != null)
				{
					return new GotoTuple(br, linkAfter, stmt);
				}
				else if (onBreak != null)
				{
					return new GotoTuple(onBreak, linkAfter, stmt);
				}
				else
				{
					return linkAfter;
				}
			}
			else if (onBreak != null)
			{
				return new GotoTuple(onBreak, linkAfter, stmt);
			}
			else
				return linkAfter;
		}

		// translate a continue statement
		private ITuple translateContinue(
			AptBranchStatement stmt, LabelTuple onContinue, ITuple linkAfter)
		{
			AptLabel label = stmt.Label;
			// Like break, but this uses the continue tuple recorded by setupContinueLabel for the
			// label.
			if (label != null)
			{
				LabelTuple br = findLabelForContinue(label.LabelName);
				if (br != null)
				{
					return new GotoTuple(br, linkAfter, stmt);
				}
				else if (onContinue != null)
				{
					return new GotoTuple(onContinue, linkAfter, stmt);
				}
				else
				{
					return linkAfter;
				}
			}
			else if (onContinue != null)
			{
				return new GotoTuple(onContinue, linkAfter, stmt);
			}
			else
				return linkAfter;
		}

		// translate a using statement
		private ITuple translateUsing(
			AptUsingStatement stmt,
			LabelTuple onBreak, LabelTuple onContinue, ITuple linkAfter)
		{
			// translate the acquired resources
			AptObject resources = stmt.AcquiredResources;
			// use 'var|type name=...' or expression
			if (resources is AptStatement)
			{
				linkAfter = translate((AptStatement) resources,
					onBreak, onContinue, linkAfter);
			}

			// translate the body
			return translate(stmt.Body, onBreak, onContinue, linkAfter);
		}

		// translate a return statement
		private ITuple translateReturn(AptReturnStatement stmt,
			ITuple linkAfter)
		{
     
			// add goto tuple at the tEpilogue of method
			AptExpression expr = stmt.ReturnExpression;
 
			// Tuple for return from the method
			LabelTuple returnTarget = exceptions.findReturnTarget(tEpilogue);

			// create APT tuples for the return expression
			if (expr != null)
			{
				IVal ret = translateExpr(expr, true, null, null, linkAfter);
        
				// insert a tuple for Result=expr before the return tuple
				Var htResult = vt.ResultVar;
				if (htResult != null)
				{
					lastTuple = new AssignmentTuple(htResult, ret, lastTuple, expr);
					return new ReturnTuple(htResult, lastTuple, stmt, returnTarget);
				}
				else
				{
					// constructors
					return new ReturnTuple(ret, lastTuple, stmt, returnTarget);
				}
			}
			else
			{
				// A bare return still jumps to the return target, so the epilogue checks run on
				// every exit through return.
				return new ReturnTuple(linkAfter, stmt, returnTarget);
			}
		}

		// translate a declaration statement
		private ITuple translateDeclaration(
			AptDeclarationStatement stmt, ITuple linkAfter)
		{
			AptDeclaration[] decls = stmt.Declarations;

			for (int i = 0; i < decls.Length; i++)
			{
				linkAfter = translateDecl(decls[i], linkAfter);
			}
      
			return linkAfter;
		}

		// translate a expression statement
		private ITuple translateExpression(AptExpressionStatement stmt, ITuple linkAfter)
		{
			AptExpression expr = stmt.Expression;
			if (expr != null)
				translateExpr(stmt.Expression, false, null, null, linkAfter);
			return lastTuple;
		}

		// translate a synchronized block
		private ITuple translateSynchronized(
			AptSynchronizedStatement stmt,
			LabelTuple onBreak, LabelTuple onContinue,
			ITuple linkAfter)
		{
			IVal expr = translateExpr(stmt.Expression, true, null, null, linkAfter);

			// The enter and exit SyncTuples bracket the body and share the lock value evaluated
			// once before it.
			linkAfter = new SyncTuple(expr, true, lastTuple, stmt);

			linkAfter =
				translate(stmt.Body, onBreak, onContinue, linkAfter);

			return new SyncTuple(expr, false, linkAfter, stmt);
		}
    
		// translate a with statement
		private ITuple translateWith(
			AptWithStatement stmt,
			LabelTuple onBreak, LabelTuple onContinue,
			ITuple linkAfter)
		{
			// translate all expression to make sure exceptions are possible that way
			for (int i = 0; i < stmt.Expressions.Length; i++)
			{
				AptExpression expr = stmt.Expressions[i];

				IVal ret = translateExpr(expr, true, null, null, linkAfter);

				// create a tuple that this expression has been used
				UserVariable uv = vt.pseudo(expr.Type);
				AssignmentTuple to = new AssignmentTuple(uv, ret, lastTuple, expr);
				// Each expression result is marked as used so that assigning it to a pseudo
				// variable does not count as an unused value.
				to.setAsUsed();

				linkAfter = lastTuple = to;
			}

			// start translating the "body"
			return translate(stmt.Body, onBreak, onContinue, linkAfter);
		}

		// translate a try statement
		private ITuple translateTry(
			AptTryStatement stmt,
			LabelTuple onBreak, LabelTuple onContinue,
			ITuple linkAfter)
		{
			ITuple tryStart = linkAfter;

			// create a label tuple to mark where the 'try' block finishes
			LabelTuple tryFinish = new LabelTuple(tryStart, stmt);

			AptFinallyClause finallyClause = stmt.FinallyClause;
			LabelTuple[] catches = null;
			AptClass[] catchTypes = null;

			// create a new ehc for this try statement
			JavaTry newArea = new JavaTry(exceptions);

			// construct 'finally' body if available, for which we need the label
			// 'tryFinish'. It could also be required, if the method contains 
			// 'return' statements, that we translate the 'finally' block twice.
			// The second time because of control flow after return statement
			if (finallyClause != null)
			{
				newArea.setupFinallyHandler(tryFinish);
			}

			// The new area is made current before the catch bodies are translated and stays
			// current until the try body is done.
			exceptions = newArea;

			// construct tuples for 'catch' clauses and register them in the 
			// exception handling context
			AptCatchClause[] catchPart = stmt.CatchClauses;
			if (catchPart != null)
			{
				catches = new LabelTuple[catchPart.Length];
				catchTypes = new AptClass[catchPart.Length];

				for (int i = 0; i < catchPart.Length; i++)
				{
					// The catch blocks are chained directly after tryStart. The body is linked
					// after tryStart later, so it ends up in front of the catches.
					linkAfter = catches[i] = new LabelTuple(linkAfter, stmt);

					// assignment tuple for Id = new Id();
					AptVariable catchID = (AptVariable) catchPart[i].Parameter;
					if (catchID != null)
					{
						// AST type is used for exception handling
						catchTypes[i] = catchID.getType().ReferencedClass;
						IVar vId = vt.addUserVariable(catchID, 2);
						linkAfter = new InitTuple(vId, linkAfter, catchID);
					}

					// translate the catch body
					linkAfter = translate(catchPart[i].Body, onBreak, onContinue, linkAfter);

					// jump to the end of the 'try' statement
					linkAfter = new GotoTuple(tryFinish, linkAfter, stmt);
				}
			}

			// create exception handling structure for enclosed statements
			newArea.setupHandlers(catches, catchTypes);

			// tuples for try body
			linkAfter =
				translate(stmt.Body, onBreak, onContinue, tryStart);

			// The protected range starts at the first tuple after tryStart and ends at the last
			// body tuple, so it covers only the try body, not the catches.
			newArea.setArea((Tuple) tryStart.Next, (Tuple) linkAfter);

			// leave exception handling structures
			exceptions = exceptions.Up;

			// goto from end of the "try/catch" block to the beginning of the 
			// 'finally' block (tryFinish label in front of 'finally' block)
			new GotoTuple(tryFinish, linkAfter, stmt);

			if (finallyClause != null)
			{
				ITuple finallyTuple = translate(
					finallyClause.Body,
					onBreak, onContinue,
					tryFinish);

				// If a return passed through this finally block, the end of the block also gets an
				// edge to the outer return target.
				if (newArea.FinallyUsedByReturn)
				{
					LabelTuple returnTarget = exceptions.findReturnTarget(tEpilogue);
					finallyTuple = new PGotoTuple(new ITuple[] { returnTarget }, finallyTuple, finallyClause);
				}

				return finallyTuple;
			}
			else
			{
				return tryFinish;
			}
		}


		// translate a throw statement
		private ITuple translateThrow(AptThrowStatement stmt, ITuple linkAfter)
		{
			AptExpression expr = stmt.Expression;
			if (expr != null)
			{
				IVal ret = translateExpr(expr, true, null, null, linkAfter);
				// The handler is chosen by the runtime type of the thrown expression. If no catch
				// matches, it is tEnd.
				ITuple handler = findHandler(expr.RuntimeType);
				return new ThrowTuple(ret, handler, lastTuple, stmt);
			}
			else
			{
				// With no operand, the thrown value is an untyped pseudo and control goes straight
				// to tEnd without a handler search.
				return new ThrowTuple(vt.pseudo(null), tEnd, linkAfter, stmt);
			}
		}

		// translate an assert statement   
		private ITuple translateAssert(AptAssertStatement stmt, ITuple linkAfter)
		{
			// The condition's yes branch is assertFail and its no branch is assertOk. The error
			// construction and throw are linked after assertOk, and translation continues after
			// assertFail.
			LabelTuple assertOk   = new LabelTuple(linkAfter, stmt);
			LabelTuple assertFail = new LabelTuple(     assertOk, stmt);

			translateExpr(stmt.Condition, false,
				assertFail, assertOk,
				linkAfter);

			// create an exception on the 'assertFail' label
			AptExpression expr = stmt.Argument;
			NewTuple newAssertError;

			if (expr != null)
			{
				IVal arg = translateExpr(expr, true, null, null, assertOk);
				newAssertError = new NewTuple(new IVal[] { arg }, lastTuple, stmt);
			}
			else
			{
				newAssertError = new NewTuple(null, lastTuple, stmt);
			}

			// the result temp var
			IVar assertTemp = vt.addTempVariable(14,
				newAssertError);
			// The new error object is stored in a temp variable so the ThrowTuple has a value to
			// throw.
			newAssertError.ResultVar = assertTemp;

			// exception for thrown result
			ITuple handler = findHandler(newAssertError.TypeReference);

			new ThrowTuple(assertTemp, handler, newAssertError, stmt);

			return assertFail;
		}

		private IVal translateExpr(AptExpression expr, bool valueUsed,
			LabelTuple yesBranch, LabelTuple noBranch, ITuple linkAfter)
		{
			// A new expression translator is made for each expression. Its final link becomes
			// lastTuple, which callers read right after this call to continue the chain.
			APT_Expr_Translator expTrans = new APT_Expr_Translator(this,
				vt, linkAfter);

			IVal expV =
				expTrans.translate(expr, valueUsed, yesBranch, noBranch);

			lastTuple = expTrans.LinkAfter;

			return expV;
		}

		private ITuple translateDecl(AptDeclaration currDecl, ITuple linkAfter)
		{
			// create an initialisation tuple for the declaration
			ITuple result = linkAfter;

			if (currDecl is AptVariable)
			{
				AptVariable declVar = (AptVariable) currDecl;
				// add variable to value table
				// user variables 
				vt.addUserVariable(declVar, 2);

				AptExpression expr = declVar.getInitializer();
				if (expr == null)
					result = linkAfter;
				else
				{
					// cast the expression to xjc (hack for csw006)
					((AptExpressionImpl) expr).Bits = 16;
					
          			translateExpr(expr, true, null, null, linkAfter);					
					result = lastTuple;
				}
			}

			return result;
		}

		/**
			Find the nearest exception handler for an Exception specified by its
			type with respect to the current nesting of try/catch blocks.

			@param exceptionType the type of the exception or null in which case
			the tEnd tuple is returned.
		
			@return the handler tuple or the tEnd tuple in case of a method
			without handler.
		*/
		private Tuple findHandler(AptType exceptionType)
		{
			// A null type, or a type with no referenced class, goes to tEnd without searching the
			// areas.
			if (exceptionType != null)
			{
				AptClass eType = exceptionType.ReferencedClass;
				if (eType != null)
				{
					return findHandler(eType);
				}
			}
			return tEnd;
		}


		/**
			Find the nearest exception handler for an exception specified by its
			type with respect to the current nesting of try/catch blocks.

			@param exceptionType the type of the exception.
		
			@return the handler tuple or the tEnd tuple in case of a method
			without handler.
		*/
		internal Tuple findHandler(AptClass exceptionType)
		{
			// If no enclosing area handles the type, the exception leaves the method through tEnd.
			Tuple tHandler = exceptions.findHandler(exceptionType, false);

			if (tHandler == null)
			{
				tHandler = tEnd;
			}
			return tHandler;
		}

		/// <summary>
		/// Gets all handlers of the current exception handling area.
		/// </summary>
		/// <returns></returns>
		internal LabelTuple[] findAllHandlers()
		{
			return exceptions.findAllHandlers();
		}

		private LabelTuple findLabel(string labelName)
		{
			if (labelName != null && labelName.Length > 0)
			{
				for (LabelInfo currLabel = labels; currLabel != null;
					currLabel = currLabel.next)
				{
					if (labelName.Equals(currLabel.name))
						return currLabel.tuple;
				}
			}
			return null;
		}

		private LabelTuple findLabelForContinue(string labelName)
		{
			if (labelName != null && labelName.Length > 0)
			{
				for (LabelInfo currLabel = labels; currLabel != null;
					currLabel = currLabel.next)
				{
					if (labelName.Equals(currLabel.name))
						return currLabel.contTuple;
				}
			}
			return null;
		}
    
		/// <summary>
		/// Register the end of the loop also as beginning of the loop.
		/// </summary>
		/// <param name="cLabel"></param>
		private void setupContinueLabel(LabelTuple cLabel)
		{
			// Only a statement that carries its own labels gets a continue target. The walk stops
			// at the first entry whose tuple differs, so labels of enclosing statements keep
			// theirs.
			if (topIsActive)
			{
				LabelTuple process = labels.tuple;
				for (LabelInfo currLabel = labels; currLabel != null && ReferenceEquals(currLabel.tuple, process); currLabel = currLabel.next)
				{
					currLabel.contTuple = cLabel;
				}
			}
		}

		private void pushLoop(ITuple bodyStart, ITuple bodyEnd, 
			ITuple conditionStart, ITuple conditionEnd, AptStatement loopStmt)
		{
			JavaLoop tmpLoop = currentLoop;	// Keeps track of the old loop for it will be overloaded.
			currentLoop = new JavaLoop(currentLoop, bodyStart, bodyEnd, conditionStart, 
				conditionEnd, loopStmt);

			// Only outermost loops are added to the array. Nested loops are reached through their
			// parent, which is passed as the first constructor argument.
			if (tmpLoop == null)	// Was the initial loop.
			{
				// Add the loop to the loop array.
				if (loops == null)
				{
					loops = new IJavaLoop[1];
				}
				else
				{
					// The array grows by one slot for each outermost loop, and existing entries
					// keep their order.
					IJavaLoop[] tmpLoops = new IJavaLoop[loops.Length+1];
					for (int i = 0; i < loops.Length; i++)
					{
						tmpLoops[i] = loops[i];
					}
					loops = tmpLoops;
				}

				// Now at the last index is a free space.
				loops[loops.Length - 1] = currentLoop;
			}
		}

		/// <summary>
		/// Sets the Loop property to the upper level loop.
		/// </summary>
		private void restoreLoopContext()
		{
			// This must pair with each pushLoop. Otherwise LoopBodyEnd writes to the wrong loop.
			currentLoop = currentLoop.Top;
		}

		private APT_Stmt_Translator(ValueTable vtVal)
		{
			vt = vtVal;
			currSwitch = null;
			labels = null;
			lastTuple = null;
			loops = null;
			currentLoop = null;
		}

		// label information stack, allows "shadowing", cf a "catch" in a
		// "try" block, that shadows the "label" of an enclosing "for" loop
		// labels = labels [+] label
		private class LabelInfo
		{
			internal string name;
			internal LabelTuple tuple;
			internal LabelTuple contTuple;
			internal LabelInfo next;

			internal LabelInfo(string nameVal, LabelTuple tupleVal, LabelInfo nextVal)
			{
				// contTuple starts null. setupContinueLabel sets it only when the labeled
				// statement is a loop, and until then a labeled continue falls back to onContinue.
				name = nameVal;
				tuple = tupleVal;
				next = nextVal;

				// To create the first continue tuple only on a continue statemnt we save
				// the label tuple for an additional continue tuple.
				contTuple = null; 
			}
		}
	}
}
