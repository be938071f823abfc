/*
 * Walks the statements of a routine body or control block and builds a tree of Dsp events from
 * them. Each control structure gets a child block from DspEventFactory, and each expression is
 * handed to ExpressionToMessage, which calls back into processChildMessage for the messages it
 * builds. processChildMessage starts a new EventProcessor on the called routine, so the walk
 * descends call by call until a message is marked as a recursive invocation. All processors of one
 * walk share the same progress object. Local variables, return values, thrown types and branch
 * states are written into the DspEventContext of the event being processed.
 */
using System;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;


namespace Elrevia.Together.Sdr.Gsd.Dsp
{
	internal class EventProcessor
	{
		/// <summary>
		/// Event whose statements this processor walks; its Context receives the local variables,
		/// return value and branch state produced here.
		/// </summary>
		private DspEvent myEvent;
        /// <summary>
        /// Shared with every child processor created below; may be null, in which case no progress
        /// is reported.
        /// </summary>
        private SdrProgress myProgress;
        private int myMaxCallStackDepth = 0;

        internal EventProcessor(DspEvent pEvent, SdrProgress prog)
		{
			this.myEvent = pEvent;
			this.myProgress = prog;
        }


		internal DspEvent Event
		{
			get { return myEvent; }
		}
                
        internal DspEventContext EventContext
        {
            get { return myEvent.Context; }
        }


        /// <summary>
        /// Called by ExpressionToMessage for each message it wants descended. Progress advances
        /// before the recursion check, so recursive calls are counted too, but only non-recursive
        /// ones get a child processor. Stopping at IsRecursiveInvocation is what keeps a
        /// self-calling routine from being walked forever.
        /// </summary>
        internal void processChildMessage(DspMessage childMessage)
		{
			if (myProgress != null)
				myProgress.advance();

            // check for recursive invocation:
			if (childMessage.IsRecursiveInvocation)
				return;

            EventProcessor childEventProc = new EventProcessor(childMessage, myProgress);
            childEventProc.processMessageRoutine();
		}

        /// <summary>
        /// Resolves which routine body a message stands for and walks it in this processor. Event
        /// must be a DspMessage, which holds for processors built by processChildMessage.
        /// </summary>
        private void processMessageRoutine()
        {
            DspMessage msg = this.Event as DspMessage;
            SciRoutine sciRoutine = msg.Routine;
            if (sciRoutine == null)
                return;


            // in case we have a CALL (not a base call), we need to adapt the method, if we have polymorphism
            if ((sciRoutine is SciMember) && !msg.BaseCall)
            {
                // Polymorphic dispatch by hand: if the target context's class is not the class
                // declaring the called member, the first method of that class with an equal
                // signature replaces it. Example: a call to Shape.draw whose target context is a
                // Circle uses Circle.draw if Circle lists such a method; otherwise the Shape
                // member stays. Base calls skip this so they keep the declared member.
                SciMember basedMember = (SciMember)sciRoutine;
                SciClass runtimeClass = msg.TargetContext.Clazz;
                if (runtimeClass != basedMember.ContainingClass)
                {
                    // search for the right method in the subclass
                    foreach (SciMethod meth in runtimeClass.Methods)
                        if (meth.Signature == basedMember.Signature)
                        {
                            sciRoutine = meth;
                            break;
                        }
                }
            }

            // get the right instantiation of the routine
            SciRoutine passedRoutine = SciUtil.getInstantiated(sciRoutine) as SciRoutine;
            if (passedRoutine != null)
            {
                SciCodeBlock cb = null;
                // Reading Body can throw; the error is only reported, cb stays null and the walk
                // of the caller goes on.
                try
                {
                    cb = passedRoutine.Body;
                }
                catch (Exception ex)
                {
                    // guard around a too early SCI exception
                    Diagnostic.printError(string.Format(ResourceGate.loadString("$unexpectedErrorWhileTryToGetBody"), passedRoutine.QualifiedName, ex.Message));
                }
                if (cb != null)
                    this.processCodeBlock(cb);
            }
        }


		/// <summary>
		/// Runs a child block in its own processor, so its locals land in the child's context. With
		/// preserveState the child's state is pushed before and popped after the walk; if, case,
		/// default and catch blocks ask for this, while loops, switch, try and finally do not.
		/// </summary>
		internal void processChildBlock(DspBlock childBlock, bool preserveState)
		{
            if (preserveState)
                childBlock.PushState();
			EventProcessor childEventProc = new EventProcessor(childBlock, myProgress);
			childEventProc.processBlockStatement(childBlock.Statement);
            if (preserveState)
                childBlock.PopState();
		}

