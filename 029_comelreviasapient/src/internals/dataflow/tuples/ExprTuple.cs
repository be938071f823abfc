/*
 * Provides the shared base for tuples that compute a value rather than branch: each holds a result
 * variable and a low-level result type. A subclass's propagateValues, such as the address-of
 * tuple's, reads operand values, builds a result domain and passes it to setResultValue. That
 * method checks the value against the variable, records it in the owning basic block and keeps it
 * as the tuple's result. Subclasses implement constrain, which constrainOperand calls on the
 * defining tuple of a temporary, so constraints travel back through chains of expressions.
 * voidValues and goodResult let subclasses stop early when operands are void or empty.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
    public abstract class ExprTuple : Tuple
    {
        /// <summary>
        /// Variable that receives this tuple's value, assigned through ResultVar. It must be set
        /// before setResultValue runs, since that method reads its value type and stores the value
        /// under it.
        /// </summary>
        private IVar myResult;
        /// <summary>
        /// Last value passed through setResultValue, after any no-value domain was replaced by a
        /// default; null until propagation first reaches this tuple.
        /// </summary>
        private AptValueDomain resultValuas;
        private int backEndTypas; /* in low level types */
        /// <summary>
        /// Map from each integer constant of AptDomainType_Fields to its field name, built once by
        /// reflection and used only to label value types in the bad-assignment debug message.
        /// </summary>
        private static Hashtable ourAptDomainTypes = getInterfaceFields(typeof(AptDomainType_Fields));
        public IVar ResultVar
        {
            set
            {
                myResult = value;
            }
        }
        /// <summary>
        /// The result type comes from the associated APT node: an expression's type or a variable's
        /// declared type. Any other node, or no node, gives null.
        /// </summary>
        public override AptType TypeReference
        {
            get
            {
                AptObject aptObject = AptObject;

                if (aptObject != null)
                {
                    if (aptObject is AptExpression)
                    {
                        return ((AptExpression) aptObject).Type;
                    }
                    else if (aptObject is AptVariable)
                    {
                        AptVariable variable = (AptVariable) aptObject;
                        return variable.getType();
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Expression tuples never branch, so they are never jump targets and have no target list.
        /// </summary>
        public override bool isTarget()
        {
            return false;
        }
        public override bool transfersControl()
        {
            return false;
        }

        public override ITuple[] targets()
        {
            return null;
        }

        public override ITuple getTarget(int targetNumber)
        {
            return null;
        }

        public override IVar result()
        {
            return myResult;
        }
        /**
         * @return the resultValuas
         */
        public override AptValueDomain resultValue()
        {
            return resultValuas;
        }

        /**
         * Redefined. The tuple has a side effect if its result variable is
         * a temporary that is not result of this tuple or of a kind other
         * than the ones without side effect, or if it is an unresolved call.
         */
        public override bool hasSideEffect()
        {
            if (myResult != null)
            {
                switch (myResult.VariableKind)
                {
                    case IVar_Fields.TEMPORARY:
                        {
                            TempVariable tempVar = (TempVariable) myResult;
                            if (tempVar.sourceTuple() != this)
                                return true;
                            break;
                        }
                    case 2:
                    case 3:
                        break;
                    default:
                        return true;
                }
            }
            // Only codes 27 and 29 are examined further; every other code reports no side effect
            // here. For those two codes, a side effect is reported when the node is not a method
            // call or its method is null. It is also reported whenever the tuple has a basic
            // block, so only a resolved call with no basic block returns false.
            if (Code == 27
             || Code == 29)
            {
                AptObject apt = AptObject;
                AptMethod method = null;
                if (apt is AptMethodCallExpression)
                {
                    method = ((AptMethodCallExpression)apt).Method;
                }
                if (method == null)
                    return true;
                else if (myBasicBlock == null)
                {
                    return false;
                }
                else
                    return true;
            }
            else
                return false;
        }
        public override String printBrief()
        {
            StringBuilder sb = new StringBuilder();

            // The dump is the base tuple description, then the back-end type, then the result
            // variable and result value when present. The value prints in the associated node's
            // language.
            sb.Append(base.printBrief());
            sb.Append("low level result type = " + backEndTypas + "\n");
            if (myResult != null)
            {
                sb.Append("Result:\n");
                sb.Append(((Var) myResult).printBrief());
                sb.Append("\n");
            }
            if (resultValuas != null)
            {
                AptObject apt = AptObject;
                sb.Append("Result value:\n");
                sb.Append(resultValuas.printBrief(apt.Language));
                sb.Append("\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// A value fits a variable when both value types match, when both are in the group 14, 15,
        /// 16, 19, 21 that this method treats as objects, or when the variable type is 20 and the
        /// value is in that group. Otherwise the assignment is bad exactly when one side is in the
        /// group and the other is not. For example, value 14 into variable 20 is accepted, value 14
        /// into variable 3 is rejected, and value 3 into variable 5 is accepted.
        /// </summary>
        public static bool isBadAssignment(IVar var, AptValueDomain val)
        {
            int valType = val.ValueType;
            int varType = var.ValueType;

            if (valType == varType)
                return false;
            bool valIsObject = false;
            switch (valType)
            {
                case 14:
                case 15:
                case 16:
                case 19:
                case 21:
                    valIsObject = true;
                    break;
            }
            bool varIsObject = false;
            switch (varType)
            {
                case 14:
                case 15:
                case 16:
                case 19:
                case 21:
                    varIsObject = true;
                    break;
            }
            // const index can be assigned to const objects and vice versa
            if (valIsObject && varIsObject)
            {
                return false;
            }
            // object can be assigned to void pointer
            if (varType == 20 && valIsObject)
            {
                return false;
            }
            return valIsObject ^ varIsObject;
        }

        /// <summary>
        /// Requires ResultVar to be set and the basic block to be a BasicBlock. When the associated
        /// node is an expression, the value must also be a ValueDomain, because of the cast before
        /// setSymbolicValue.
        /// </summary>
        public void setResultValue(AptValueDomain val)
        {
            AptValueDomain newVal = val;
            IVar retVar = myResult;

            // A mismatch is only reported, and only in debug mode; the value is still stored. The
            // check runs on the value as passed, before the no-value replacement below.
            if (isBadAssignment(retVar, newVal))
            {

                if (ErrorLog.debug)
                {
                    int valType = newVal.ValueType;
                    int varType = retVar.ValueType;
                    // Each type is labelled as its field name plus the number, or as just the
                    // number when no field has that value.
                    String valTypeText = (String) ourAptDomainTypes[valType];
                    if (valTypeText == null)
                    {
                        valTypeText = "" + valType;
                    }
                    else
                    {
                        valTypeText = valTypeText + " (" + valType + ")";
                    }
                    if (val is ValueDomain)
                    {
                        AptObject apt = this.AptObject;
                        valTypeText = valTypeText + " "
                         + ((ValueDomain) val).printBrief(apt.Language);
                    }
                    String varTypeText = (String) ourAptDomainTypes[varType];
                    if (varTypeText == null)
                    {
                        varTypeText = "" + varType;
                    }
                    else
                    {
                        varTypeText = varTypeText + " (" + varType + ")";
                    }

                    if (retVar is Var)
                    {
                        varTypeText = varTypeText + " "
                         + ((Var) retVar).printBrief();
                    }
                    String msg = "Bad var assignment:\n  var type=" + varTypeText
                     + "\n  val type=" + valTypeText
                     + "\n  expression=" + this.printBrief();
                    ErrorLog.log(1, msg);
                }
            }

            // I do not allow NO-Value to be assigned
            if (val.ValueType == 0)
            {
                // The default is chosen from the result variable's value type, so the block, the
                // symbolic value and resultValuas all receive a value of the variable's own kind.
                val = ValueDomain.getDefault(retVar.ValueType, null);
            }
            ((BasicBlock)myBasicBlock).setCurrentValue(myResult, val);

            AptObject aptVal = AptObject;
            if (aptVal is AptExpression)
            {
                ((ValueDomain)val).setSymbolicValue((AptExpression)aptVal);
            }

            resultValuas = val;
        }

        internal AptValueDomain getResultValue()
        {
            // Reads what the basic block currently holds for the result variable, rather than the
            // cached resultValuas.
            return ((BasicBlock)myBasicBlock).getCurrentValue(myResult);
        }
        public int backEndType()
        {
            return backEndTypas;
        }

        /** 
         * Calls constrain method of the defining tuple if the operand is a temporary
         * variable in SSA form.
         */
        protected internal static void constrainOperand(IVar op, AptValueDomain val,
         ConstraintCollection coll)
        {
            // A temporary passes the constraint to the tuple that defined it, and the cast
            // requires that tuple to be an ExprTuple. A void variable takes no constraint. Any
            // other variable has the value pushed into the collection directly.
            switch (op.VariableKind)
            {
                case IVar_Fields.TEMPORARY:
                    {
                        ExprTuple tuple = (ExprTuple) ((ITempVariable) op).sourceTuple();
                        tuple.constrain(val, coll);
                        break;
                    }
                case IVar_Fields.VOID:
                    {
                        break;
                    }
                default:
                    {
                        coll.push(op, val);
                        break;
                    }
            }
        }

        ///*************************************************************
        /// Function: voidValues()
        /// Description: If any of operand value is <<VOI>>, sets the result
        //               as void (<<VOI>>). This propagates any <<VOI>> to previous
        //               tuples such as invoke.
        //               If the operands are empty, sets the empty result. 
        protected internal bool voidValues()
        {
            bool someOperandEmpty = false;
            bool someOperandVoid = false;
            int operNum = this.nOperands();
            // Operands are scanned from last to first, and those with no value yet are skipped. A
            // void operand outranks an empty one, so one void operand and one empty operand yield
            // the bad domain.
            while (--operNum >= 0)
            {
                AptValueDomain operVal = this.operandValue(operNum);
                if (operVal == null)
                {
                    continue;
                }
                if (operVal.ValueType == 0)
                    someOperandVoid = true;
                else if (operVal.isEmpty())
                    someOperandEmpty = true;
            }
            if (someOperandVoid)
            {
                this.setResultValue(BadDomain.getInstance());
                return true;
            }
            else if (someOperandEmpty)
            {
                // The empty result is built from this tuple's back-end type and its front-end type
                // reference.
                this.setResultValue(ValueDomain.getEmpty(backEndTypas, TypeReference));
                return true;
            }
            else
                return false;
        }
        ///*************************************************************
        /// Function: goodResult()
        /// Description: Used for constraining. Returns if a method call 
        // 			           tuple resulted in void or empty operand
        //                 no constraining can be performed.

        protected internal bool goodResult()
        {
            return (this.resultValue() != null
             && this.resultValue().ValueType != 0);
        }

        /// <summary>
        /// Both constructors clear the used flag that the base constructor sets, so an expression
        /// tuple starts unused and its APT node's bit is cleared too. This one takes the back-end
        /// type as given; the next derives it from the expression's type through
        /// ValueTable.translateType.
        /// </summary>
        protected internal ExprTuple(int backEndTypeValue, ITuple prevTuple, AptObject associatedObject) : base(prevTuple, associatedObject)
        {
            backEndTypas = backEndTypeValue;
            setAsUnused();
        }

        protected internal ExprTuple(ITuple prevTuple, AptExpression associatedObject) : base(prevTuple, associatedObject)
        {
            backEndTypas = ValueTable.translateType(associatedObject.Type);
            setAsUnused();
        }

        // get interface fields in a hashmap
        private static Hashtable getInterfaceFields(Type c)
        {
            Hashtable ifcs = new Hashtable();
            FieldInfo[] ff = c.GetFields(
                System.Reflection.BindingFlags.Public 
                | System.Reflection.BindingFlags.Static 
                | System.Reflection.BindingFlags.NonPublic 
                | System.Reflection.BindingFlags.Instance 
                | System.Reflection.BindingFlags.DeclaredOnly);
            for (int i = 0; i < ff.Length; i++)
            {
                try
                {
                    int value = (int)ff[i].GetValue(c);
                    ifcs[value] = ff[i].Name;
                }
                catch (ArgumentException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            return ifcs;
        }

        public abstract void constrain(AptValueDomain val, ConstraintCollection coll);
    }
}
