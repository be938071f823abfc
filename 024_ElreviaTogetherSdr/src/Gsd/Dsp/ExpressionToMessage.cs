/*
 * Converts one SCI expression tree into a DspMessage for the EventProcessor that owns it.
 * Per-instance state is collected while the tree is walked: the class context a call targets, the
 * routine named by the last reference, index or accessor argument messages, and the right-hand
 * message of an enclosing assignment. Sub-expressions that must not share that state, such as call
 * arguments, array indices and both sides of an assignment, get a fresh instance. A message
 * returned from a top-level call of processExpression is passed back to
 * EventProcessor.processChildMessage, which walks the called routine's body.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Elrevia.SCI;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
    class ExpressionToMessage
    {
        /// <summary>
        /// Owning processor; supplies the current event and context and receives messages to
        /// descend.
        /// </summary>
        private EventProcessor myProc;
        /// <summary>
        /// Context of the object the next call or variable applies to. It is set by a new-instance
        /// expression or by the last non-null return variable of a processed sub-expression.
        /// </summary>
        private ClassContext myTargetContext;
        /// <summary>
        /// Message of an assignment's right side; only set while the left side is processed, where
        /// a property setter receives it as an argument.
        /// </summary>
        private DspMessage myAssignedRMessage;
        /// <summary>
        /// Routine and member named by the most recent method or accessor reference; read later by
        /// processFunctionCall and getTargetContext.
        /// </summary>
        private SciOperationData myMethodData;
        /// <summary>
        /// Argument messages for an indexed access or accessor call. While non-null, variable names
        /// built by createFakeMessageForVariable get an index suffix.
        /// </summary>
        private IList<DspMessage> myParamMessages;

        internal ExpressionToMessage(EventProcessor p)
        {
            this.myProc = p;
        }

        private ExpressionToMessage(EventProcessor p, DspMessage rMessage)
            : this(p)
        {
            this.myAssignedRMessage = rMessage;
        }

        private DspEventContext EventContext
        {
            get { return myProc.EventContext; }
        }
        private DspEvent Event
        {
            get { return myProc.Event; }
        }

        internal DspMessage processExpression(SciExpression exp)
        {
            return this.processExpression(exp, true);
        }
        /// <summary>
        /// With processChildren false, a message is built but not descended;
        /// processExpressionOperands uses this for operands.
        /// </summary>
        internal DspMessage processExpression(SciExpression exp, bool processChildren)
        {
            if (exp == null)
                return null;

            DspMessage msg = null;
            ClassContext msgTargetContext;

            SciExpressionKind expType = exp.Kind;
            switch (expType)
            {
                case SciExpressionKind.Assignment:
                case SciExpressionKind.AssignmentAdd:
                case SciExpressionKind.AssignmentSub:
                case SciExpressionKind.AssignmentMultiply:
                case SciExpressionKind.AssignmentDivide:
                case SciExpressionKind.AssignmentModulo:
                case SciExpressionKind.AssignmentBitAnd:
                case SciExpressionKind.AssignmentBitOr:
                case SciExpressionKind.AssignmentBitXor:
                case SciExpressionKind.AssignmentUnsignedShiftLeft:
                case SciExpressionKind.AssignmentShiftLeft:
                case SciExpressionKind.AssignmentShiftRight:
                case SciExpressionKind.AssignmentUnsignedShiftRight:
                    msg = this.processAssignment((SciAssignmentExpression)exp);
                    break;

                case SciExpressionKind.FunctionCall:
                    msg = this.processFunctionCall((SciFunctionCallExpression)exp);
                    break;
                
                case SciExpressionKind.PostfixIncr:
                case SciExpressionKind.PostfixDecr:
                    msg = this.processReference((SciReferenceExpression)exp);
                    break;
                
                case SciExpressionKind.MemberAccess:
                    msg = this.processMemberAccess((SciMemberAccessExpression)exp);
                    break;
                
                case SciExpressionKind.SpecialIndexerClause:
                    msg = this.processArrayAccess(exp);
                    break;

                case SciExpressionKind.Constant:
                    msg = this.processConstant((SciConstantExpression)exp);
                    break;

                case SciExpressionKind.NewInstance:
                    msg = this.processNewInstance(exp);
                    break;
                
                case SciExpressionKind.Parenthesis:
                    msg = this.processExpressionOperands(exp);
                    break;
                
                case SciExpressionKind.This:
                case SciExpressionKind.Base:
                case SciExpressionKind.Null:
                    msg = this.processExpressionOperands(exp);
                    break;
                
                case SciExpressionKind.Cast:
                    msg = this.processExpressionOperands(exp);
                    break;

                // when we do have an own method declared within a method / constructor
                // -> we currently do skip it:

                case SciExpressionKind.DelegateAnonymousMethod:
                // Anonymous methods are reported and skipped. Returning here also leaves
                // myTargetContext untouched.
                case SciExpressionKind.DelegateAnonymousMethodWithParams:
                {
                    OutputPane.say(ResourceGate.loadString("$messageUnsupportedExpressionSkipped") + ": " + exp.GetText());
                    return null;
                }

                default:
                    msg = this.processExpressionOperands(exp);
                    break;
            }

            if (msg != null)
            {
                // The message is descended before its return variable is recorded, so the target
                // of the next member in a chain is this expression's result.
                if (processChildren)
                    this.myProc.processChildMessage(msg);

                // put the msg's variable name to our localvariable:
                msgTargetContext = msg.ReturnVariable;
                if (msgTargetContext != null)
                    this.myTargetContext = msgTargetContext;
            }

            return msg;
        }

        /// <summary>
        /// Returns only the message of the last operand, with no descent of its own. For a
        /// parenthesis this is the inner expression's message, which the caller may then descend.
        /// </summary>
        private DspMessage processExpressionOperands(SciExpression exp)
        {
            DspMessage msg = null;
            foreach (SciExpression subExp in exp.Operands)
                msg = this.processExpression(subExp, false);
            return msg;
        }
        /// <summary>
        /// The created instance's context is set before the operands are processed. That way the
        /// constructor call found among them resolves its target through getTargetContext to the
        /// new instance.
        /// </summary>
        private DspMessage processNewInstance(SciExpression exp)
        {
            // get instance to create
            SciType createdType = exp.Type;

            // create an unremovable class context
            myTargetContext = ClassContextFactory.Instance.CreateVariableContext(createdType, true);
            if (myTargetContext == null)
                return null;

            // now handle the different constructors
            DspMessage msg = this.processExpressionOperands(exp);
            msg.IsCreation = true;
            return msg;
        }

        /// <summary>
        /// The right side is processed first, in a fresh instance, so the left side can receive its
        /// message as a setter argument. Example: for x = new Foo(), the right side gives a
        /// creation message whose return variable is a Foo context, and the left side gives a
        /// variable message named x. x is then mapped to that Foo context in the left message's
        /// context. Returning null means the assignment itself yields no message and does not
        /// change myTargetContext.
        /// </summary>
        private DspMessage processAssignment(SciAssignmentExpression exp)
        {
            // mark that we do have an assigment:
            DspMessage rMessage = new ExpressionToMessage(this.myProc).processExpression(exp.RValue);
            DspMessage lMessage = new ExpressionToMessage(this.myProc, rMessage).processExpression(exp.LValue);

            // in case we did have something invoked on the right side, we do have to put it into our current context:
            if (lMessage != null && lMessage.VariableName != null && rMessage != null)
            {
                lMessage.Context.putLocalVariable(lMessage.VariableName, rMessage.ReturnVariable);
            }
            return null;
        }

        private DspMessage createFakeMessageForVariable(SciExpression exp, SciElement varElement)
        {
            return this.createFakeMessageForVariable(SciUtil.getNameFromExpression(exp), SciUtil.getContextNameFromExpression(exp), varElement);
        }
        private DspMessage createFakeMessageForVariable(string name, string contextName, SciElement varElement)
        {
            DspEventContext targetContext = this.getTargetContext();
            if (targetContext == null)
                targetContext = this.EventContext.getVariableContext(contextName);
            // fix against e.g. array accesses with parameters
            if (targetContext == null)
                targetContext = this.EventContext;

            SciClass returnClass = SciUtil.ExtractVariableClass(varElement);
            if (this.myParamMessages != null)
            {
                name = this.getArrayAccessVariableName(name);
            }

            DspMessage msg = new DspFakeMessage(this.myProc.Event, targetContext, name, returnClass);
            return msg;
        }
        /// <summary>
        /// Builds an indexed name from the argument messages. Each argument uses its return
        /// variable's name, else its variable name, else its routine name, else a fixed
        /// placeholder. Example: name arr with arguments named i and j gives arr[i, j]; a separator
        /// precedes every argument but the first.
        /// </summary>
        private string getArrayAccessVariableName(string name)
        {
            StringBuilder variable = new StringBuilder(name);
            variable.Append("[");
            string lastParam = null;
            ClassContext paramClassContext;
            foreach (DspMessage paramMsg in this.myParamMessages)
            {
                if (lastParam != null)
                    variable.Append(", ");

                paramClassContext = paramMsg.ReturnVariable;
                if (paramClassContext != null)
                    lastParam = paramClassContext.Name;
                else if (paramMsg.VariableName != null)
                    lastParam = paramMsg.VariableName;
                else
                    lastParam = paramMsg.getRoutineName();
                if (lastParam == null)
                    lastParam = "xyi";

                variable.Append(lastParam);
            }

            variable.Append("]");
            return variable.ToString();
        }


        /// <summary>
        /// Variable-like elements yield a message straight away. A routine reference only records
        /// method data and returns null, because the call message is built later by
        /// processFunctionCall. All other listed kinds are ignored and give null.
        /// </summary>
        private DspMessage processReference (SciReferenceExpression exp)
        {
            DspMessage msg = null;

            SciElement elem = exp.ReferencedElement;

            if (elem == null)
                return null;
            switch (elem.Kind)
            {
                case SciElementKind.CompoundMemberGroup:
                    msg = this.processCompoundMemberReference(exp);
                    break;

                case SciElementKind.Variable:
                case SciElementKind.LocalVariable:
                case SciElementKind.Parameter:
                case SciElementKind.Constant:
                    msg = this.createFakeMessageForVariable(exp, elem);
                    break;

                case SciElementKind.Constructor:
                case SciElementKind.Method:
                case SciElementKind.MemberSubroutine:
                    this.myMethodData = new SciOperationData((SciRoutine)elem, (SciMember)elem);
                    break;

                case SciElementKind.Operator:
                    // we ignore (probably, it IS handled by type check)
                    break;
                
                case SciElementKind.Property:
                    // we ignore (the accessors should be declared)
                    break;

                case SciElementKind.StaticInitializer:
                    // we ignore (should not be referenced directly anyway)
                    break;

                case SciElementKind.Package:
                    // we ignore (wizzard will do it) 
                    break;

                case SciElementKind.EnumerationMember:
                    break;
            }
           
            return msg;
        }

        /// <summary>
        /// Each argument is converted in its own instance, so argument state cannot leak into the
        /// call. The function expression is processed only afterwards, and it sets the method data
        /// and possibly the target context. Without a target context no message is created and null
        /// is returned.
        /// </summary>
        private DspMessage processFunctionCall(SciFunctionCallExpression exp)
        {
            IList<DspMessage> paramMessages = new List<DspMessage>();

            DspMessage paramCallMsg;
            foreach (SciExpression param in exp.ParameterList.Expressions)
            {
                paramCallMsg = new ExpressionToMessage(this.myProc).processExpression(param);
                paramMessages.Add(paramCallMsg);
            }

            this.processExpression(exp.Function);

            ClassContext targetContext = this.getTargetContext();

            SciFunction meth = (this.myMethodData != null ? (SciFunction)this.myMethodData.Method : null);
            DspMessage msgCall = null;
            if (targetContext != null)
            {
                msgCall = DspEventFactory.CreateMessageForMethod(this.Event, meth, paramMessages, targetContext);

                // check if it is a base call:
                msgCall.BaseCall = exp.BaseCall;
            }

            return msgCall;
        }

        /// <summary>
        /// The object expression runs first so that its result becomes myTargetContext for the
        /// member expression that follows.
        /// </summary>
        private DspMessage processMemberAccess(SciMemberAccessExpression exp)
        {
            this.processExpression(exp.ObjectExpression);
            DspMessage instanceCall = this.processExpression(exp.MemberExpression);

            return instanceCall;
        }

        /// <summary>
        /// Handles property and indexer access. hasIndexParams is taken before the list is created,
        /// so it tells whether an enclosing array access supplied indices. A pending assignment
        /// value is appended as the last accessor argument.
        /// </summary>
        private DspMessage processCompoundMemberReference(SciReferenceExpression exp)
        {
            bool hasIndexParams = this.myParamMessages != null;
            if (myParamMessages == null)
                this.myParamMessages = new List<DspMessage>();

            SciCompoundMember p = exp.ReferencedElement as SciCompoundMember;
            if (p == null)
                return null;

            SciExpression rValue;
            SciAccessor accessor = SciUtil.DeterminePropertyAccessorAccessed(p, exp, out rValue);
            if (accessor == null)
                return null;

            if (this.myAssignedRMessage != null)
                this.myParamMessages.Add(this.myAssignedRMessage);
            
            this.myMethodData = new SciOperationData(accessor, accessor.ContainingMember);
            DspMessage msg = null;

            // An accessor whose referenced member is a plain variable is treated as a field read
            // or write. Without index arguments the list is dropped first, so the fake message
            // keeps the bare variable name.
            if (this.myMethodData != null && this.myMethodData.ReferencedMemberKind == SciElementKind.Variable)
            {
                // we simple put a FakeMessage for an invoked attribute accessor:
                string varName = this.myMethodData.ReferencedMember.Name;
                if (!hasIndexParams)
                    this.myParamMessages = null;
                msg = this.createFakeMessageForVariable(varName, varName, this.myMethodData.ReferencedMember);
            }
            else
            {
                // usually we try instead to create a message for the accessor used
                ClassContext callContext = this.getTargetContext();
                msg = DspEventFactory.CreateMessageForAccessor(this.Event, accessor, this.myParamMessages, callContext);
            }

            return msg;
        }

        /// <summary>
        /// The first operand is the base; the remaining ones are indices, each converted in a fresh
        /// instance. The list is filled before the base is processed, so the base variable's
        /// message carries the indexed name. Example: operands arr, i, j yield two index messages
        /// and a message for arr[i, j]. With no operands at all, the whole expression becomes a
        /// variable message.
        /// </summary>
        private DspMessage processArrayAccess(SciExpression exp)
        {
            System.Collections.IEnumerator iter = exp.Operands.GetEnumerator();
            if (iter != null && iter.MoveNext())
            {
                SciExpression baseExp = (SciExpression)iter.Current;
                // since we have paramMessages, we do have an array access (of form x[1])
                this.myParamMessages = new List<DspMessage>();
                while (iter.MoveNext())
                {
                    SciExpression paramExp = (SciExpression)iter.Current;
                    DspMessage paramMsg = new ExpressionToMessage(this.myProc).processExpression(paramExp);
                    this.myParamMessages.Add(paramMsg);
                }
                return this.processExpression(baseExp);
            }
            
            return this.createFakeMessageForVariable(exp, null);
        }

        private DspMessage processConstant(SciConstantExpression exp)
        {
            return this.createFakeMessageForVariable(exp, null);
        }

        /// <summary>
        /// An explicit target wins. Otherwise, for a referenced member: a static member targets its
        /// class's static context. A member with no known class, or one of this or a base type,
        /// uses the current variable context. Any other class gets a new variable context, built
        /// with false unlike the unremovable one made for new instances.
        /// </summary>
        private ClassContext getTargetContext()
        {
            // target was directly created, no method call
            ClassContext targetContext = this.myTargetContext;
            
            if (targetContext == null && this.myMethodData != null)
            {
                if (SciUtil.IsStaticMember(this.myMethodData.Member))
                    targetContext = ClassContextFactory.Instance.GetStaticContext(this.myMethodData.ContaingClass);
                else if ((this.myMethodData.ContaingClass == null) || (this.EventContext.IsThisOrBaseType(this.myMethodData.ContaingClass)))
                {
                    // not found in parent or even in 'this' (e.g. a BASE-call)... use VariableContext:
                    targetContext = this.EventContext.VariableContext;
                }
                else
                {
                    targetContext = ClassContextFactory.Instance.CreateVariableContext(this.myMethodData.ContaingClass, false);
                }
            }

            return targetContext;
        }

        /// <summary>
        /// Pairs the referenced routine with its member and with the member the routine actually
        /// refers to. An accessor refers to its member only when it is also an SciReference;
        /// otherwise the referenced member is the member itself. If there is no referenced member,
        /// its kind stays at the enum default.
        /// </summary>
        private class SciOperationData
        {
            private SciRoutine mySciRoutine;
            private SciMember mySciMember;
            private SciMember myRefMember;
            private SciElementKind myRefMemberKind;

            
            internal SciOperationData(SciRoutine routine, SciMember member)
            {
                this.mySciRoutine = routine;
                this.mySciMember = member;
                
                // initialize referenced member (if invoked directly or via reference, sometimes its different)
                if (routine is SciAccessor)
                {
                    this.myRefMember = (routine is SciReference ? ((SciReference)routine).ReferencedElement as SciMember : null);
                }
                else
                {
                    this.myRefMember = member;
                }
                
                if (this.myRefMember != null)
                    this.myRefMemberKind = this.myRefMember.Kind;
            }


            internal SciRoutine Method
            {
                get { return mySciRoutine; }
            }
            internal SciClass ContaingClass
            {
                get { return this.Member.ContainingClass; }
            }
            internal SciMember Member
            {
                get { return this.mySciMember; }
            }
            internal SciMember ReferencedMember
            {
                get { return myRefMember; }
            }
            internal SciElementKind ReferencedMemberKind
            {
                get { return myRefMemberKind; }
            }
        }
    }
}