		/// <summary>
		/// A compound statement is routed through processCodeBlock so that its declared elements
		/// are registered as locals; any other statement forms a one-statement body.
		/// </summary>
		private void processBlockStatement(SciStatement st)
		{
			if (st == null)
				return;

			if (st is SciCompoundStatement)
				this.processCodeBlock(((SciCompoundStatement)st).CodeBlock);
			else
				this.processStatement(st);
		}

		/// <summary>
		/// Declared elements are put into the context before any statement runs, so a reference to
		/// a local anywhere in the block can already find its class context.
		/// </summary>
		private void processCodeBlock(SciCodeBlock codeBlock)
		{
			// nothing to do
			if (codeBlock == null)
				return;

            // put a local variable for each SciVariable in our CodeBlock
            ClassContext varClassContext;
            foreach (SciElement elem in codeBlock.DeclaredElements)
            {
                varClassContext = this.Event.getContextForDeclaredElement(elem);
                this.EventContext.putLocalVariable(elem.Name, varClassContext);
            }

            // run over statements in code block
			foreach (SciStatement stat in codeBlock.Statements)
				this.processStatement(stat);
		}

		private DspMessage processExpression(SciExpression exp)
		{
			return new ExpressionToMessage(this).processExpression(exp);
		}

		private void processStatement(SciStatement st)
		{
			if (st == null)
				return;

			// Dispatch on statement kind; several language variants share one handler, for example
			// the pre-tested and post-tested loop kinds. A break needs no event, and an unknown
			// kind is reported with its text and skipped, so the rest of the block is still
			// walked.
			SciStatementKind stype = st.Kind;
			switch (stype)
			{
				case SciStatementKind.Expression:
					this.processExpression(((SciExpressionStatement)st).Expression);
					break;

				case SciStatementKind.Block:
					this.processCodeBlock(((SciCompoundStatement)st).CodeBlock);
					break;

				case SciStatementKind.ExpressionList:
					foreach (SciExpression exp in ((SciExpressionListStatement)st).Expressions)
						this.processExpression(exp);
					break;

				case SciStatementKind.If:
					this.processIfStatement((SciIfStatement)st);
					break;

				case SciStatementKind.For:
                case SciStatementKind.EnhancedFor:
					this.processForStatement((SciLoopStatement)st);
					break;

                case SciStatementKind.DoWhile:
				case SciStatementKind.PostTestedLoop:
                case SciStatementKind.DoUntil:
					this.processDoWhileStatement((SciLoopStatement)st);
					break;

				case SciStatementKind.While:
                case SciStatementKind.PreTestedLoop:
				case SciStatementKind.UntilWhile:
					this.processWhileStatement((SciLoopStatement)st);
					break;
                case SciStatementKind.Foreach:
                    this.processForEachStatement((SciForeachStatement)st);
                    break;
				case SciStatementKind.Switch:
					this.processSwitchStatement((SciSwitchStatement)st);
					break;

				case SciStatementKind.Case:
					this.processCaseStatement((SciCaseStatement)st);
					break;
				case SciStatementKind.Default:
					this.processDefaultStatement(st);
					break;

                case SciStatementKind.Try:
                case SciStatementKind.TryCatchBlock:
                    this.processTryStatement((SciTryStatement)st);
                    break;
                case SciStatementKind.Catch:
                    this.processCatchBlockStatement((SciCatchBlockStatement)st);
                    break;
                case SciStatementKind.Return:
                    this.processReturnStatement((SciReturnStatement)st);
                    break;
                case SciStatementKind.Throw:
                    this.processThrowStatement((SciThrowStatement)st);
                    break;
				case SciStatementKind.Declaration:
					this.processDeclarationStatement((SciDeclarationStatement)st);
					break;

				case SciStatementKind.Lock:
                case SciStatementKind.With:
                case SciStatementKind.Using:
					this.processParametrizedStatement(st as SciParametrizedStatement);
					break;

                case SciStatementKind.Break:
                    // nothing to do
                    break;

				default:
					Diagnostic.printWarning(ResourceGate.loadString("$messageUnsupportedStatementSkipped") + st.GetText(), st);
					break;
			}
		}
        
