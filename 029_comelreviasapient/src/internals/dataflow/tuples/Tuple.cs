/*
 * Forms the common base of flow-graph tuples: each sits in a doubly linked list through prev and
 * next and belongs to a basic block. Each carries its operands together with parallel arrays of
 * operand value domains and per-operand lists of symbolic-value variables. Subclasses create the
 * operand array through setupOperand or setupOperands before anything else, since both parallel
 * arrays are sized from it. propagateValues then reads operand values through updateOperandValue.
 * A bit mask tracks the used and assert-generated flags, and the used flag is mirrored onto the
 * associated APT node.
 */
using System;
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
    public abstract class Tuple : ReferenceToApt, ITuple
    {
        /// <summary>
        /// Bit flags kept in mask; the constructor starts every tuple with only TUPLE_IS_USED set.
        /// </summary>
        private const int TUPLE_IS_USED = 1;
        private const int ASSERT_GENERATED = 2;
        private int tupleId;
        /// <summary>
        /// Links of the doubly linked tuple list; null at either end of the list and after
        /// removeFromList.
        /// </summary>
        private Tuple prev;
        private Tuple next;
        protected internal IBasicBlock myBasicBlock;
        protected internal IVal[] myOperands;
        /// <summary>
        /// One value domain per operand, index-parallel to myOperands and allocated on the first
        /// updateOperandValue call.
        /// </summary>
        private AptValueDomain[] operandValuas;
        /// <summary>
        /// For each operand, a list of distinct variables added through addOperandSymbolicValue.
        /// The outer array and each inner entry stay null until a first variable is added, and
        /// clearOperandsSymbolicValues drops them all.
        /// </summary>
        private IVar[][] operandsSymbolicValuas;
        private int mask;
        public abstract int Code
        {
            get;
        }

        public ITuple Next
        {
            get
            {
                return next;
            }
        }
        public ITuple Prev
        {
            get
            {
                return prev;
            }
        }
        public bool Used
        {
            get
            {
                return (mask & TUPLE_IS_USED) != 0 ? true : false;
            }
        }
        /// <summary>
        /// True only for an expression node that reports itself constant; any other node type, or
        /// no node, gives false.
        /// </summary>
        public bool Constant
        {
            get
            {
                AptObject obj = AptObject;
                if (obj is AptExpression)
                    return ((AptExpression) obj).Constant;
                else
                    return false;
            }
        }

        public bool AssertGenerated
        {
            get
            {
                return (mask & ASSERT_GENERATED) != 0 ? true : false;
            }
        }

        public virtual IBasicBlock BasicBlock
        {
            set
            {
                myBasicBlock = value;
            }
        }

        public virtual AptType TypeReference
        {
            get
            {
                return null;
            }
        }

        public abstract ITuple[] targets();

        public IVal[] operands()
        {
            return myOperands;
        }
        /// <summary>
        /// Returns zero when no operands were set up, so loops bounded by it do nothing in that
        /// case.
        /// </summary>
        public int nOperands()
        {
            if (myOperands == null)
                return 0;
            else
                return myOperands.Length;
        }
        public IVal operand(int operandNumber)
        {
            return myOperands[operandNumber];
        }
        public AptValueDomain[] operandValues()
        {
            return operandValuas;
        }
        public AptValueDomain operandValue(int operandNumber)
        {
            return operandValuas[operandNumber];
        }
        public IVar[][] operandsSymbolicValues()
        {
            return operandsSymbolicValuas;
        }
        public IVar[] operandSymbolicValues(int operandNumber)
        {
            if (operandsSymbolicValuas == null)
                return null;
            else
                return operandsSymbolicValuas[operandNumber];
        }
        /// <summary>
        /// Matching is by reference. A non-variable or a void variable never matches; otherwise v
        /// matches when it is the operand itself or appears in that operand's symbolic list.
        /// </summary>
        public bool hasSymbolicValue(IVal v, int operandNumber)
        {
            if (!(v is IVar))
                return false;
            else if (((IVar) v).VariableKind == IVar_Fields.VOID)
                return false;
            else if (v == myOperands[operandNumber])
                return true;
            else
            {
                IVar[] opers = operandSymbolicValues(operandNumber);
                if (opers != null)
                {
                    for (int i = 0; i < opers.Length; i++)
                    {
                        if (v == opers[i])
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        public IVar operandSymbolicValue(int operandNumber, int valueNumber)
        {
            if (operandsSymbolicValuas == null || operandsSymbolicValuas[operandNumber] == null)
                return null;
            else
                return operandsSymbolicValuas[operandNumber][valueNumber];
        }
        /// <summary>
        /// Returns false when the variable is already listed for that operand and true when it was
        /// added; each addition copies the list into an array one longer. For example, with [a]
        /// stored for operand 0, adding b gives [a, b] and returns true, while adding a again
        /// returns false.
        /// </summary>
        public bool addOperandSymbolicValue(IVar val, int operandNumber)
        {
            if (operandsSymbolicValuas == null)
            {
                // Sized from myOperands, so the operands must be set up before any symbolic value
                // is added.
                operandsSymbolicValuas = new IVar[myOperands.Length][];
            }

            if (operandsSymbolicValuas[operandNumber] == null)
            {
                operandsSymbolicValuas[operandNumber] = new IVar[1];
                operandsSymbolicValuas[operandNumber][0] = val;
            }
            else
            {
                IVar[] opers = operandsSymbolicValuas[operandNumber];
                // Search the current value of the new variable
                // in the symbolic value array
                for (int i = 0; i < opers.Length; i++)
                {
                    if (opers[i] == val)
                    {
                        return false;
                    }
                }
                // The current values hasn't been found!
                // Create the new symbolic value array
                IVar[] newOpers = new IVar[opers.Length + 1];
                for (int i = 0; i < opers.Length; i++)
                {
                    newOpers[i] = opers[i];
                }
                newOpers[opers.Length] = val;
                operandsSymbolicValuas[operandNumber] = newOpers;
            }

            return true;
        }
        public void clearOperandsSymbolicValues()
        {
            operandsSymbolicValuas = null;
        }
        public IBasicBlock basicBlock()
        {
            return myBasicBlock;
        }
        /// <summary>
        /// Splices this tuple between prevTuple and its current successor, updating the links on
        /// both neighbours. prevTuple must be a Tuple, since its next field is written directly.
        /// </summary>
        public void insertAfter(ITuple prevTuple)
        {
            prev = (Tuple) prevTuple;
            next = (Tuple)prev.Next;
            prev.next = this;
            if (next != null)
            {
                next.prev = this;
            }
        }
        /// <summary>
        /// Joins the two neighbours to each other and detaches this tuple; either neighbour may be
        /// missing, and on an unlinked tuple nothing changes.
        /// </summary>
        public void removeFromList()
        {
            if (prev != null)
            {
                prev.next = next;
            }
            if (next != null)
            {
                next.prev = prev;
            }
            next = null;
            prev = null;
        }

        /// <summary>
        /// Builds a one-line label: class name and id, the expression's type name when the node is
        /// an expression, then the node's class and its underlying object.
        /// </summary>
        public override String ToString()
        {
            AptObject astObject = AptObject;
            String retVal = getClassName(this) + " #" + tupleId;
            if (astObject != null)
            {
                if (astObject is AptExpression)
                {
                    AptExpression expr = (AptExpression)astObject;
                    retVal += " type[" + ((expr.Type == null) ? null : expr.Type.getTypeName(expr.Language))
                     + "]";
                }
                retVal = retVal + " " + getClassName(astObject)
                    + " <" + astObject.getUnderlyingObject() + ">";
            }
            else
            {
                retVal += "### astObject == null !!!###";
            }
            return retVal;
        }

        /// <summary>
        /// Keeps only the text after the last dot, so "a.b.AddressOfTuple" becomes
        /// "AddressOfTuple".
        /// </summary>
        private static String getClassName(Object tuple)
        {
            String retVal = tuple.GetType().FullName;
            retVal = retVal.Substring(retVal.LastIndexOf('.') + 1);
            return retVal;
        }

        public virtual String printBrief()
        {
            StringBuilder sb = new StringBuilder();
            AptObject astObject = AptObject;
            // Compose the header line
            sb.Append("Tuple #" + tupleId + " runtime type =");
            int line = 0;
            String file = "???";
            if (astObject != null)
            {
                if (astObject is AptExpression)
                {
                    AptExpression expr = (AptExpression)astObject;
                    if (expr.Type != null)
                        sb.Append(" " + expr.Type.getTypeName(expr.Language));
                    else
                    {
                        sb.Append("### astObject has null Runtime type !!!###");
                    }
                }
                else
                {
                    sb.Append("[no value]");
                }
                AptPosition pos = astObject.Position;
                if (pos != null)
                {
                    line = pos.StartLine;
                    file = pos.FilePath;
                }
            }
            else
            {
                sb.Append("### astObject == null !!!###");
            }

            sb.Append(" prev =" + ((prev == null) ? -1
             : prev.getTupleId()) + " next =" + ((next == null) ? -1
             : next.getTupleId()) + " at line " + line + " file = " + file + "\n");
            // hasSideEffect is virtual, so the side-effect flag shown follows the subclass's rule.
            sb.Append("Code = " + Code			// virtual function to identify the tuple
             + " (" + mnemo()		// virtual function to print the tuple's mnemo
             + ") used = " + Used + " side effect = " + hasSideEffect()
             + "\n");

            // Compose the Operands string
            sb.Append(printValues(myOperands, "Operands:"));

            // Compose the Operands Values String
            sb.Append(printValues(operandValuas, "Operands Values"));

            // Compose the Symbolic Values String
            if (operandsSymbolicValuas != null)
            {
                sb.Append("Operands Symbolic Values:\n");
                for (int i = 0; i < operandsSymbolicValuas.Length; i++)
                {
                    IVar[] ops = operandsSymbolicValuas[i];
                    sb.Append(" . For operand[" + i + "] ");
                    if (ops != null)
                    {
                        for (int j = 0; j < ops.Length; j++)
                        {
                            if (j != 0)
                                sb.Append(",");
                            if (ops[j] != null)
                                sb.Append(((Var) ops[j]).printBrief());
                            else
                                sb.Append("########### NULL  " + j + " VALUE !\n");
                        }
                        sb.Append("\n");
                    }
                    else
                    {
                        sb.Append("<EMPTY>\n");
                    }
                }
                sb.Append("\n");
            }
            return sb.ToString();
        }

        private static String printValues(IVal[] val, String text)
        {
            StringBuilder sb = new StringBuilder();
            if (val != null)
            {
                sb.Append(text + "\n");
                for (int i = 0; i < val.Length; i++)
                {
                    if (i != 0)
                        sb.Append(",");
                    if (val[i] != null)
                    {
                    }
                    else
                    {
                        sb.Append("########### NULL OPERAND " + i + "\n");
                    }
                }
                sb.Append("\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Values print in the associated node's language, or with language 32 when there is no
        /// node. A null entry prints a marker naming its index.
        /// </summary>
        private String printValues(AptValueDomain[] val, String text)
        {
            AptObject astObject = AptObject;
            StringBuilder sb = new StringBuilder();
            if (val != null)
            {
                sb.Append(text + "\n");

                for (int i = 0; i < val.Length; i++)
                {
                    if (i != 0)
                        sb.Append(",");
                    if (val[i] != null)
                    {
                        sb.Append(val[i].printBrief(((astObject != null) ? astObject.Language : 32)));
                    }
                    else
                    {
                        sb.Append("########### NULL OPERAND " + i + "\n");
                    }
                }
                sb.Append("\n");
            }
            return sb.ToString();
        }

        public int getTupleId()
        {
            return tupleId;
        }
        public virtual bool hasSideEffect()
        {
            return false;
        }

        public abstract ITuple getTarget(int targetNumber);

        public abstract IVar result();
        public abstract AptValueDomain resultValue();

        /// <summary>
        /// With no values recorded, the answer depends on the operands alone: true only when there
        /// are no operands at all. Otherwise every recorded value must be non-null and constant.
        /// For example, two operands where only operand 0 has been read give false, because entry 1
        /// is still null.
        /// </summary>
        public bool allOperandValuesAreConstant()
        {
            if (operandValuas != null)
            {
                for (int i = 0; i < operandValuas.Length; i++)
                {
                    if (operandValuas[i] == null || !operandValuas[i].Constant)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return (myOperands == null) ? true : false;
            }
            return true;
        }
        /// <summary>
        /// Clears the used state in two places: bit 16 on the APT node, skipped when there is no
        /// node, and the TUPLE_IS_USED bit in mask.
        /// </summary>
        public void setAsUnused()
        {
            // mark it in the APT also: 
            AptObjectImpl impl = (AptObjectImpl)AptObject; // the APTObjectImpl
            if (impl != null)
            // object could have been deleted due to constant folding
            {
                impl.clearBits(16);
            }

            mask &= (~TUPLE_IS_USED);
        }

        /// <summary>
        /// Counterpart of setAsUnused: sets 16 through the node's Bits property when a node exists,
        /// then sets the used bit in mask.
        /// </summary>
        public void setAsUsed()
        {
            // mark it in the APT also: 
            AptObjectImpl impl = (AptObjectImpl)AptObject; // the APTObjectImpl
            if (impl != null)
            // can be deleted by the optimization !
            {
                impl.Bits = 16;
            }
            mask |= TUPLE_IS_USED;
        }
        public void setAsAssertGenerated()
        {
            mask |= ASSERT_GENERATED;
        }

        public abstract bool isTarget();

        public abstract bool transfersControl();

        public void setTupleId(int idValue)
        {
            tupleId = idValue;
        }

        public abstract String mnemo();

        public abstract void propagateValues();

        public virtual IVar getRealVariable(IVar var)
        {
            return var;
        }

        public virtual void computeConstraints(ConstraintTable table)
        {
            // by default we don't do anything
        }

        /// <summary>
        /// Marks the basic block of the following tuple reachable; the last tuple in the list marks
        /// nothing.
        /// </summary>
        public virtual void markReachableBlocks()
        {
            ITuple nextTuple = this.Next;
            if (nextTuple != null)
            {
                nextTuple.basicBlock().setAsReachable();
            }
        }

        /// <summary>
        /// A Var operand of kind 1 is read from the basic block's current values, falling back to
        /// the variable's default domain when the block holds none. Any other operand, including a
        /// non-Var of kind 1 (logged in debug mode), is cast to a value domain itself. The result
        /// is cached in operandValuas and returned. This requires the operands to be set up and the
        /// block to be a BasicBlock.
        /// </summary>
        protected internal AptValueDomain updateOperandValue(int operandNumber)
        {
            IVal operandVal = operand(operandNumber);
            AptValueDomain operandValue = null;
            if (operandVal.ValueKind == 1)
            {
                if (operandVal is Var)
                {
                    // this is most likely a read from a source variable
                    // as it is the only left-over variable in the DFG
                    Var var = (Var)operandVal; // here is our variable
                    // here we get the value of the operand
                    operandValue = ((BasicBlock)myBasicBlock).getCurrentValue(var);

                    // if the variable value was not defined, we create a default value
                    if (operandValue == null)
                    {
                        operandValue = var.defaultDomain();
                    }
                }
                else
                {
                    if (ErrorLog.debug)
                    {
                        ErrorLog.log(1, "IVal doesn't instance of Var:" + operandVal.GetType().FullName);
                    }
                    operandValue = (AptValueDomain)operandVal;
                }
            }
            else
            {
                // this is a symbolic value define by the tuple - read it
                operandValue = (AptValueDomain)operandVal;
            }
            if (operandValuas == null)
            {
                operandValuas = new AptValueDomain[myOperands.Length];
            }
            operandValuas[operandNumber] = operandValue;

            return operandValue;
        }

        /// <summary>
        /// Stores the given value as the operand's cached value directly, without reading the basic
        /// block.
        /// </summary>
        protected internal AptValueDomain updateOperandValue(int operandNumber,
         AptValueDomain val)
        {
            if (operandValuas == null)
            {
                operandValuas = new AptValueDomain[myOperands.Length];
            }
            operandValuas[operandNumber] = val;

            return val;
        }

        /// <summary>
        /// Both setup methods replace the operand array outright and leave operandValuas and the
        /// symbolic lists untouched.
        /// </summary>
        protected internal void setupOperands(IVal leftOperand, IVal rightOperand)
        {
            myOperands = new IVal[] { leftOperand, rightOperand };
        }

        protected internal void setupOperand(IVal operandVal)
        {
            myOperands = new IVal[] { operandVal };
        }

        /// <summary>
        /// A null prevTuple starts a new list containing only this tuple; otherwise the tuple is
        /// linked in right after prevTuple. New tuples start marked used, and ExprTuple's
        /// constructors then clear that mark.
        /// </summary>
        protected internal Tuple(ITuple prevTuple, AptObject associatedObject) : base(associatedObject)
        {
            if (prevTuple == null)
            {
                prev = null;
                next = null;
            }
            else
            {
                insertAfter(prevTuple);
            }
            mask = TUPLE_IS_USED;
        }
    }
}
