/*
 * Walks the code model of a class depth-first in a fixed order: members, then accessors,
 * parameters, statements and declarations, down to every expression node. Each process method
 * handles one kind of node and forwards to the methods for its children. A subclass can override
 * just the ones it needs and keep the rest of the walk. visitExpression is the single hook called
 * for each expression reached. processCodeBlock, processStatement and processExpression return on
 * null, so optional children can be passed on without checks.
 */
namespace com.elrevia.refactoring.plugins.util.sci
{
    using System;
    using Elrevia.SCI;
    using SciObject = Elrevia.SCI.SciObject;
    
    /// <summary>Суперкласс для классов, использующих стандартный порядок рекурсивных обходов.<P></summary>
    public class SequentialVisitor
    {
        protected internal Elrevia.SCI.SciMember myCurrMbr;


        /// <summary>
        /// Carries an optional object readable through Cargo. Nothing in this class throws or
        /// catches it, so an override that throws it ends the whole walk and reaches the caller.
        /// </summary>
        [Serializable]
        public class StopException:System.Exception
        {
            virtual public object Cargo
            {
                get
                {
                    return myCargo;
                }
                
            }
            private object myCargo;

            public StopException()
            {
                    }
            
            public StopException(object cargo)
            {
                myCargo = cargo;
            }
        }

        virtual public void  processAnonymousClass(SciClass cls)
        {
            processClass(cls);
        }

        /// <summary>
        /// Members taken from an interface and deleted members are skipped. The rest are dispatched
        /// by kind, and kinds with no case are ignored.
        /// </summary>
        virtual public void  processClass(SciClass cls)
        {
            foreach (SciMember smember in cls.Members)
            {
                if (smember.SciProperties[SciProperty.FROMINTERFACE] || smember.Deleted)
                    continue;
                SciElementKind mbrKind = smember.Kind;
                switch (mbrKind)
                {

                    // Constants and initializers are skipped, so their values are never visited,
                    // and processInitializer is not reached from this walk.
                    case SciElementKind.CONSTANT: 
                        continue;

                    case SciElementKind.INITIALIZER: 
                        continue;

                    case SciElementKind.CONSTRUCTOR: 
                        processConstructor((SciMethod) smember);
                        continue;

                    case SciElementKind.DESTRUCTOR: 
                        processDestructor((SciMethod) smember);
                        continue;

                    case SciElementKind.EVENT: 
                        // Both branches reach the same processEvent(SciMember), which checks the
                        // type again to pick field or accessor handling.
                        if (smember is SciCompoundMember)
                            processEvent((SciCompoundMember) smember);
                        else if (smember is SciField)
                            processEvent(smember);
                        continue;

                    case SciElementKind.FIELD: 
                        processAttrib((SciField) smember);
                        continue;

                    case SciElementKind.INDEXER: 
                        processIndexer((SciCompoundMember) smember);
                        continue;

                    case SciElementKind.METHOD: 
                        processOper((SciMethod) smember);
                        continue;

                    case SciElementKind.PROPERTY: 
                        processProperty((SciCompoundMember) smember);
                        continue;

                            
                    default: 
                        continue;

                }
            }
        }

        /// <summary>
        /// A field-like event has only its initial value visited; an event with accessors has each
        /// accessor walked.
        /// </summary>
        virtual public void  processEvent(SciMember evant)
        {
            if (evant is SciField)
                processConceptVar((SciField) evant)
                    ;
            else if (evant is SciCompoundMember)
                processCompoundMember((SciCompoundMember) evant);
        }

        virtual public void  processIndexer(SciCompoundMember indexer)
        {
            processCompoundMember(indexer);
        }

        virtual public void  processProperty(SciCompoundMember property)
        {
            processCompoundMember(property);
        }

        protected internal virtual void  processCompoundMember(SciCompoundMember memebr)
        {
            foreach (SciAccessor accessor in memebr.Accessors)
                processAccessor(accessor);
        }