        /// <summary>
        /// The condition is evaluated in the enclosing event, so calls made in it belong to the
        /// current context rather than to a branch.
        /// </summary>
        private void processIfStatement(SciIfStatement sciStatement)
		{
			SciExpression exp = sciStatement.Condition;
			if (exp != null)
				this.processExpression(exp);

            DspIfBlock ifBlock = DspEventFactory.createIfEvent(this.Event, sciStatement);
            // Both branches run with preserved state, so neither branch sees what the other one
            // assigned.
            processChildBlock(ifBlock, true);

            // we have each valid path static, set it to our context...
            DspElseBlock elseBlock = ifBlock.getElseEvent();
            if (elseBlock != null)
                processChildBlock(elseBlock, true);

            // get the static (read: multiple) state from the ifBlock and set it to our event context
            EventContext.setState(ifBlock.State);
		}

		/// <summary>
		/// The switch expression is evaluated in the enclosing event. The block itself runs without
		/// preserved state, since each case and default pushes its own.
		/// </summary>
		private void processSwitchStatement(SciSwitchStatement sciStatement)
		{
			// process expression:
			SciExpression exp = sciStatement.Expression;
			if (exp != null)
				this.processExpression(exp);

            DspSwitchBlock sdaSwitch = DspEventFactory.createSwitchBlock(this.Event, sciStatement);
            processChildBlock(sdaSwitch, false);

            // check if we did have any case
            foreach (DspBlock caseBlock in sdaSwitch.ChildEvents)
            {
                if (caseBlock != null)
                {
                    // just take the first possible state:
                    EventContext.setState(caseBlock.State);
                    break;
                }
            }
		}

		/// <summary>
		/// Case labels are evaluated in the enclosing event before the case body gets its own child
		/// block.
		/// </summary>
		private void processCaseStatement(SciCaseStatement sciStatement)
		{
			// process each element in the expressionList:
			foreach (SciExpression exp in sciStatement.ExpressionList.Expressions)
				this.processExpression(exp);

            DspCaseBlock caseBlock = DspEventFactory.createCaseBlock(this.Event, sciStatement);
            processChildBlock(caseBlock, true);
		}
		private void processDefaultStatement(SciStatement sciStatement)
		{
			DspDefault defaultBlock = DspEventFactory.createDefault(this.Event, sciStatement);
            processChildBlock(defaultBlock, true);
		}
		
		/// <summary>
		/// Initialization, condition and iteration are each processed once in the enclosing event
		/// and in source order, even though the iteration runs after the body at run time. Only the
		/// body becomes a child loop event.
		/// </summary>
		private void processForStatement(SciLoopStatement sciStatement)
		{
			// process initialization, conditions and iteration
			SciStatement statement = sciStatement.Initialization;
			if (statement != null)
				this.processStatement(statement);

            SciExpression cond = sciStatement.RepeatCondition;
			if (cond != null)
				this.processExpression(cond);

			statement = sciStatement.Iteration;
			if (statement != null)
				this.processStatement(statement);

			// process body
            DspLoopBody loop = DspEventFactory.createForEvent(this.Event, sciStatement.BodyStatement, sciStatement);
            processChildBlock(loop, false);
		}

		private void processWhileStatement(SciLoopStatement sciStatement)
		{
			// process conditions and iteration
            SciExpression cond = sciStatement.RepeatCondition;
			if (cond != null)
				this.processExpression(cond);

			// process body
            DspLoopBody loop = DspEventFactory.createWhileEvent(this.Event, sciStatement.BodyStatement, sciStatement);
            processChildBlock(loop, false);
		}

		/// <summary>
		/// Mirrors a post-tested loop: the body block comes first, then the repeat condition and
		/// the exit condition, both in the enclosing event.
		/// </summary>
		private void processDoWhileStatement(SciLoopStatement sciStatement)
		{
			// process body
            DspLoopBody loop = DspEventFactory.createDoEvent(this.Event, sciStatement.BodyStatement, sciStatement);
            processChildBlock(loop, false);

			// process conditions
            SciExpression cond = sciStatement.RepeatCondition;
			if (cond != null)
				this.processExpression(cond);

            // check for exit condition
            cond = sciStatement.ExitCondition;
            if (cond != null)
                this.processExpression(cond);
		}

        /// <summary>
        /// The collection expression is evaluated outside the loop; the iteration variable and body
        /// are handled inside the foreach block.
        /// </summary>
        private void processForEachStatement(SciForeachStatement sciStatement)
        {
            if (sciStatement.Expression != null)
                this.processExpression(sciStatement.Expression);

            DspForeach forEachBlock = DspEventFactory.createForeachEvent(this.Event, sciStatement);
            processChildBlock(forEachBlock, false);
        }

