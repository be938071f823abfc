/*
 * Models an AS conversion to a target type given at construction. propagateValues builds a domain
 * for the operand typed by that target, and constrain does nothing. The tuple's back-end type
 * selects one of three branches, and any other back-end type yields the BadDomain instance. Within
 * a branch, a null front-end type gives the target's default domain and a compatible type keeps
 * the operand's mask and symbolic value. An incompatible type gives a null-valued constant, or a
 * built domain with 4 OR-ed into its mask.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;


namespace com.elrevia.sapient.internals.dataflow.tuples
{
	using AptBooleanDomain				= com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptExpression					= com.elrevia.sapient.apt.AptExpression;
	using AptIntegralDomain				= com.elrevia.sapient.dataflow.values.AptIntegralDomain;
	using AptNullableDomain				= com.elrevia.sapient.dataflow.values.AptNullableDomain;
	using AptObjectDomain				= com.elrevia.sapient.dataflow.values.AptObjectDomain;
	using AptType						= com.elrevia.sapient.apt.AptType;
	using AptValueDomain				= com.elrevia.sapient.dataflow.values.AptValueDomain;
	using ConstraintCollection			= com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
	using ITuple						= com.elrevia.sapient.dataflow.flowgraph.ITuple;
	using IVal							= com.elrevia.sapient.dataflow.flowgraph.IVal;
	
	public class AsTuple : ExprTuple
	{
		/// <summary>
		/// Set once by the constructor and returned by TypeReference.
		/// </summary>
		private AptType targetType;

		public override int Code
		{
			get
			{
				return (63);
			}
		}

		public override AptType TypeReference
		{
			get
			{
				return (targetType);
			}
		}

		public override String mnemo()
		{
			return ("AS");
		}

		public override void propagateValues()
		{
			AptValueDomain operand0 = updateOperandValue(0);
			AptValueDomain result = null;

			if (voidValues())
			{
				return;
			}

			// targ comes from TypeReference, which here returns targetType.
			AptType targ = TypeReference;

			// Branches 14 and 16 test compatibility with isDerivedFrom. Branch 15 uses
			// isAssignableTo and also carries an array length domain.
			switch (backEndType())
			{
				case 14:
					{
						if (operand0 is AptObjectDomain)
						{
							AptObjectDomain aod = (AptObjectDomain)operand0;
							AptType feType = aod.frontEndType();
							// A missing front-end type is taken as the null case and gives the
							// target's default object domain.
							if (feType == null) // NULL
							{
								result = ObjectDomain.getDefault(targ);
							}
							else if (feType.isDerivedFrom(targ))
							{
								// A constant keeps its value under the target type. Any other
								// domain keeps its mask and is built with the target and then the
								// operand's own type. Both forms then take the operand's symbolic
								// value.
								if (operand0 is AptObjectConstant)
								{
									result = new ObjectConstant(targ, ((AptObjectConstant)operand0).Value);
								}
								else
								{
									result = ObjectDomain.build(aod.getMask(), targ, feType);
								}
								((ObjectDomain)result).setSymbolicValue(aod.getSymbolicValue());
							}
							else
							{
								// A type not derived from the target gives a constant with a null
								// value, or a domain built with 4 OR-ed into the mask and the
								// target for both types. No symbolic value is copied here.
								if (operand0 is AptObjectConstant)
								{
									result = new ObjectConstant(targ, null);
								}
								else
								{
									result = ObjectDomain.build(aod.getMask() | 4, targ, targ);
								}
							}
						}
						else
						{
							result = ObjectDomain.getDefault(targ);
						}
						break;
					}
				case 16:
					{
						if (operand0 is AptObjectDomain)
						{
							AptObjectDomain aod = (AptObjectDomain)operand0;
							AptType feType = aod.frontEndType();
							if (feType == null) // NULL
							{
								// In this branch the null case uses StringDomain's default rather
								// than ObjectDomain's.
								result = StringDomain.getDefault(targ);
							}
							else if (feType.isDerivedFrom(targ))
							{
								if (operand0 is AptObjectConstant)
								{
									// The cast to String requires the constant's value to be a
									// string or null, or it throws.
									result = new StringConstant(targ, (String)((AptObjectConstant)operand0).Value);
								}
								else
								{
									result = ObjectDomain.build(aod.getMask(), targ, feType);
								}
								((ObjectDomain)result).setSymbolicValue(aod.getSymbolicValue());
							}
							else
							{
								if (operand0 is AptObjectConstant)
								{
									result = new StringConstant(targ, null);
								}
								else
								{
									result = ObjectDomain.build(aod.getMask() | 4, targ, targ);
								}
							}
						}
						else
						{
							result = StringDomain.getDefault(targ);
						}
						break;
					}
				case 15:
					{
						// This branch tests for the concrete ObjectDomain class, so any other
						// operand domain gets the target's default.
						if (operand0 is ObjectDomain)
						{
							ObjectDomain od = (ObjectDomain)operand0;
							AptType feType = od.frontEndType();
							if (feType == null) // NULL
							{
								result = ObjectDomain.getDefault(targ);
							}
							else if (feType.isAssignableTo(targ))
							{
								// The built domain carries the operand's array length domain, or
								// the default array-index domain when the operand has none.
								result = ObjectDomain.build(od.getMask(), targ, feType,
									od.arrayLengthDomain() == null ?
										IntegralDomain.defaultDomainForArrayIndex() :
										od.arrayLengthDomain());
								((ObjectDomain)result).setSymbolicValue(od.getSymbolicValue());
							}
							else
							{
								if (operand0 is AptObjectConstant)
								{
									result = new ObjectConstant(targ, null);
								}
								else
								{
									result = ObjectDomain.build(od.getMask() | 4, targ, targ,
										od.arrayLengthDomain() == null ?
											IntegralDomain.defaultDomainForArrayIndex() :
											od.arrayLengthDomain());
								}
							}
						}
						else
						{
							result = ObjectDomain.getDefault(targ);
						}
						break;
					}
				default:
					{
						result = BadDomain.getInstance();
						break;
					}
			} // End of switch on backend type
			setResultValue(result);
		} // End of method propagateValues

		/// <summary>
		/// No backward narrowing is done, so a known conversion result never restricts its operand.
		/// </summary>
		public override void constrain(AptValueDomain val, ConstraintCollection coll)
		{
			// Do nothing
		} // End of method constrain

		public AsTuple(IVal operandVal, AptType targetType, ITuple prevTuple, AptExpression associatedObject)
		: base(prevTuple, associatedObject)
		{
			setupOperand(operandVal);
			this.targetType = targetType;
		} //end of constructor
	} //end of class AsTuple
}