        /// <summary>
        /// The parameter is visited first, then the body; each is checked for null.
        /// </summary>
        protected internal virtual void  processAccessor(SciAccessor accessor)
        {
            SciParameter param = accessor.Parameter;
            if (param != null)
                processParam(param);
            SciCodeBlock body = accessor.Body;
            if (body != null)
                processCodeBlock(body);
        }

        virtual public void  processConstructor(SciMethod constructor)
        {
            processOper(constructor);
        }

        virtual public void  processDestructor(SciMethod destructor)
        {
            processOper(destructor);
        }

        virtual public void  processInitializer(SciInitializer initializer)
        {
            processCodeBlock(initializer.Body);
        }

        virtual public void  processAttrib(SciField attr)
        {
            processConceptVar(attr);
        }

        /// <summary>
        /// Parameters are visited in declaration order before the body. A method without a body is
        /// fine, because processCodeBlock returns on null.
        /// </summary>
        virtual public void  processOper(Elrevia.SCI.SciMethod opr)
        {
            SciParameterList parms = opr.ParameterList;            
            foreach (SciParameter parm in parms.Parameters)
                processParam(parm);
            processCodeBlock(opr.Body);
        }

        protected internal virtual void  processConstructorInitializer(SciExpression initializer)
        {
            processExpression(initializer);
        }

        virtual public void  processParam(SciParameter param)
        {
            processConceptVar(param);
        }

        /// <summary>
        /// Never called from the shown walk.
        /// </summary>
        virtual public void  processThrowSpec(SciThrowStatement thr)
        {
            // nothing to do
        }

        virtual public void  processCodeBlock(SciCodeBlock cb)
        {
            if (cb == null)
                return ;
            foreach (SciStatement stmt in cb.Statements)
                processStatement(stmt);
        }

        /// <summary>
        /// The order of the type tests decides the handler. Case statements are tested before
        /// compound ones. Catch and switch are picked out inside the compound branch, and foreach
        /// is tested before the general loop type. Any other statement kind gets no visit.
        /// </summary>
        virtual public void  processStatement(SciStatement stmt)
        {
            if (stmt == null)
                return ;
            if (stmt is SciCaseStatement)
                processCaseStmt((SciCaseStatement) stmt);
            else if (stmt is SciCompoundStatement)
            {
                if (stmt is SciCatchBlockStatement)
                    processCatchStmt((SciCatchBlockStatement) stmt);
                else if (stmt is SciSwitchStatement)
                    processSwitchStmt((SciSwitchStatement) stmt);
                else
                    processCompStmt((SciCompoundStatement) stmt);
            }
            else if (stmt is SciDeclarationStatement)
                processDeclStmt((SciDeclarationStatement) stmt);
            else if (stmt is SciExpressionStatement)
                processExprStmt((SciExpressionStatement) stmt);
            else if (stmt is SciIfStatement)
                processIfStmt((SciIfStatement) stmt);
            else if (stmt is SciForeachStatement)
            {
                processForeachStmt((SciForeachStatement) stmt);
            }
            else if (stmt is SciLoopStatement)
                processLoopStmt((SciLoopStatement) stmt);
            else if (stmt is SciExpressionListStatement)
                processExpListStmt((SciExpressionListStatement) stmt);
            else if (stmt is SciParametrizedStatement)
            {
                processParamStmt((SciParametrizedStatement) stmt);
            }
            else if (stmt is SciReturnStatement)
                processReturnStmt((SciReturnStatement) stmt);
            else if (stmt is SciThrowStatement)
                processThrowStmt((SciThrowStatement) stmt);
            else if (stmt is SciTryStatement)
                processTryStmt((SciTryStatement) stmt);
        }

        virtual public void  processCaseStmt(SciCaseStatement cs)
        {
            processCodeBlock(cs.CodeBlock);
        }

        virtual public void  processCatchStmt(SciCatchBlockStatement cs)
        {
            SciParameter param = cs.Parameter;
            if (param != null)
                processConceptVar(param);
            processCodeBlock(cs.CodeBlock);
        }

        virtual public void  processCompStmt(SciCompoundStatement cs)
        {
            processCodeBlock(cs.CodeBlock);
        }