        /// <summary>
        /// The value of the returned expression's message is stored as a local under the language's
        /// result variable name. That lets a caller find the result in this routine's context. A
        /// return without an expression, or whose expression gives no message, stores nothing.
        /// </summary>
        private void processReturnStatement(SciReturnStatement sciReturnStatement)
        {
            SciExpression expr = sciReturnStatement.ReturnExpression;
            if (expr != null)
            {
                DspMessage returnMessage = this.processExpression(expr);
                if (returnMessage != null)
                {
                    // put return var into context
                    this.EventContext.putLocalVariable(SciUtil.GetResultVariableName(sciReturnStatement.Language), returnMessage.ReturnVariable);
                }
            }
        }

        /// <summary>
        /// Order matters: the try body runs first and collects the types thrown inside it. The
        /// catch clauses follow, then the collected types are handed upward, and the finally block
        /// runs last.
        /// </summary>
        private void processTryStatement(SciTryStatement sciStatement)
        {
            DspTryBlock tryBlock = DspEventFactory.createTryBlock(this.Event, sciStatement);
            processChildBlock(tryBlock, false);

            foreach (SciStatement cbs in sciStatement.CatchBlocks)
                this.processStatement(cbs);


            // put thrown variables into TryBlock
            if (tryBlock.ThrownVariableCount > 0)
            {
                // findTryBlock starts from this processor's event, the parent of tryBlock, so it
                // finds an enclosing try rather than tryBlock itself. Thrown types therefore climb
                // one try level for each nested try statement.
                DspTryBlock parentBlock = this.findTryBlock();
                if (parentBlock != null)
                {
                    // since we can have nested try blocks / catch clauses, we do have to merge them into a parent ctry
                    foreach (ClassContext thrown in tryBlock.ThrownVariables)
                        parentBlock.addThrownVariable(thrown);
                }
            }


            // process finally block
            SciStatement finallyBlock = sciStatement.FinallyBlock;
            if (finallyBlock != null)
            {
                DspFinallyBlock finally1 = DspEventFactory.createFinallyBlock(this.Event, sciStatement);
                processChildBlock(finally1, false);
            }
        }

        private void processCatchBlockStatement(SciCatchBlockStatement sciStatement)
        {
            DspCatchBlock catchBlock = DspEventFactory.createCatchBlock(this.Event, sciStatement);
            processChildBlock(catchBlock, true);
        }


        /// <summary>
        /// Records the class context of the thrown object in the nearest try event found by walking
        /// up from this event. A throw outside any try event is not recorded.
        /// </summary>
        private void processThrowStatement(SciThrowStatement sciThrowStatement)
        {
            SciExpression thrownExpr = sciThrowStatement.Expression;
            if (thrownExpr != null)
            {
                DspMessage createObjMessage = this.processExpression(thrownExpr);
                if (createObjMessage != null)
                {
                    ClassContext throwVar = createObjMessage.ReturnVariable;
                    if (throwVar != null)
                    {
                        // add to parent try statement:
                        DspTryBlock tryBlock = findTryBlock();
                        if (tryBlock != null)
                            tryBlock.addThrownVariable(throwVar);
                    }
                }
            }
            
        }
        


		/// <summary>
		/// Only variable initializers are evaluated here; the declared names themselves are
		/// registered by processCodeBlock.
		/// </summary>
		private void processDeclarationStatement(SciDeclarationStatement sciStatement)
		{
			foreach (SciElement elem in sciStatement.Elements)
			{
				if (elem is SciVariable)
				{
					SciVariable sciVariable = (SciVariable)elem;
					SciExpression varExp = sciVariable.InitialValue;
					if (varExp != null)
						this.processExpression(varExp);
				}
			}
		}

		/// <summary>
		/// Lock, with and using statements get no child event. Their parameter, either a statement
		/// or an expression, and their body are walked in the current event.
		/// </summary>
		private void processParametrizedStatement(SciParametrizedStatement st)
		{
			SciObject parameterObject = st.ParameterObject;
			if (parameterObject is SciStatement)
				this.processStatement(parameterObject as SciStatement);
			else if (parameterObject is SciExpression)
				this.processExpression(parameterObject as SciExpression);

			this.processStatement(st.BodyStatement);
		}

        /// <summary>
        /// Walks from this event up through ParentEvent and returns the first event typed as a try,
        /// including this event itself; null if there is none.
        /// </summary>
        private DspTryBlock findTryBlock()
        {
            for (DspEvent e = this.Event; e != null; e = e.ParentEvent)
                if (e.SdaEventType == SdaEventType.ExecutionEventTry)
                    return (DspTryBlock) e;
            return null;
        }
    }
}
