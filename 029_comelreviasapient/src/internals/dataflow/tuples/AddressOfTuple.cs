/*
 * Models taking the address of an operand: value propagation reads the single operand's value,
 * wraps that value's front-end type in a pointer type, and publishes a PointerDomain whose pointee
 * is the operand variable as the tuple's result.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
    public class AddressOfTuple : ExprTuple
    {
        public override int Code
        {
            get
            {
                return 70;
            }
        }
        public override String mnemo()
        {
            return "ADDRESS_OF";
        }

        public AddressOfTuple(IVal baseVal, ITuple prevTuple, AptExpression associatedObject) 
            : base(prevTuple, associatedObject)
        {
            setupOperand(baseVal);
        }

        public override void propagateValues()
        {
            AptValueDomain baseVal = updateOperandValue(0);
            AptType baseType = baseVal.frontEndType();
            AptType resultType = TypeReference;

            if (baseType != null)
            {
                // Rebuilds the operand type as a pointer over the same underlying APT object, with
                // the operand type as the pointed-to type. When the operand value has no front-end
                // type, null is passed on instead.
                baseType = new AptTypeImpl(AptObject_Fields.POINTER_TYPE,
                 baseType.getUnderlyingObject(), // that's the APT object
                 (AptDeclarationReference)null, // so no reference
                 baseType,
                  0);
            }

            AptValueDomain resultBase = ObjectDomain.build(10,
             resultType, baseType);

            PointerDomain resultVal = PointerDomain.getDomain(resultBase);
            // The 'as' cast leaves PointsTo null when the operand is not a variable.
            resultVal.PointsTo = operand(0) as IVar;

            setResultValue(resultVal);
        }

        public override void constrain(AptValueDomain val, ConstraintCollection coll)
        {

        }
    }
}