        /// <summary>
        /// Only declared elements that are variables are visited; other declared elements are
        /// passed over.
        /// </summary>
        virtual public void  processDeclStmt(SciDeclarationStatement ds)
        {
            foreach (SciElement decl in ds.Elements)
                if (decl is SciVariable)
                    processLocalVar((SciVariable) decl);
        }

        virtual public void  processExprStmt(SciExpressionStatement es)
        {
            processExpression(es.Expression);
        }

        /// <summary>
        /// The else part may be null; processStatement returns on null.
        /// </summary>
        virtual public void  processIfStmt(SciIfStatement ifs)
        {
            processExpression(ifs.Condition);
            processStatement(ifs.ThenStatement);
            processStatement(ifs.ElseStatement);
        }

        /// <summary>
        /// The collection expression is visited first, then the loop variable expression, then the
        /// body.
        /// </summary>
        virtual public void  processForeachStmt(SciForeachStatement stmt)
        {
            processExpression(stmt.Expression);
            processExpression(stmt.ParameterExpression);
            processStatement(stmt.BodyStatement);
        }

        /// <summary>
        /// A fixed visit order, not the run-time order: the iteration part is visited before the
        /// body. Any part may be null.
        /// </summary>
        virtual public void  processLoopStmt(SciLoopStatement ls)
        {
            processStatement(ls.Initialization);
            processExpression(ls.RepeatCondition);
            processStatement(ls.Iteration);
            processExpression(ls.ExitCondition);
            processStatement(ls.BodyStatement);
        }

        virtual public void  processExpListStmt(SciExpressionListStatement els)
        {
            foreach (SciExpression ex in els.Expressions)
                processExpression(ex);
        }

        /// <summary>
        /// The parameter object is visited as a variable or as an expression, whichever it is, and
        /// then the body.
        /// </summary>
        virtual public void  processParamStmt(SciParametrizedStatement ps)
        {
            SciObject op = ps.ParameterObject;
            if (op is SciVariable)
                processConceptVar((Elrevia.SCI.SciVariable) op);
            else if (op is SciExpression)
                processExpression((SciExpression) op);
            processStatement(ps.BodyStatement);
        }

        virtual public void  processReturnStmt(SciReturnStatement rs)
        {
            processExpression(rs.ReturnExpression);
        }

        virtual public void  processSwitchStmt(SciSwitchStatement ss)
        {
            processExpression(ss.Expression);
            processCodeBlock(ss.CodeBlock);
        }

        virtual public void  processThrowStmt(SciThrowStatement ts)
        {
            processExpression(ts.Expression);
        }

        /// <summary>
        /// Catch blocks go through processStatement, so each is dispatched by type like any other
        /// statement. A missing finally block is ignored.
        /// </summary>
        virtual public void  processTryStmt(SciTryStatement ts)
        {
            processStatement(ts.TryBlock);
            foreach (SciStatement catches in ts.CatchBlocks)
                processStatement(catches);
            processStatement(ts.FinallyBlock);
        }

        virtual public void  processLocalVar(SciVariable var)
        {
            processConceptVar(var);
        }

        /// <summary>
        /// Only the initial value is visited; a variable itself triggers no callback unless an
        /// override adds one.
        /// </summary>
        virtual public void  processConceptVar(SciVariable var)
        {
            processInitValue(var.InitialValue);
        }

        virtual public void  processInitValue(SciExpression expr)
        {
            processExpression(expr);
        }

        /// <summary>
        /// Pre-order: the node is passed to visitExpression before its operands, which follow in
        /// Operands order. For a node with operands a and b*c, the visits go outer node, a, b*c, b,
        /// c.
        /// </summary>
        virtual public void  processExpression(SciExpression expr)
        {
            if (expr == null)
                return ;
            visitExpression(expr);
            foreach (SciExpression op in expr.Operands)
                processExpression(op);
        }
        
        /// <summary>
        /// Hook for each expression node; it does nothing here.
        /// </summary>
        virtual public void  visitExpression(SciExpression expr)
        {
            // nothing to do
        }
    }
}
