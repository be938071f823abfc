/*
 * Turns a tree of SCI statements into APT statement objects. convertStatement dispatches on the
 * statement kind to a per-kind converter, and those converters call convertStatement back for
 * nested bodies, so the tree is walked depth first. Expressions, variables and declarations are
 * handed to the shared IConverter. State shared across the walk lives in converter.Context: the
 * unsafe and checked stacks, the method stack used to cast return values, and a map from SCI
 * objects to labels. Labels are created on demand, either when a labelled statement is converted
 * or when a break, continue or goto reaches its target first, and both paths share one label chain
 * per statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;

using SafeArrayList=com.elrevia.sapient.util.SafeArrayList;

using AptExpressionStatementImpl=com.elrevia.sapient.internals.apt.AptExpressionStatementImpl;
using AptStatementImpl=com.elrevia.sapient.internals.apt.AptStatementImpl;
using AptAssertStatementImpl=com.elrevia.sapient.internals.apt.AptAssertStatementImpl;
using AptBranchStatementImpl=com.elrevia.sapient.internals.apt.AptBranchStatementImpl;
using AptCaseLabelImpl=com.elrevia.sapient.internals.apt.AptCaseLabelImpl;
using AptCatchClauseImpl=com.elrevia.sapient.internals.apt.AptCatchClauseImpl;
using AptCompoundStatementImpl=com.elrevia.sapient.internals.apt.AptCompoundStatementImpl;
using AptDeclarationStatementImpl=com.elrevia.sapient.internals.apt.AptDeclarationStatementImpl;
using AptEmptyStatementImpl=com.elrevia.sapient.internals.apt.AptEmptyStatementImpl;
using AptFinallyClauseImpl=com.elrevia.sapient.internals.apt.AptFinallyClauseImpl;
using AptForeachStatementImpl=com.elrevia.sapient.internals.apt.AptForeachStatementImpl;
using AptIfStatementImpl=com.elrevia.sapient.internals.apt.AptIfStatementImpl;
using AptLabelImpl=com.elrevia.sapient.internals.apt.AptLabelImpl;
using AptLoopStatementImpl=com.elrevia.sapient.internals.apt.AptLoopStatementImpl;
using AptReturnStatementImpl=com.elrevia.sapient.internals.apt.AptReturnStatementImpl;
using AptSwitchGroupImpl=com.elrevia.sapient.internals.apt.AptSwitchGroupImpl;
using AptSwitchStatementImpl=com.elrevia.sapient.internals.apt.AptSwitchStatementImpl;
using AptSynchronizedStatementImpl=com.elrevia.sapient.internals.apt.AptSynchronizedStatementImpl;
using AptThrowStatementImpl=com.elrevia.sapient.internals.apt.AptThrowStatementImpl;
using AptTryStatementImpl=com.elrevia.sapient.internals.apt.AptTryStatementImpl;
using AptUsingStatementImpl=com.elrevia.sapient.internals.apt.AptUsingStatementImpl;
using AptVariableAccessExpressionImpl=com.elrevia.sapient.internals.apt.AptVariableAccessExpressionImpl;
using AptVariableImpl=com.elrevia.sapient.internals.apt.AptVariableImpl;
using AptWithStatementImpl=com.elrevia.sapient.internals.apt.AptWithStatementImpl;
using AptYieldBreakStatementImpl=com.elrevia.sapient.internals.apt.AptYieldBreakStatementImpl;

using AptSourceAccessor=com.elrevia.sapient.internals.apt.AptSourceAccessor;

using Elrevia.SCI;

namespace com.elrevia.sapient.converter.sci {  
    /// <summary>
    /// Keeps no state of its own besides its two collaborators; all state that changes during
    /// conversion is read and written through converter.Context.
    /// </summary>
    public class StatementConverter
    {
        private AptSourceAccessor sourceAccessor;
        /// <summary>
        /// Shared converter used for expressions, variables, declarations, implicit casts and error
        /// reporting; its Context carries the unsafe, checked, method and label state.
        /// </summary>
        private IConverter converter;
        public StatementConverter(IConverter converter, AptSourceAccessor sourceAccessor)
        {
            this.converter = converter;
            this.sourceAccessor = sourceAccessor;
        }

        /// <summary>
        /// Returns null for a null input, for initializer statements, for case or default outside a
        /// switch, and for unknown kinds (the last two also report an error). Every other kind
        /// returns whatever its converter returns, which can itself be null, as convertIfStatement
        /// does when its condition fails. Labels and the unsafe mark are applied only to a non-null
        /// result.
        /// </summary>
        public AptStatement convertStatement(SciStatement sciStmt)        
        {            
            if (sciStmt == null) {
                return null;
            }

            // The finally block prints DONE even when a nested conversion throws, so the trace
            // output stays paired with this message.
            if (IConverter_Fields.TRACE_STATEMENT)
                converter.debug("Convert stmt " + sciStmt.ContainingScope);

            AptStatement stmt =  null;
            try {
                switch (sciStmt.Kind) {
                    // Each case casts to the SCI subtype its converter expects; a statement whose
                    // Kind does not match its runtime type throws InvalidCastException here.
                    case SciStatementKind.skIf: stmt = convertIfStatement((SciIfStatement)sciStmt); break;
                    case SciStatementKind.skFor: stmt = convertForStatement((SciLoopStatement)sciStmt); break;
                    case SciStatementKind.skWhile: stmt = convertWhileStatement((SciLoopStatement)sciStmt); break;
                    case SciStatementKind.skDo: stmt = convertDoStatement((SciLoopStatement)sciStmt); break;
                    // Iterator loop variants share the converters of the plain for, while and do
                    // loops.
                    case SciStatementKind.skIteratorFor: stmt = convertForStatement((SciLoopStatement)sciStmt); break;
                    case SciStatementKind.skIteratorWhile: stmt = convertWhileStatement((SciLoopStatement)sciStmt); break;
                    case SciStatementKind.skIteratorDo: stmt = convertDoStatement((SciLoopStatement)sciStmt); break;
                    // Iterator break and iterator continue are flow-change statements and map to
                    // the break and continue conversions.
                    case SciStatementKind.skIteratorBreak: stmt = convertBreakStatement((SciFlowChangeStatement)sciStmt); break;
                    case SciStatementKind.skIteratorContinue: stmt = convertContinueStatement((SciFlowChangeStatement)sciStmt); break;
                    // Goto case and goto default share the goto conversion; the target label comes
                    // from the statement's TargetStatement.
                    case SciStatementKind.skGotoCase:
                    case SciStatementKind.skGotoDefault: stmt = convertGotoStatement((SciFlowChangeStatement)sciStmt); break;
                    
                    case SciStatementKind.skThrow: stmt = convertThrowStatement((SciThrowStatement)sciStmt); break;
                    
                    case SciStatementKind.skSwitch: stmt = convertSwitchStatement((SciSwitchStatement)sciStmt); break;

                    case SciStatementKind.skGoto: stmt = convertGotoStatement((SciFlowChangeStatement)sciStmt); break;
                    case SciStatementKind.skBreak: stmt = convertBreakStatement((SciFlowChangeStatement)sciStmt); break;
                    case SciStatementKind.skContinue: stmt = convertContinueStatement((SciFlowChangeStatement)sciStmt); break;
                    
                    case SciStatementKind.skReturn: stmt = convertReturnStatement((SciReturnStatement)sciStmt); break;
                    
                    case SciStatementKind.skDeclaration: stmt = convertDeclarationStatement((SciDeclarationStatement)sciStmt); break;
                    
                    case SciStatementKind.skExpression: stmt = convertExpressionStatement((SciExpressionStatement)sciStmt); break;                    
                    
                    case SciStatementKind.skCompound: stmt = convertCompoundStatement((SciCompoundStatement)sciStmt); break;
                    
                    case SciStatementKind.skEmpty: stmt = convertEmptyStatement(sciStmt); break;               
                    
                    // Initializer statements produce no APT node, so stmt stays null, no labels
                    // are attached, and callers such as convertCompoundStatement drop the entry.
                    case SciStatementKind.skInitializer: break;
                    
                    case SciStatementKind.skTry: stmt = convertTryStatement((SciTryStatement)sciStmt); break;
                    
                    case SciStatementKind.skIteratorThrow: stmt = convertThrowStatement((SciThrowStatement)sciStmt); break;
                    
                    case SciStatementKind.skWith: stmt = convertWithStatement((SciParametrizedStatement)sciStmt); break;
                    
                    // Lock and sync statements both become synchronized statements.
                    case SciStatementKind.skLock: 
                    case SciStatementKind.skSync: 
                        stmt = convertSynchronizedStatement((SciParametrizedStatement)sciStmt); break;
                    
                    case SciStatementKind.skAssert: stmt = convertAssertStatement((SciAssertStatement)sciStmt); break;
                    
                    // A fixed statement can come back as a compound of its declaration and body
                    // rather than a single node.
                    case SciStatementKind.skFixed: stmt = convertFixedStatement((SciParametrizedStatement)sciStmt); break;
                    
                    case SciStatementKind.skForeach: stmt = convertForeachStatement((SciForeachStatement)sciStmt); break;
                    
                    case SciStatementKind.skChecked: stmt = convertCheckedStatement((SciParametrizedCompoundStatement)sciStmt); break;
                    
                    case SciStatementKind.skUnchecked: stmt = convertUncheckedStatement((SciParametrizedCompoundStatement)sciStmt); break;
                    
                    case SciStatementKind.skUnsafe: stmt = convertUnsafeStatement((SciCompoundStatement)sciStmt); break;
                    
                    case SciStatementKind.skUsing: stmt = convertUsingStatement((SciParametrizedStatement)sciStmt); break;
                    
                    case SciStatementKind.skYieldReturn: stmt = convertYieldReturnStatement((SciReturnStatement)sciStmt); break;
                    case SciStatementKind.skYieldBreak: stmt = convertYieldBreakStatement(sciStmt); break;
                    
                    // Case and default groups are converted directly by convertSwitchStatement
                    // through convertCaseStatement, so reaching them here means one appears
                    // outside a switch.
                    case SciStatementKind.skCase:
                    case SciStatementKind.skDefault:
                        converter.error("Unexpected statement " + converter.sciObjectToString(sciStmt));
                        break;

                    default:
                        converter.error("convertStatement(): unknown statement kind " + converter.sciObjectToString(sciStmt));
                        break;
                }
                
                if (stmt != null) {
                    // Only the first SCI label is registered here. getLabel reuses a matching
                    // entry already in this statement's Context chain, for example one created
                    // earlier by a forward goto, or prepends a new one.
                    SciLabel[] labels = getStatementLabels(sciStmt);
                    // create a label
                    if (labels != null && labels.Length > 0) {
                        getLabel(sciStmt, labels[0]);
                    }

                    // find it back
                    AptLabelImpl label = converter.Context.getLabel(sciStmt);
                    // The whole chain for the statement is attached, including labels that branch
                    // conversions created under other names; a chain L2 -> L1 gives the statement
                    // labels [L2, L1] in that order.
                    if (label != null) {                        
                        SafeArrayList list = new SafeArrayList();
                        do {
                            list.add(label);
                            // Each label both targets and is parented by the converted statement,
                            // so branches that hold the same label object resolve to this node.
                            label.setTarget(stmt);
                            label.setParent(stmt);
                            AptLabelImpl nextLabel = label.next;
                            label = nextLabel;
                        } while (label != null);
                        ((AptStatementImpl)stmt).addLabels((AptLabel[])list.toArray(new AptLabel[list.size()]));
                    }

                    // Inside an unsafe block the Context's unsafe flag is true, and the result's
                    // Bits is set to 65536.
                    if (converter.Context.peekUnsafe()) {
                        ((AptStatementImpl)stmt).Bits = 65536;
                    }

                }
            } finally {
                if (IConverter_Fields.TRACE_STATEMENT)
                    converter.debug("DONE");
            }

            return stmt;
        }

        /// <summary>
        /// Keeps only the SciLabel entries of getLabelsList, in their listed order; a statement
        /// without labels gives an empty array, never null.
        /// </summary>
        static SciLabel[] getStatementLabels(SciStatement stmt) {
            System.Collections.Generic.List<SciLabel> list = new System.Collections.Generic.List<SciLabel>();
            foreach (SciObject label in stmt.getLabelsList()) {
                if (label is SciLabel) {
                    list.Add((SciLabel)label);
                }
            }
            return list.ToArray();
        }


        /// <summary>
        /// Shared zero-length result for missing lists; convertCommaStatement also returns it as
        /// AptStatement[] through array covariance.
        /// </summary>
        private static readonly AptExpressionStatement[] EMPTY_EXPR_STMT_SET = new AptExpressionStatement[0];
        /// <summary>
        /// Wraps each expression of the list in its own expression statement whose source is that
        /// expression, keeping the list order; a null list gives the shared empty array.
        /// </summary>
        AptExpressionStatement[] convertExpressionListStatement(SciExpressionListStatement sciStmt)
        {
            if (sciStmt == null) 
            {
                return EMPTY_EXPR_STMT_SET;
            }
            System.Collections.Generic.List<AptExpressionStatement> list = new System.Collections.Generic.List<AptExpressionStatement>();
            foreach (SciExpression sciExpr in sciStmt.Expressions) {
                list.Add(new AptExpressionStatementImpl(sciExpr, converter.convertExpression(sciExpr)));
            }

            return list.ToArray();
        }

        /// <summary>
        /// The resource can be an expression or a statement such as a declaration; anything else
        /// fails the SciStatement cast. The statement form is converted through convertStatement,
        /// so labels and the unsafe mark apply to it as well.
        /// </summary>
        AptStatement convertUsingStatement(SciParametrizedStatement sciStmt)
        {            
            SciObject sciParam = sciStmt.ParameterObject;            
            AptObject param = (sciParam is SciExpression) ? 
                (AptObject)converter.convertExpression((SciExpression) sciParam) : (AptObject) convertStatement((SciStatement) sciParam);
                            
            return new AptUsingStatementImpl(sciStmt, param, convertStatement(sciStmt.BodyStatement));
        }

        /// <summary>
        /// Pushes the unsafe flag before converting and pops it in finally, so the flag is restored
        /// even when conversion throws. Inner statements see peekUnsafe true and get marked; the
        /// returned block itself is checked by convertStatement after the pop, so it is marked only
        /// when an enclosing context is unsafe.
        /// </summary>
        AptStatement convertUnsafeStatement(SciCompoundStatement sciStmt)
        {  
            converter.Context.pushUnsafe(true);
            try {
                return convertCompoundStatement(sciStmt);
            } finally {
                converter.Context.popUnsafe();
            }
        }

        /// <summary>
        /// Converts the block with the checked flag false on the Context stack and pops it in
        /// finally; the statement's parameter is not read, only its compound body.
        /// </summary>
        AptStatement convertUncheckedStatement(SciParametrizedCompoundStatement sciStmt)
        {
            converter.Context.pushChecked(false);
            try {
                return convertCompoundStatement(sciStmt);
            } finally {
                converter.Context.popChecked();
            }
        }

        /// <summary>
        /// Same as convertUncheckedStatement but pushes true, so expressions converted inside the
        /// block see checked arithmetic on the Context stack.
        /// </summary>
        AptStatement convertCheckedStatement(SciParametrizedCompoundStatement sciStmt)
        {
            converter.Context.pushChecked(true);
            try {
                return convertCompoundStatement(sciStmt);
            } finally {
                converter.Context.popChecked();
            }
        }

        /// <summary>
        /// Handles two forms: a loop that declares its own variable, and a loop that reuses a
        /// variable named by an existing expression.
        /// </summary>
        AptStatement convertForeachStatement(SciForeachStatement sciStmt)
        {
            SciParameter sciPar = sciStmt.Parameter;
            
            // Build the loop variable
            AptVariable loopVariable = null;
            AptVariableAccessExpression loopVariableRef = null;
            bool isLocalVariable = false;

            // A declared variable is converted as a local, its reference is a local access whose
            // source is the SCI parameter, and the statement is flagged as declaring a local.
            if (sciPar != null) {  // new variable declaration
                loopVariable = converter.convertVariable((int)AptModelKinds.APTLOCAL, sciPar);
                loopVariableRef = new AptVariableAccessExpressionImpl((int)AptExpressionKinds.APTVARACC_LOCAL, 
                    sciPar, loopVariable.getType(), null, converter.ReferenceFactory.localVariableReferenceFactory(loopVariable));
                
                isLocalVariable = true;
            } else {   // existing variable reference
                // For an existing variable, the access kind follows the variable's kind: a
                // parameter gives APTVARACC_PARAMETER, a member variable gives
                // APTVARACC_ATTRIBUTE, and anything else gives APTVARACC_LOCAL.
                SciExpression varExpr = sciStmt.ParameterExpression;
                
                AptExpression aptExpr = converter.convertExpression(varExpr);
                
                // When the expression fails to convert or references no variable, loopVariableRef
                // stays null and the foreach node is built without one.
                if (aptExpr != null) {
                    loopVariable = aptExpr.ReferencedVariable;
                    
                    if (loopVariable != null) {
                        int kind = (int) AptExpressionKinds.APTVARACC_LOCAL;
                        if (loopVariable.Kind == (int)AptModelKinds.APTPARAMETER) {
                            kind = (int) AptExpressionKinds.APTVARACC_PARAMETER;
                        } else if (loopVariable.Kind == (int)AptModelKinds.APTMEMBERVARIABLE) {
                            kind = (int) AptExpressionKinds.APTVARACC_ATTRIBUTE;
                        }
                        loopVariableRef = new AptVariableAccessExpressionImpl(kind, 
                            varExpr, loopVariable.getType(), null, converter.ReferenceFactory.localVariableReferenceFactory(loopVariable));
                    }
                }
            }
            
            // body
            AptStatement body = convertStatement(sciStmt.BodyStatement);

            AptForeachStatementImpl foreachStmt = new AptForeachStatementImpl(sciStmt, loopVariable, loopVariableRef,
                converter.convertExpression(sciStmt.Expression), body);
            // True only for the declared-variable form; the existing-variable form keeps the
            // default false.
            foreachStmt.LocalVarable = isLocalVariable;
            return foreachStmt;
        }

        /// <summary>
        /// Only a declaration parameter is converted. With one, the result is a compound
        /// {declaration, body} sourced at the fixed statement; otherwise the body alone is
        /// returned, and it may be null.
        /// </summary>
        AptStatement convertFixedStatement(SciParametrizedStatement sciStmt)
        {
            SciObject sciFixed = sciStmt.ParameterObject;
            AptStatement decl = null;
            if (sciFixed is SciDeclarationStatement) {
                decl = convertDeclarationStatement((SciDeclarationStatement)sciFixed);
            }
            AptStatement body = convertStatement(sciStmt.BodyStatement);            

            if (decl != null) {
                // put the decl and body inside a compound statement
                body = new AptCompoundStatementImpl(sciStmt, new AptStatement[] { decl, body });
            }
            
            return body;
        }

        /// <summary>
        /// The error message expression is optional and becomes null when absent; the fourth
        /// constructor argument is always null here.
        /// </summary>
        AptStatement convertAssertStatement(SciAssertStatement sciStmt) 
        {
            SciExpression exp;
            return new AptAssertStatementImpl(sciStmt, 
                                              converter.convertExpression(sciStmt.Condition), 
                                              ((exp = sciStmt.Error) != null)?converter.convertExpression(exp):null,
                                              null);
        }
						
        /// <summary>
        /// A parameter list is converted through convertOperands in list order; any other parameter
        /// must be a single expression and becomes a one-element array.
        /// </summary>
        AptStatement convertWithStatement(SciParametrizedStatement sciStmt)
        {
            AptExpression[] expr = sciStmt.ParameterObject is SciExpressionList? 
                converter.convertOperands(((SciExpressionList)sciStmt.ParameterObject).Expressions.GetEnumerator()):
                    new AptExpression[] { converter.convertExpression((SciExpression)sciStmt.ParameterObject) };
            
            return new AptWithStatementImpl(sciStmt, expr, convertStatement(sciStmt.BodyStatement));
        }

      
        /// <summary>
        /// The lock object must be an expression; any other parameter type fails the cast.
        /// </summary>
        AptStatement convertSynchronizedStatement(SciParametrizedStatement sciStmt)
        {            
            return new AptSynchronizedStatementImpl(sciStmt, 
                 converter.convertExpression((SciExpression)sciStmt.ParameterObject), convertStatement(sciStmt.BodyStatement));
        }

        AptStatement convertThrowStatement(SciThrowStatement sciStmt)
        {            
            return new AptThrowStatementImpl(sciStmt, converter.convertExpression(sciStmt.Expression));
        }
        
        /// <summary>
        /// The try, catch and finally blocks are all normalized to compound statements through
        /// convertStatementOrCompound.
        /// </summary>
        AptStatement convertTryStatement(SciTryStatement sciStmt)
        {
            SciStatement sciTryBlock = sciStmt.TryBlock;
            AptCompoundStatement tryBlock = convertStatementOrCompound(sciTryBlock);
            SafeArrayList arrNoVar = new SafeArrayList();
            foreach (SciCatchBlockStatement sciCatch in sciStmt.CatchBlocks) {
                AptVariable var = null;
                // A catch variable is converted only when a parameter exists and its GENERATED_VAR
                // property is false; otherwise the clause has a null variable.
                if (sciCatch.Parameter != null)
                    if (sciCatch.Parameter.SciProperties[SciProperty.GENERATED_VAR] == false)
                        var = converter.convertVariable((int)AptModelKinds.APTLOCAL, sciCatch.Parameter);
                // Each catch clause takes the try statement as its source object, and the clauses
                // keep the order of CatchBlocks.
                AptCatchClauseImpl catchBlock = new AptCatchClauseImpl(sciStmt, var, convertStatementOrCompound(sciCatch));
                arrNoVar.add(catchBlock);
                
            }
            // Stays null when the try has no finally block.
            AptFinallyClause finallyBlock = null;
            SciStatement finblk = sciStmt.FinallyBlock;
            if (finblk != null) {
                AptCompoundStatement cmpStmt = convertStatementOrCompound(finblk);
                finallyBlock = new AptFinallyClauseImpl(finblk, cmpStmt);
            }
            
            return new AptTryStatementImpl(sciStmt, tryBlock, (AptCatchClause[]) arrNoVar.toArray(new AptCatchClause[arrNoVar.size()]), finallyBlock);
        }

        /// <summary>
        /// Null gives null, a compound is converted directly, and any other statement is wrapped as
        /// a one-element compound sourced at that statement. The direct path skips
        /// convertStatement, so labels and the unsafe mark are not applied to the compound itself;
        /// the wrapped element can be null if its conversion fails.
        /// </summary>
        AptCompoundStatement convertStatementOrCompound(SciStatement block)
        {
            AptCompoundStatement stmt = null;
            if (block != null)
                if (block is SciCompoundStatement)
                    stmt = convertCompoundStatement((SciCompoundStatement)block);
                else 
                    stmt = new AptCompoundStatementImpl(block, new AptStatement[] { convertStatement(block) });

            return stmt;
        }

        AptStatement convertEmptyStatement(SciStatement statement)        
        {            
            return new AptEmptyStatementImpl(statement);
        }

		/// <summary>
		/// Converts each statement in order and drops null results, such as initializers or failed
		/// if statements. The compound's source is the CodeBlock, not the statement.
		/// </summary>
		AptCompoundStatement convertCompoundStatement(SciCompoundStatement sciStmt) 					
        {
            SciCodeBlock sciBlock = sciStmt.CodeBlock;
            System.Collections.Generic.List<AptStatement> list = new System.Collections.Generic.List<AptStatement>();
            foreach (SciStatement sciLocalStmt in sciBlock.Statements) 
            {
                AptStatement localStmt = convertStatement(sciLocalStmt);                        
                if (localStmt != null) {
                    list.Add(localStmt);
                }
            }
            return new AptCompoundStatementImpl(sciBlock, (AptStatement[])list.ToArray());
        }
        
        /// <summary>
        /// A null expression is still wrapped in a statement. When the expression is a function
        /// access, Bits is set to 1.
        /// </summary>
        AptStatement convertExpressionStatement(SciExpressionStatement sciStmt)        
        {  
            AptExpression expr = converter.convertExpression(sciStmt.Expression);
            AptStatementImpl stmt = new AptExpressionStatementImpl(sciStmt, expr);
                                 
            if (expr != null && expr.Kind == (int) AptExpressionKinds.APTSTMT_FUNCACCESS)
            {
                stmt.Bits= 1;
            }
           
            return stmt;                    
        }

        /// <summary>
        /// Each declarator becomes a local variable. When a statement declares more than one, as in
        /// "int a, b;", each variable's Bits is set to 262144; a single declarator keeps its
        /// default.
        /// </summary>
        AptStatement convertDeclarationStatement(SciDeclarationStatement sciStmt)       
        {            
            System.Collections.Generic.List<AptVariable> vars = new System.Collections.Generic.List<AptVariable>();
            foreach (SciObject decl in sciStmt.Elements) 
            {
                vars.Add((AptVariable)converter.convertDeclaration((int)AptModelKinds.APTLOCAL, decl));                
            }
            if (vars.Count > 1) {
                for (int i = 0; i < vars.Count; i++)
                    ((AptVariableImpl)vars[i]).Bits = 262144;
            }
            return new AptDeclarationStatementImpl(sciStmt, (AptVariable[])vars.ToArray());
        }

        /// <summary>
        /// The returned value is passed through implicitCast to the return type of the method on
        /// top of the Context stack, so a method must be pushed before its body is converted.
        /// </summary>
        AptStatement convertReturnStatement(SciReturnStatement sciStmt)
        {            
            AptExpression expr = converter.convertExpression(sciStmt.ReturnExpression);
            AptType returnType = converter.Context.peekMethod().ReturnType;
            expr = converter.implicitCast(returnType, expr);
            
            return new AptReturnStatementImpl(sciStmt, expr);
        }

        AptStatement convertYieldBreakStatement(SciStatement sciStmt) 
        {            
            return new AptYieldBreakStatementImpl(sciStmt);                       
        }

        /// <summary>
        /// Yield return becomes a plain expression statement, and unlike convertReturnStatement no
        /// cast to the method's return type is applied.
        /// </summary>
        AptStatement convertYieldReturnStatement(SciReturnStatement sciStmt)
        {
            AptExpression expr = converter.convertExpression(sciStmt.ReturnExpression);
            return new AptExpressionStatementImpl(sciStmt, expr);
        }
        
        /// <summary>
        /// Normalizes the label name, then walks this statement's chain. A null name matches the
        /// first entry; a matching name returns that entry. Otherwise a new label sourced at the
        /// SCI label is prepended and stored, so asking for "inner" on a chain holding "outer"
        /// gives inner -&gt; outer.
        /// </summary>
        AptLabelImpl getLabel(SciStatement stmt, SciLabel sciLabel)
        {
            String name = getCaseIndependant(sciLabel.getName(), sciLabel.Language);
            AptLabelImpl rtn = converter.Context.getLabel(stmt);
            AptLabelImpl lab = rtn;
            while (lab != null) {
                if (name == null || name.Equals(lab.LabelName)) {
                    return lab;
                }
                
                lab = lab.next;
            }
            
            AptLabelImpl res = new AptLabelImpl((int)AptModelKinds.APTLABEL, sciLabel, name);
            res.next = rtn;
            converter.Context.putLabel(stmt, res);
            return res;
        }

        /// <summary>
        /// Same lookup as the SciLabel overload, but the name is used as given, so callers
        /// normalize it first, and a new label takes the statement itself as its source.
        /// </summary>
        AptLabelImpl getLabel(SciStatement stmt, string name)
        {
            AptLabelImpl rtn = converter.Context.getLabel(stmt);
            AptLabelImpl lab = rtn;
            while (lab != null) {
                if (name == null || name.Equals(lab.LabelName)) {
                    return lab;
                }
                
                lab = lab.next;
            }

            AptLabelImpl res = new AptLabelImpl((int)AptModelKinds.APTLABEL, stmt, name);
            res.next = rtn;
            converter.Context.putLabel(stmt, res);
            return res;
        }

        /// <summary>
        /// Lowercases the name for vbnet and delphi only, so "Loop1" becomes "loop1" there and
        /// stays unchanged in other languages; null passes through.
        /// </summary>
        static String getCaseIndependant(string name, string language) {
            if (name != null && ("vbnet".Equals(language) || "delphi".Equals(language))) {
                name = name.ToLower();
            }
            return name;
        }

        /// <summary>
        /// Null when the branch has no target statement. Otherwise it gets or creates the label on
        /// the target, so a forward branch can create the label before the target is converted, and
        /// convertStatement later attaches it through Context.getLabel. A null label text matches
        /// the target's first existing label.
        /// </summary>
        AptLabel getTargetLabel(SciFlowChangeStatement statement)
        {
            AptLabelImpl sciTarget = null;
            SciStatement sciTargetStmt = statement.TargetStatement;            
            if (sciTargetStmt != null) {
                String name = getCaseIndependant(statement.GetLabelText(), statement.Language);
                sciTarget = getLabel(sciTargetStmt, name);
            }
            
            return sciTarget;
        }
        
        AptStatement convertContinueStatement(SciFlowChangeStatement sciStmt)
        {
            // The two trailing constructor arguments are null for continue, break and goto alike;
            // only the branch kind differs.
            return new AptBranchStatementImpl((int)AptBranchKinds.APTCONTINUE, sciStmt, getTargetLabel(sciStmt), null);
        }

        AptStatement convertBreakStatement(SciFlowChangeStatement sciStmt)
        {  
            return new AptBranchStatementImpl((int)AptBranchKinds.APTBREAK, sciStmt, getTargetLabel(sciStmt), null);
        }

        AptStatement convertGotoStatement(SciFlowChangeStatement sciStmt)
        {  
            return new AptBranchStatementImpl((int)AptBranchKinds.APTGOTO, sciStmt, getTargetLabel(sciStmt), null);
        }
        
        /// <summary>
        /// Null entries and statements that convert to null are reported and skipped. Each case
        /// expression becomes its own case label registered in the Context under that expression; a
        /// default group gets one label with a null expression, registered under the group
        /// statement.
        /// </summary>
        AptSwitchGroupImpl convertCaseStatement(SciCompoundStatement caseStmt)
        {                        
            System.Collections.IEnumerable list = caseStmt.CodeBlock.Statements;
            System.Collections.Generic.List<AptStatement> elemList = new System.Collections.Generic.List<AptStatement>();
                     
            foreach (SciStatement sciLocalStmt in list) {               
                if (sciLocalStmt == null)
                {
                    converter.error("Switch statement contains null statement in block '" + converter.sciObjectToString(caseStmt) + "'");
                    continue;
                }
                                
                                                               
                    AptStatement localStmt = convertStatement(sciLocalStmt);
                    if (localStmt != null) {
                        elemList.Add(localStmt);
                    } else {                        
                        converter.error("Switch statement contains unconvertable statement '" + converter.sciObjectToString(sciLocalStmt) + "'");
                    }
            }

            System.Collections.Generic.List<AptCaseLabel> caseLabelList = new System.Collections.Generic.List<AptCaseLabel>();               
            AptCaseLabelImpl impl;           

            if (caseStmt.Kind == SciStatementKind.skCase)
            {
                SciExpressionList expList = ((SciCaseStatement)caseStmt).ExpressionList;
                foreach (SciExpression exp in expList.Expressions)
                {
                    impl = new AptCaseLabelImpl(exp, converter.convertExpression(exp));
                    converter.Context.putLabel(exp, impl);

                    caseLabelList.Add(impl);
                }                
            }
            else if (caseStmt.Kind == SciStatementKind.skDefault)
            {                             	    
        	   impl = new AptCaseLabelImpl(caseStmt, null);
               converter.Context.putLabel(caseStmt, impl);
               
               caseLabelList.Add(impl);
            }
            
            // Pascal (delphi and vb.net) store all 'case's in a statement as a single entity, so we need to add a break
            // statement to the group of statements each 'case' expands to in APT
            
            if ("delphi".Equals(caseStmt.Language) || "vbnet".Equals(caseStmt.Language)) {
                // The added break has no target label, Bits set to 1 and is marked pseudo, and it
                // is appended after the group's own statements.
                AptBranchStatementImpl branchStmt = new AptBranchStatementImpl((int)AptBranchKinds.APTBREAK, caseStmt, null, null);
                branchStmt.Bits = 1;
                branchStmt.setPseudo(true);
                elemList.Add(branchStmt);
            }

            // The group also records whether it was converted inside an unsafe context.
            return new AptSwitchGroupImpl(caseStmt, caseLabelList.ToArray(), elemList.ToArray(), converter.Context.peekUnsafe());
        }

        /// <summary>
        /// Only case and default children become switch groups. Null children are reported, and any
        /// other statement kind directly in the switch block is skipped without a message.
        /// </summary>
        AptStatement convertSwitchStatement(SciSwitchStatement sciStmt)
        {            
            AptExpression expr = converter.convertExpression(sciStmt.Expression);
            System.Collections.Generic.List<AptSwitchGroup> list = new System.Collections.Generic.List<AptSwitchGroup>();                       
            
            foreach (SciStatement sciLocalStmt in sciStmt.CodeBlock.Statements) {                                
                if (sciLocalStmt == null)
                {
                    converter.error("Switch statement contains null statement in block '" + converter.sciObjectToString(sciStmt) + "'");
                    continue;
                }

                if (sciLocalStmt.Kind == SciStatementKind.skCase ||
                    sciLocalStmt.Kind == SciStatementKind.skDefault)
                {                                       
                    AptSwitchGroupImpl localStmt = convertCaseStatement((SciCompoundStatement)sciLocalStmt);                    
                    list.Add(localStmt);                    
                }
            }           
            return new AptSwitchStatementImpl(sciStmt, expr, (AptSwitchGroup[])list.ToArray());           
        }

        /// <summary>
        /// A loop with a repeat condition becomes APTDOWHILE, and one without becomes APTDOUNTIL.
        /// The repeat and exit conditions are both converted as given, and either may be null.
        /// </summary>
        AptStatement convertDoStatement(SciLoopStatement sciStmt) 
        {           				        	
        	return new AptLoopStatementImpl((sciStmt.RepeatCondition != null)?(int)AptStatementKinds.APTDOWHILE:(int)AptStatementKinds.APTDOUNTIL, 
           		sciStmt, 
           		null, 
           		converter.convertExpression(sciStmt.RepeatCondition), 
           		null, 
           		convertStatement(sciStmt.BodyStatement),
          		converter.convertExpression(sciStmt.ExitCondition)); 
        }

        /// <summary>
        /// While loops have no initializer, update or exit condition; only the repeat condition and
        /// body are set.
        /// </summary>
        AptStatement convertWhileStatement(SciLoopStatement sciStmt)
        {            
        	return new AptLoopStatementImpl((int)AptStatementKinds.APTWHILE, 
        		sciStmt,         		
        		null, 
        		converter.convertExpression(sciStmt.RepeatCondition), 
        		null, 
        		convertStatement(sciStmt.BodyStatement), 
                null); 
        }
        
        /// <summary>
        /// Used for the initializer and iteration parts of a for loop. Null gives the shared empty
        /// array, and an expression list gives one statement per expression. A single comma
        /// expression is flattened, so "i = 0, j = 1" becomes two statements. Anything else, such
        /// as a declaration, becomes one converted statement.
        /// </summary>
        AptStatement[] convertCommaStatement(SciStatement sciInit)
        {        	
			if (sciInit == null)
            {
                return EMPTY_EXPR_STMT_SET;
            }
            else if (sciInit.Kind == SciStatementKind.skExpressionList) {
                return convertExpressionListStatement((SciExpressionListStatement) sciInit);           		
        	} else if (sciInit.Kind == SciStatementKind.skExpression) {
        		SciExpressionStatement stmt = (SciExpressionStatement)sciInit;
        		SciExpression exp = stmt.Expression;
        		if (exp.Kind == SciExpressionKind.operationComma) {
        			SafeArrayList arr = new SafeArrayList();
        			getAllCommaExpression(exp, arr);
        			SciExpression[] exps = (SciExpression[])arr.toArray(new SciExpression[arr.size()]);
        			AptStatement[] stmts = new AptStatement[arr.size()];
        			int count=0;
        			for (;count < exps.Length; count++) {
        				stmts[count] = new AptExpressionStatementImpl(exps[count], converter.convertExpression(exps[count]));
        			}
        			return stmts;
        		}
        	}

            return new AptStatement[] { convertStatement(sciInit) };
        }

        /// <summary>
        /// Recursively flattens nested comma operands left to right, so (a, (b, c)) yields [a, b,
        /// c]; non-comma operands are added as they are.
        /// </summary>
        void getAllCommaExpression(SciExpression ex, SafeArrayList list) { 
			foreach (SciExpression exp in ex.Operands) {
        		if (exp.Kind == SciExpressionKind.operationComma) {
        			getAllCommaExpression(exp, list);
        		} else {
					list.add(exp);
				}
			}
		}

        /// <summary>
        /// The initializer and iteration parts are converted before the body; the condition is
        /// converted last, when the constructor arguments are evaluated.
        /// </summary>
        AptStatement convertForStatement(SciLoopStatement sciStmt)
        {                        
            AptStatement        loopBody;
            
            SciStatement sciInit = sciStmt.Initialization;
            AptStatement[] stmts = convertCommaStatement(sciInit);
            
            SciStatement sciIncr = sciStmt.Iteration;

            AptStatement[] list = convertCommaStatement(sciIncr);
            
            // A missing body becomes an empty compound sourced at the loop, so the loop node
            // always has a body.
            if (sciStmt.BodyStatement != null)
            	loopBody = convertStatement(sciStmt.BodyStatement);
            else 
            	loopBody = new AptCompoundStatementImpl(sciStmt, new AptStatement[0]);
            
            return new AptLoopStatementImpl((int)AptStatementKinds.APTFOR, 
                sciStmt, 
                stmts, 
                converter.convertExpression(sciStmt.RepeatCondition), 
                list, 
                loopBody, 
                null);
        }
        
        

        /// <summary>
        /// The then and else branches are converted before the condition is checked. When the
        /// condition fails, an error is reported and null is returned, so the whole if statement is
        /// dropped by an enclosing compound. The message tells a missing condition apart from one
        /// that failed to convert.
        /// </summary>
        AptStatement convertIfStatement(SciIfStatement sciStmt) 
        {  
            SciExpression sciCond = sciStmt.Condition;
            SciStatement sciThen = sciStmt.ThenStatement;
            SciStatement sciElse = sciStmt.ElseStatement;
            
            AptExpression cond = converter.convertExpression(sciCond);
            AptStatement thenStatement = convertStatement(sciThen);
            AptStatement elseStatement = null;
            if (sciElse != null) {
                elseStatement = convertStatement(sciElse);
            }           
            
            if (cond == null) {
                if (sciStmt.Condition == null) {
                    converter.error("Failed to parse condition in if statement '" + converter.sciObjectToString(sciStmt) + "'");
                } else {
                    converter.error("Failed to convert condition of if statement '" + converter.sciObjectToString(sciStmt.Condition) + "'");                                        
                }
                return null;
            }                        
            // A null then-branch is reported and replaced by an empty statement sourced at the
            // then statement, or at the if itself when there is none.
            if (thenStatement == null) { 
                converter.error("Then in if statement is null '" + converter.sciObjectToString(sciStmt) + "'");
                thenStatement = new AptEmptyStatementImpl(sciStmt.ThenStatement == null ? (SciObject) sciStmt : sciStmt.ThenStatement);
            }
            
			return new AptIfStatementImpl(sciStmt, cond, thenStatement, elseStatement);            
        }        
    }
}
