using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elrevia.Studio.Delphi.STAPI;
using TD = Elrevia.Studio.Delphi.STAPI.DelphiNodeType;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Statements;
using System.Diagnostics.CodeAnalysis;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Factories
{
    /// <summary>
    /// A default factory that creates SciStatement from Delphi node and checks it.
    /// It converts IDelphiNode information to SciStatement information.
    /// </summary>
    internal class DelphiStatementFactory : IDelphiStatementFactory
    {
        /// <summary>
        /// Shared factory instance. It stays null until Instance is first read.
        /// </summary>
        private static DelphiStatementFactory instance;

        /// <summary>
        /// Gets the instance of DelphiStatementFactory.
        /// </summary>
        /// <value>
        /// The instance of DelphiStatementFactory.
        /// </value>
        public static DelphiStatementFactory Instance { get { if (instance == null) instance = new DelphiStatementFactory(); return instance; } }
        /// <summary>
        /// The private constructor means code outside this class reaches the factory only through
        /// Instance.
        /// </summary>
        private DelphiStatementFactory() { }

        #region IDelphiStatementFactory Members

        /// <summary>
        /// Creates the continue or break statement.
        /// </summary>
        /// <param name="isBreak">if set to <c>true</c> [is break].</param>
        /// <param name="labelsNodes">The labels list. Can be null.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <returns>
        /// SciStatement for the continue or break. This object also describes labels and tracing positions.
        /// </returns>
        public object CreateStatementFlow(bool isBreak, System.Collections.IEnumerable labelsNodes, IDelphiNode node, object data)
        {
            SciStatement stm = null;

            // Break and continue share one class and differ only in the kind chosen from isBreak.
            // The target label is null because only goto carries one. The 'as' cast yields null
            // when data is null or not a StatementCreationContext, so wrong-typed data is dropped
            // without an exception.
            stm = new DelphiStatementFlowChange(isBreak ? SciStatementKind.StatementFlowBreak : SciStatementKind.StatementFlowContinue, labelsNodes, node, null, data as StatementCreationContext);

            return stm;
        }

        /// <summary>
        /// Creates the return statement.
        /// </summary>
        /// <param name="labelsNodes">The labels list. Can be null.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <returns>SciStatement that describes <c>return</c> keyword. Also it describes labels and tracing positions.</returns>
        public object CreateStatementReturn(System.Collections.IEnumerable labelsNodes, IDelphiNode node, object data)
        {
            // Context passes through the same 'as' cast, so a null or non-context data argument
            // yields a statement without creation context.
            return new DelphiStatementReturn(labelsNodes, node, data as StatementCreationContext);
        }

        /// <summary>
        /// Creates the statement that contains some expression.
        /// </summary>
        /// <param name="labelsNodes">The labels list. Can be null.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <returns>SciStatement that describes an expression.</returns>
        public object CreateStatementExpression(System.Collections.IEnumerable labelsNodes, IDelphiNode node, object data)
        {
            SciStatement stm = null;
            // A null or non-context data argument becomes a null context here rather than an
            // error.
            StatementCreationContext creationContext = data as StatementCreationContext;

            stm = new DelphiStatementExpression(labelsNodes, node, creationContext);

            return stm;
        }


        /// <summary>
        /// Creates the statement for unconditional control transfer. (GOTO operator)
        /// </summary>
        /// <param name="labelsNodes">The labels list. Can be null.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="gotoTargetLabel">The goto target label.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <returns>
        /// SciStatement that describes transfer to other statement. Also it describes labels and tracing positions.
        /// </returns>
        public object CreateStatementGoto(System.Collections.IEnumerable labelsNodes, IDelphiNode node, string gotoTargetLabel, object data)
        {
            // A data argument that is not a StatementCreationContext becomes null here.
            StatementCreationContext c = data as StatementCreationContext;

            // Goto reuses the break/continue class with its own kind, and this is the only flow
            // change that passes a target label. The label is passed as given, with no check that
            // it names a declared label.
            return new DelphiStatementFlowChange(SciStatementKind.StatementFlowGoto, labelsNodes, node, gotoTargetLabel, c);
        }

        /// <summary>
        /// Creates the statement that describe 'throw' keyword.
        /// </summary>
        /// <param name="labelsNodes">The labels list. Can be null.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="throwExpressionNode">A node corresponds to a statement that describe exception.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <returns>SciStatement that describes throwing Exception. It is also describes labels and tracing positions.</returns>
        public object CreateStatementThrow(System.Collections.IEnumerable labelsNodes, IDelphiNode node, IDelphiNode throwExpressionNode, object data)
        {
            SciStatement stm = null;

            // The raised expression goes in as its own node, separate from the statement node that
            // carries labels and position.
            StatementCreationContext creationContext = data as StatementCreationContext;

            stm = new DelphiStatementThrow(labelsNodes, node, throwExpressionNode, creationContext);

            return stm;
        }

        /// <summary>
        /// Creates the statement that describe compound statement.
        /// </summary>
        /// <param name="labelsNodes">The labels list. Can be null.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="statements">Node, that describes our sub-statements.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <returns>SciStatement that describes a compound statement. Also it describes labels and tracing positions.</returns>
        public object CreateStatementCompound(System.Collections.IEnumerable labelsNodes, IDelphiNode node, IDelphiNode statements, object data)
        {
            SciStatement stm = null;
            // The sub-statements arrive as one node, not a list, and are handed on as they are.
            StatementCreationContext creationContext = data as StatementCreationContext;

            stm = new DelphiStatementCompound(labelsNodes, node, statements, creationContext);

            return stm;
        }

        #region if

        /// <summary>
        /// Creates the statement that describe control flow: if-then-else.
        /// </summary>
        /// <param name="labelsNodes">The labels list. Can be null.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="ifExpression">The condition in the 'if' statement.</param>
        /// <param name="thenStatement">The statement that should be executed after 'then'.</param>
        /// <param name="elseStatement">The statement that should be executed after 'else'.</param>
        /// <returns>SciStatement that describes control flow (if-then-else). It describes sub-statements and also describes labels and tracing positions.</returns>
        public object CreateStatementIf(System.Collections.IEnumerable labelsNodes, IDelphiNode node, IDelphiNode ifExpression, IDelphiNode thenStatement, IDelphiNode elseStatement, object data)
        {
            SciStatement stm = null;
            StatementCreationContext creationContext = data as StatementCreationContext;
            // Else is passed through as given, so an if without else depends on how
            // DelphiStatementIf treats that argument.
            stm = new DelphiStatementIf(labelsNodes, node, ifExpression, thenStatement, elseStatement, creationContext);

            return stm;
        }

        #endregion if


        #region  iteration

        /// <summary>
        /// Creates the statement that describe REPEAT.
        /// </summary>
        /// <param name="labelsNodes">The labels list. Can be null.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="repeatExpression">The loop condition.</param>
        /// <param name="repeatStatements">The sub-statements that are placed inside of REPEAT.</param>
        /// <returns>
        /// SciStatement that describes iteration (REPEAT). It describes sub-statements and inside of loop structure.
        /// Also it describes labels and tracing positions.
        /// </returns>
        public object CreateStatementIterationRepeat(System.Collections.IEnumerable labelsNodes, IDelphiNode node, IDelphiNode repeatExpression, IDelphiNode repeatStatements, object data)
        {
            SciStatement stm = null;
            // A null context here means the loop is built with no creation context.
            StatementCreationContext creationContext = data as StatementCreationContext;

            // The same loop constructor serves while and repeat, and this boolean is all that
            // separates them: repeat passes false here and while passes true. Swapping the values
            // turns one loop form into the other.
            stm = new DelphiStatementLoop(labelsNodes, node, repeatExpression, repeatStatements, false, creationContext);

            return stm;
        }

        /// <summary>
        /// Creates the statement that describe WHILE.
        /// </summary>
        /// <param name="labelsNodes">The labels list. Can be null.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="whileExpression">The loop condition.</param>
        /// <param name="whileStatements">The sub-statements that are placed inside of WHILE.</param>
        /// <returns>
        /// SciStatement that describes iteration (WHILE). It describes sub-statements and inside of loop structure.
        /// Also it describes labels and tracing positions.
        /// </returns>
        public object CreateStatementIterationWhile(System.Collections.IEnumerable labelsNodes, IDelphiNode node, IDelphiNode whileExpression, IDelphiNode whileStatements, object data)
        {
            SciStatement stm = null;
            StatementCreationContext creationContext = data as StatementCreationContext;
            // While passes true where repeat passes false. The condition and body nodes go in the
            // same argument positions for both forms.
            stm = new DelphiStatementLoop(labelsNodes, node, whileExpression, whileStatements, true, creationContext);

            return stm;
        }

        /// <summary>
        /// Creates the object that describe FOR ... TO.
        /// </summary>
        /// <param name="labelsNodes">The labels list. Can be null.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="symbolNode">The node corresponds to the symbol name in the declaration of for loop.</param>
        /// <param name="startExpression">The node (from Delphi nodes) corresponds to the expression that specify the start value of the symbol in the 'for' loop.</param>
        /// <param name="endExpression">The node (from Delphi nodes) corresponds to the expression that specify the end value of the symbol in the 'for' loop.</param>
        /// <param name="forStatements">The sub-statements that are placed inside of FOR.</param>
        /// <returns>SciStatement that describes iteration (FOR, TO). It describes sub-statements and inside of loop structure. Also it describes labels and tracing positions.</returns>
        public object CreateStatementIterationForTo(System.Collections.IEnumerable labelsNodes, IDelphiNode node, IDelphiNode symbolNode, IDelphiNode startExpression, IDelphiNode endExpression, IDelphiNode forStatements, object data)
        {
            SciStatement stm = null;
            StatementCreationContext creationContext = data as StatementCreationContext;
            // For-to and for-downto call the same constructor with the same arguments except this
            // boolean. For-to passes true and downto passes false, so the flag alone records which
            // way the loop counts.
            stm = new DelphiStatementLoop(labelsNodes, node, symbolNode, startExpression, endExpression, forStatements, true, creationContext);
            return stm;
        }

        /// <summary>
        /// Creates the object that describe FOR ... DOWNTO.
        /// </summary>
        /// <param name="labelsNodes">The labels.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="symbolNode">The node corresponds to the symbol name in the declaration of for loop.</param>
        /// <param name="startExpression">The node (from Delphi nodes) corresponds to the expression that specify the start value of the symbol in the 'for' loop.</param>
        /// <param name="endExpression">The node (from Delphi nodes) corresponds to the expression that specify the end value of the symbol in the 'for' loop.</param>
        /// <param name="forStatements">The sub-statements that are placed inside of FOR.</param>
        /// <returns>
        /// SciStatement that describes iteration (FOR, DOWNTO). It describes sub-statements and inside of loop structure.
        /// Also it describes labels and tracing position.
        /// </returns>
        public object CreateStatementIterationForDownto(System.Collections.IEnumerable labelsNodes, IDelphiNode node, IDelphiNode symbolNode, IDelphiNode startExpression, IDelphiNode endExpression, IDelphiNode forStatements, object data)
        {
            SciStatement stm = null;
            StatementCreationContext creationContext = data as StatementCreationContext;
            // Downto passes false where for-to passes true. Start and end expressions are passed
            // in source order for both forms, not swapped for downto.
            stm = new DelphiStatementLoop(labelsNodes, node, symbolNode, startExpression, endExpression, forStatements, false, creationContext);
            return stm;

        }

        /// <summary>
        /// Creates the object that describe FOR ... IN iteration statement.
        /// </summary>
        /// <param name="labelsNodes">The labels.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="symbolNode">The node corresponds to the symbol name in the declaration of for each loop.</param>
        /// <param name="inExpression">The expression that is placed after IN.</param>
        /// <param name="forStatements">The sub-statements that are placed inside of FOR.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <returns>SciStatement that describes iteration (FOR, IN). It describes sub-statements and inside of loop structure.Also it describes labels and tracing positions.</returns>
        public object CreateStatementIterationForIn(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode symbolNode, IDelphiNode inExpression, IDelphiNode forStatements, object data)
        {
            SciStatement stm = null;
            // Same cast rule: data of any other type leaves the context null.
            StatementCreationContext creationContext = data as StatementCreationContext;
            // For-in builds a DelphiStatementForeach rather than a DelphiStatementLoop, so it
            // takes no start or end expression and no direction flag.
            stm = new DelphiStatementForeach(labelsNodes, node, symbolNode, inExpression, forStatements, creationContext);
            return stm;
        }

        #endregion  iteration


        #region try/finally

        /// <summary>
        /// Creates try-finally statements object.
        /// </summary>
        /// <param name="labelsNodes">The labels.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="tryStatements">The node that describes sub-statements in 'try' block.</param>
        /// <param name="finallyStatements">The node that describes sub-statements in 'finally' block.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <returns>
        /// SciStatement that describes a try-finally construction.
        /// Also it describes sub-statements and also describes labels and tracing positions.
        /// </returns>
        public object CreateStatementTry(System.Collections.IEnumerable labelsNodes, IDelphiNode node, IDelphiNode tryStatements, IDelphiNode finallyStatements, object data)
        {
            SciStatement stm = null;
            StatementCreationContext creationContext = data as StatementCreationContext;
            // Both blocks arrive as single nodes. This factory builds only the try-finally form.
            stm = new DelphiStatementTry(labelsNodes, node, tryStatements, finallyStatements, creationContext);
            return stm;
        }

        #endregion try/finally


        #region SWITCH(CASE)

        /// <summary>
        /// Creates compound switch Case statemnet object.
        /// </summary>
        /// <param name="labelsNodes">The labels list. Can be null.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="expression">The switch expression.</param>
        /// <param name="caseSelectorsList">The list of case selectors.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <returns>SciStatement that describes switch operator. It describes sub-statements, also describes labels and tracing positions.</returns>
        public object CreateStatementCase(System.Collections.IEnumerable labelsNodes, IDelphiNode node, IDelphiNode expression, IEnumerable caseSelectorsList, IDelphiNode elseStatement, object data)
        {
            SciStatement stm = null;
            // Same cast as the other factories: context becomes null when data is not a
            // StatementCreationContext.
            StatementCreationContext creationContext = data as StatementCreationContext;

            // The selectors arrive as an untyped IEnumerable, and they go to the statement without
            // being read or enumerated here.
            stm = new DelphiStatementCompoundSwitch(labelsNodes, node, expression, caseSelectorsList, elseStatement, creationContext);

            return stm;

        }

        #endregion SWITCH(CASE)


        #region with
        /// <summary>
        /// Creates the object that describes WITH statement.
        /// </summary>
        /// <param name="labelsNodes">The labels list. Can be null.</param>
        /// <param name="data">The external data in case of exists.</param>
        /// <param name="node">node corresponds to the statement.</param>
        /// <param name="expressionsList">The expressions list that is placed after 'with'.</param>
        /// <param name="statement">The statement.</param>
        /// <returns>SciStatement that describes 'with'. It describes inner sub-statement and also describes labels and tracing positions.</returns>
        public object CreateStatementWith(System.Collections.IEnumerable labelsNodes, IDelphiNode node, IDelphiNode expressionsList, IDelphiNode statement, object data)
        {
            SciStatement stm = null;
            StatementCreationContext creationContext = data as StatementCreationContext;
            // The with expressions arrive as one list node, not split into separate expressions
            // here.
            stm = new DelphiStatementWith(labelsNodes, node, expressionsList, statement, creationContext);

            return stm;
        }

        #endregion with

        #endregion IDelphiStatementFactory Members
    }
}
