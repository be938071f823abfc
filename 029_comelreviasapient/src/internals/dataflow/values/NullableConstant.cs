/*
 * Models a nullable value that is known exactly during dataflow analysis: either null or one
 * wrapped constant domain (integral, floating-point, boolean or other). build turns a boxed
 * runtime value into that wrapped domain, and the constructor stores it both here and in the
 * NullableDomain base. Each operator override folds two constants: a null operand gives a null
 * result, matching inner domains are handed to their own operator and the result is rewrapped with
 * compileType, and any other case defers to the base class. isValueEquals is the shared value test
 * behind intersect0, join0 and equals0.
 */
namespace com.elrevia.sapient.internals.dataflow.values
{
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptBooleanDomain = com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptFloatingPointDomain = com.elrevia.sapient.dataflow.values.AptFloatingPointDomain;
	using AptIntegralDomain = com.elrevia.sapient.dataflow.values.AptIntegralDomain;
	using AptNullableDomain = com.elrevia.sapient.dataflow.values.AptNullableDomain;
	using AptObjectDomain = com.elrevia.sapient.dataflow.values.AptObjectDomain;
	using AptObjectConstant = com.elrevia.sapient.dataflow.values.AptObjectConstant;
	using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;

	/// <summary>
	/// Represents a constant nullable domain.
	/// </summary>
	public class NullableConstant : NullableDomain, AptObjectConstant
	{
		/// <summary>
		/// The wrapped constant, or null when this constant is the null value; it is set once in
		/// the constructor and is what ValDomain and Value return.
		/// </summary>
		private AptValueDomain val;

		/// <summary>
		/// Always true, so peers that check domain.Constant take their exact-folding paths when
		/// they meet this class.
		/// </summary>
		public override bool Constant
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the wrapped AptValueDomain rather than a boxed primitive, so callers reading it
		/// through AptObjectConstant receive a domain object, or null for the null constant.
		/// </summary>
		public object Value
		{
			get
			{
				return ValDomain;
			}
		}

		/// <summary>
		/// Overridden to return the local field, so the value-comparison and arithmetic code below
		/// reads the domain given to the constructor.
		/// </summary>
		public override AptValueDomain ValDomain
		{
			get
			{
				return val;
			}
		}

      /// <summary>
      /// The first base argument depends only on whether val is null; type is expected to be the
      /// nullable type whose first template parameter is the underlying type, as build assumes.
      /// </summary>
      public NullableConstant(AptType type, AptValueDomain val)
         : base(val == null ? 5 : 10, type, val)
		{
			this.val = val;
		}

		/// <summary>
		/// Creates a constant from a boxed value. A null val, an underlying Kind not listed, or a
		/// boxed value whose runtime type does not match its case all leave v null, so the result
		/// is the null constant rather than an error.
		/// </summary>
		public static NullableConstant build(AptType type, object val)
		{
			AptValueDomain v = null;

			// The Kind switch only runs for non-null values; build(type, null) goes straight to a
			// null constant, which is how the operators below produce a null result.
			if (val != null)
			{
				// The underlying type is read from the first template parameter, so a type with no
				// template parameters throws here. Each case wraps its value only when the boxed
				// value has exactly the matching primitive type; an int boxed under a long case is
				// not widened and yields null.
				switch (((AptType)type.getTemplateParameters()[0]).Kind)
				{
                    case 1:
						if (val is sbyte)
						{
							v = new I1Constant((sbyte)((sbyte?)val));
						}
						break;
					case 3:
						if (val is short)
						{
							v = new I2Constant((short)((short?)val));
						}
						break;
					case 9:
						if (val is char)
						{
							v = new CharConstant((char)((char?)val));
						}
						break;
					case 5:
						if (val is int)
						{
							v = new I4Constant((int)((int?)val));
						}
						break;
					case 7:
						if (val is long)
						{
							v = new I8Constant((long)((long?)val));
						}
						break;
					case 11:
						if (val is double)
						{
							v = new DoubleConstant((double)((double?)val));
						}
						break;
					case 10:
						if (val is float)
						{
							v = new FloatConstant((float)((float?)val));
						}
						break;
					case 13:
						if (val is bool)
						{
							v = BooleanConstant.forValue((bool)((bool?)val));
						}
						break;
				}
			}

			// Even when no case matched, a NullableConstant is still returned, holding a null
			// inner domain.
			return new NullableConstant(type, v);
		}

		/// <summary>
		/// Intersecting with a constant of equal value returns this instance unchanged; any other
		/// domain is narrowed by the base rule.
		/// </summary>
		internal override AptObjectDomain intersect0(AptObjectDomain domain)
		{
			if (domain.Constant && isValueEquals(domain))
			{
				return this;
			}
			return base.intersect0(domain);
		}

		/// <summary>
		/// Joining two equal constants leaves the constant itself, so the join stays exact instead
		/// of being widened by the base rule.
		/// </summary>
		internal override AptValueDomain join0(AptObjectDomain domain)
		{
			if (domain.Constant && isValueEquals(domain))
			{
				return this;
			}
			return base.join0(domain);
		}

		/// <summary>
		/// Against any constant, equality is decided only by value; non-constant domains use the
		/// base comparison.
		/// </summary>
		internal override bool equals0(AptObjectDomain domain)
		{
			if (domain.Constant)
			{
				return isValueEquals(domain);
			}
			return base.equals0(domain);
		}

		/// <summary>
		/// Folds == when the other side is a constant. Null on both sides gives true and null on
		/// one side gives false, as with C# nullable equality; otherwise the inner domains are
		/// compared.
		/// </summary>
		public override AptBooleanDomain doEQ(AptObjectDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() && domain.containsNull())
				{
					return BooleanConstant.forTrue();
				}
				else if (containsNull() || domain.containsNull())
				{
					return BooleanConstant.forFalse();
				}

				// A constant that is not a NullableDomain falls through to base.doEQ after the
				// null checks.
				if (domain is NullableDomain)
				{
					NullableDomain null_dom = (NullableDomain) domain;
					AptValueDomain v1 = ValDomain;
					AptValueDomain v2 = null_dom.ValDomain;

					// For example, two constants wrapping integral domains for 3 and 3 are passed
					// to the integral doEQ, which decides the result.
					if (v1 is AptBooleanDomain && v2 is AptBooleanDomain)
					{
						return ((AptBooleanDomain)v1).doEQ((AptBooleanDomain)v2);
					}
					else if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
					{
						return ((AptIntegralDomain)v1).doEQ((AptIntegralDomain)v2);
					}
					else if (v1 is AptFloatingPointDomain && v2 is AptFloatingPointDomain)
					{
						return ((AptFloatingPointDomain)v1).doEQ((AptFloatingPointDomain)v2);
					}
					// Inner domains of different families, such as an integral against a boolean,
					// give the default boolean domain rather than a definite answer.
					return BooleanDomain.getDefault();
				}
			}
			return base.doEQ(domain);
		}

		/// <summary>
		/// Mirror of doEQ with the null results inverted: two nulls give false and exactly one null
		/// gives true.
		/// </summary>
		public override AptBooleanDomain doNE(AptObjectDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() && domain.containsNull())
				{
					return BooleanConstant.forFalse();
				}
				else if (containsNull() || domain.containsNull())
				{
					return BooleanConstant.forTrue();
				}
				if (domain is NullableDomain)
				{
					NullableDomain null_dom = (NullableDomain) domain;
					AptValueDomain v1 = ValDomain;
					AptValueDomain v2 = null_dom.ValDomain;

					if (v1 is AptBooleanDomain && v2 is AptBooleanDomain)
					{
						return ((AptBooleanDomain)v1).doNE((AptBooleanDomain)v2);
					}
					else if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
					{
						return ((AptIntegralDomain)v1).doNE((AptIntegralDomain)v2);
					}
					else if (v1 is AptFloatingPointDomain && v2 is AptFloatingPointDomain)
					{
						return ((AptFloatingPointDomain)v1).doNE((AptFloatingPointDomain)v2);
					}
					return BooleanDomain.getDefault();
				}
			}
			return base.doNE(domain);
		}

		/// <summary>
		/// Relational operators with a null operand are false, as in C# lifted comparisons. Pairs
		/// that are neither both integral nor both floating-point fall through to base.doGT here.
		/// </summary>
		public override AptBooleanDomain doGT(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return BooleanConstant.forFalse();
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return ((AptIntegralDomain)v1).doGT((AptIntegralDomain)v2);
				}
				else if (v1 is AptFloatingPointDomain && v2 is AptFloatingPointDomain)
				{
					return ((AptFloatingPointDomain)v1).doGT((AptFloatingPointDomain)v2);
				}
			}
			return base.doGT(domain);
		}

		/// <summary>
		/// Same folding as doGT, except that mismatched inner domains give the default boolean
		/// domain instead of reaching the base.
		/// </summary>
		public override AptBooleanDomain doLT(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return BooleanConstant.forFalse();
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return ((AptIntegralDomain)v1).doLT((AptIntegralDomain)v2);
				}
				else if (v1 is AptFloatingPointDomain && v2 is AptFloatingPointDomain)
				{
					return ((AptFloatingPointDomain)v1).doLT((AptFloatingPointDomain)v2);
				}
				return BooleanDomain.getDefault();
			}
			return base.doLT(domain);
		}

		/// <summary>
		/// Folds &lt;= with the same null and type rules as doLT.
		/// </summary>
		public override AptBooleanDomain doLE(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return BooleanConstant.forFalse();
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return ((AptIntegralDomain)v1).doLE((AptIntegralDomain)v2);
				}
				else if (v1 is AptFloatingPointDomain && v2 is AptFloatingPointDomain)
				{
					return ((AptFloatingPointDomain)v1).doLE((AptFloatingPointDomain)v2);
				}
				return BooleanDomain.getDefault();
			}
			return base.doLE(domain);
		}

		/// <summary>
		/// Folds &gt;= with the same null and type rules as doLT.
		/// </summary>
		public override AptBooleanDomain doGE(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return BooleanConstant.forFalse();
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return ((AptIntegralDomain)v1).doGE((AptIntegralDomain)v2);
				}
				else if (v1 is AptFloatingPointDomain && v2 is AptFloatingPointDomain)
				{
					return ((AptFloatingPointDomain)v1).doGE((AptFloatingPointDomain)v2);
				}
				return BooleanDomain.getDefault();
			}
			return base.doGE(domain);
		}

		/// <summary>
		/// Lifted arithmetic: a null operand gives a null result via build(compileType, null);
		/// otherwise matching numeric inner domains are added and the sum is rewrapped as a new
		/// constant of compileType.
		/// </summary>
		public override AptValueDomain doADD(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				// Both operands must be in the same numeric family; an integral plus a
				// floating-point inner domain is not folded here and goes to base.doADD.
				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return new NullableConstant(compileType, ((AptIntegralDomain)v1).doADD((AptIntegralDomain)v2));
				}
				else if (v1 is AptFloatingPointDomain && v2 is AptFloatingPointDomain)
				{
					return new NullableConstant(compileType, ((AptFloatingPointDomain)v1).doADD((AptFloatingPointDomain)v2));
				}
			}
			return base.doADD(domain);
		}

		/// <summary>
		/// Follows the doADD pattern for subtraction.
		/// </summary>
		public override AptValueDomain doSUB(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return new NullableConstant(compileType, ((AptIntegralDomain)v1).doSUB((AptIntegralDomain)v2));
				}
				else if (v1 is AptFloatingPointDomain && v2 is AptFloatingPointDomain)
				{
					return new NullableConstant(compileType, ((AptFloatingPointDomain)v1).doSUB((AptFloatingPointDomain)v2));
				}
			}
			return base.doSUB(domain);
		}

		/// <summary>
		/// Follows the doADD pattern for multiplication.
		/// </summary>
		public override AptValueDomain doMUL(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return new NullableConstant(compileType, ((AptIntegralDomain)v1).doMUL((AptIntegralDomain)v2));
				}
				else if (v1 is AptFloatingPointDomain && v2 is AptFloatingPointDomain)
				{
					return new NullableConstant(compileType, ((AptFloatingPointDomain)v1).doMUL((AptFloatingPointDomain)v2));
				}
			}
			return base.doMUL(domain);
		}

		/// <summary>
		/// Follows the doADD pattern for division; the inner domain's doDIV decides the folded
		/// result.
		/// </summary>
		public override AptValueDomain doDIV(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return new NullableConstant(compileType, ((AptIntegralDomain)v1).doDIV((AptIntegralDomain)v2));
				}
				else if (v1 is AptFloatingPointDomain && v2 is AptFloatingPointDomain)
				{
					return new NullableConstant(compileType, ((AptFloatingPointDomain)v1).doDIV((AptFloatingPointDomain)v2));
				}
			}
			return base.doDIV(domain);
		}

		/// <summary>
		/// Follows the doADD pattern for the remainder operation.
		/// </summary>
		public override AptValueDomain doMOD(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return new NullableConstant(compileType, ((AptIntegralDomain)v1).doMOD((AptIntegralDomain)v2));
				}
				else if (v1 is AptFloatingPointDomain && v2 is AptFloatingPointDomain)
				{
					return new NullableConstant(compileType, ((AptFloatingPointDomain)v1).doMOD((AptFloatingPointDomain)v2));
				}
			}
			return base.doMOD(domain);
		}

		/// <summary>
		/// Bitwise operators fold only integral inner domains; floating-point or boolean pairs go
		/// to the base class after the null check.
		/// </summary>
		public override AptValueDomain doBAND(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return new NullableConstant(compileType, ((AptIntegralDomain)v1).doBAND((AptIntegralDomain)v2));
				}
			}
			return base.doBAND(domain);
		}

		public override AptValueDomain doBOR(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return new NullableConstant(compileType, ((AptIntegralDomain)v1).doBOR((AptIntegralDomain)v2));
				}
			}
			return base.doBOR(domain);
		}

		public override AptValueDomain doBXOR(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return new NullableConstant(compileType, ((AptIntegralDomain)v1).doBXOR((AptIntegralDomain)v2));
				}
			}
			return base.doBXOR(domain);
		}

		/// <summary>
		/// Shift folding passes both integral domains to the inner doShiftLeft, with the right
		/// operand as the shift count.
		/// </summary>
		public override AptValueDomain doShiftLeft(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return new NullableConstant(compileType, ((AptIntegralDomain)v1).doShiftLeft((AptIntegralDomain)v2));
				}
			}
			return base.doShiftLeft(domain);
		}

		public override AptValueDomain doShiftRight(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return new NullableConstant(compileType, ((AptIntegralDomain)v1).doShiftRight((AptIntegralDomain)v2));
				}
			}
			return base.doShiftRight(domain);
		}

		public override AptValueDomain doUnsignedShiftRight(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
				{
					return new NullableConstant(compileType, ((AptIntegralDomain)v1).doUnsignedShiftRight((AptIntegralDomain)v2));
				}
			}
			return base.doUnsignedShiftRight(domain);
		}

		/// <summary>
		/// Unary operators need no second operand: a null constant stays null, and numeric inner
		/// values are transformed and rewrapped with compileType.
		/// </summary>
		public override AptValueDomain doNEG()
		{
			if (containsNull())
			{
				return build(compileType, null);
			}

			AptValueDomain v = ValDomain;

			if (v is AptIntegralDomain)
			{
				return new NullableConstant(compileType, ((AptIntegralDomain)v).doNEG());
			}
			else if (v is AptFloatingPointDomain)
			{
				return new NullableConstant(compileType, ((AptFloatingPointDomain)v).doNEG());
			}
			return base.doNEG();
		}

		/// <summary>
		/// Complement is folded only for integral values; other non-null inner domains go to
		/// base.doCOM.
		/// </summary>
		public override AptValueDomain doCOM()
		{
			if (containsNull())
			{
				return build(compileType, null);
			}

			AptValueDomain v = ValDomain;

			if (v is AptIntegralDomain)
			{
				return new NullableConstant(compileType, ((AptIntegralDomain)v).doCOM());
			}
			return base.doCOM();
		}

		/// <summary>
		/// Decrement folds integral and floating-point values the same way as doNEG.
		/// </summary>
		public override AptValueDomain doDEC()
		{
			if (containsNull())
			{
				return build(compileType, null);
			}

			AptValueDomain v = ValDomain;

			if (v is AptIntegralDomain)
			{
				return new NullableConstant(compileType, ((AptIntegralDomain)v).doDEC());
			}
			else if (v is AptFloatingPointDomain)
			{
				return new NullableConstant(compileType, ((AptFloatingPointDomain)v).doDEC());
			}
			return base.doDEC();
		}

		public override AptValueDomain doINC()
		{
			if (containsNull())
			{
				return build(compileType, null);
			}

			AptValueDomain v = ValDomain;

			if (v is AptIntegralDomain)
			{
				return new NullableConstant(compileType, ((AptIntegralDomain)v).doINC());
			}
			else if (v is AptFloatingPointDomain)
			{
				return new NullableConstant(compileType, ((AptFloatingPointDomain)v).doINC());
			}
			return base.doINC();
		}

		/// <summary>
		/// Nullable boolean AND: false dominates null. Traced cases: true &amp; null gives null,
		/// false &amp; anything gives false, null &amp; false gives false, null &amp; true gives
		/// null, true &amp; true gives true.
		/// </summary>
		public override AptValueDomain doAND(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				// Only both-null is settled here; a single null is resolved below, because the
				// non-null side may be false.
				if (containsNull() && domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				// When this constant holds false, the result is false whatever the other operand
				// holds.
				if (v1 is AptBooleanDomain)
				{
					if (((AptBooleanDomain)v1).containsTrue())
					{
						// Reached only when this holds true, so a null operand makes the result
						// null.
						if (domain.containsNull())
						{
							return build(compileType, null);
						}
						if (v2 is AptBooleanDomain)
						{
							if (((AptBooleanDomain)v2).containsTrue())
							{
								return new NullableConstant(compileType, BooleanConstant.forTrue());
							}
							else
							{
								return new NullableConstant(compileType, BooleanConstant.forFalse());
							}
						}
					}
					else
					{
						return new NullableConstant(compileType, BooleanConstant.forFalse());
					}
				}
				else if (v2 is AptBooleanDomain)
				{
					// This side is not boolean, which here means it holds null, so the other
					// side's value decides: true gives null and false gives false.
					if (((AptBooleanDomain)v2).containsTrue())
					{
						if (containsNull())
						{
							return build(compileType, null);
						}
					}
					else
					{
						return new NullableConstant(compileType, BooleanConstant.forFalse());
					}
				}
			}
			else
			{
				// With a non-constant operand the result is fixed only when this holds false,
				// which makes AND false whatever the other side may be.
				if (!containsNull())
				{
					AptValueDomain v1 = ValDomain;
					if (v1 is AptBooleanDomain)
					{
						if (((AptBooleanDomain)v1).containsFalse())
						{
							return new NullableConstant(compileType, BooleanConstant.forFalse());
						}
					}
				}
			}
			return base.doAND(domain);
		}

		/// <summary>
		/// Nullable boolean OR, the dual of doAND: true dominates null. true | null gives true,
		/// false | null gives null, null | true gives true.
		/// </summary>
		public override AptValueDomain doOR(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() && domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				// A true value here settles the result before the other operand is examined, even
				// when that operand is null.
				if (v1 is AptBooleanDomain)
				{
					if (((AptBooleanDomain)v1).containsTrue())
					{
						return new NullableConstant(compileType, BooleanConstant.forTrue());
					}
					if (domain.containsNull())
					{
						return build(compileType, null);
					}
					if (v2 is AptBooleanDomain)
					{
						if (((AptBooleanDomain)v2).containsTrue())
						{
							return new NullableConstant(compileType, BooleanConstant.forTrue());
						}
						else
						{
							return new NullableConstant(compileType, BooleanConstant.forFalse());
						}
					}
				}
				else if (v2 is AptBooleanDomain)
				{
					// This side holds null: a true operand still gives true, and a false one gives
					// null.
					if (((AptBooleanDomain)v2).containsTrue())
					{
						return new NullableConstant(compileType, BooleanConstant.forTrue());
					}
					if (containsNull())
					{
						return build(compileType, null);
					}
				}
			}
			else
			{
				// With a non-constant operand only a true value here fixes the result, since OR
				// with true is true for any operand.
				if (!containsNull())
				{
					AptValueDomain v1 = ValDomain;
					if (v1 is AptBooleanDomain)
					{
						if (((AptBooleanDomain)v1).containsTrue())
						{
							return new NullableConstant(compileType, BooleanConstant.forTrue());
						}
					}
				}
			}
			return base.doOR(domain);
		}

		/// <summary>
		/// XOR has no dominating value, so any null operand yields null; two booleans are folded by
		/// the inner doXOR.
		/// </summary>
		public override AptValueDomain doXOR(AptNullableDomain domain)
		{
			if (domain.Constant)
			{
				if (containsNull() || domain.containsNull())
				{
					return build(compileType, null);
				}

				AptValueDomain v1 = ValDomain;
				AptValueDomain v2 = domain.ValDomain;

				if (v1 is AptBooleanDomain && v2 is AptBooleanDomain)
				{
					return new NullableConstant(compileType, ((AptBooleanDomain)v1).doXOR((AptBooleanDomain)v2));
				}
			}
			return base.doXOR(domain);
		}

		/// <summary>
		/// Logical negation folds only boolean inner values; null stays null.
		/// </summary>
		public override AptValueDomain doNOT()
		{
			if (containsNull())
			{
				return build(compileType, null);
			}

			AptValueDomain v = ValDomain;

			if (v is AptBooleanDomain)
			{
				return new NullableConstant(compileType, ((AptBooleanDomain)v).doNOT());
			}
			return base.doNOT();
		}

		/// <summary>
		/// Value equality shared by intersect0, join0 and equals0. Two null inner domains count as
		/// equal by reference; otherwise equalsValue on the other side's inner domain decides.
		/// </summary>
		private bool isValueEquals(AptObjectDomain domain)
		{
			if (domain is NullableConstant)
			{
				NullableConstant const_dom = (NullableConstant) domain;

				// This reference check also covers the case where both inner domains are null,
				// which the equalsValue call below cannot handle.
				if (const_dom.ValDomain == ValDomain)
				{
					return true;
				}

				if (const_dom.ValDomain != null && ValDomain != null)
				{
					return const_dom.ValDomain.equalsValue(ValDomain);
				}
			}
			else if (domain is NullableDomain)
			{
				NullableDomain null_dom = (NullableDomain) domain;

				if (null_dom.ValDomain == ValDomain)
				{
					return true;
				}

				if (null_dom.ValDomain != null && ValDomain != null)
				{
					return null_dom.ValDomain.equalsValue(ValDomain);
				}
			}
			else if (domain.Null && !domain.mayBeNull())
			{
				// The other domain is a plain object domain that is definitely null and not merely
				// possibly null; it equals this constant only when this holds null, or holds an
				// object domain that is itself definitely null.
				if (ValDomain == null)
				{
					return true;
				}
				if (ValDomain is AptObjectDomain)
				{
					return ((AptObjectDomain)ValDomain).Null && !((AptObjectDomain)ValDomain).mayBeNull();
				}
			}

			return false;
		}

      /// <summary>
      /// Builds a short debug label: the null case and non-numeric, non-boolean values are labelled
      /// NullableConst, while the typed cases name their family and append the inner domain's own
      /// brief form.
      /// </summary>
      public override string printBrief(int language)
      {
         if (val == null)
         {
            return "NullableConst: null";
         }
         else if (val is AptIntegralDomain)
         {
				return "NullableConstant<Integral>: " + ((AptIntegralDomain)val).printBrief(language);
         }
         else if (val is AptFloatingPointDomain)
         {
				return "NullableConstant<FloatingPoint>: " + ((AptFloatingPointDomain)val).printBrief(language);
         }
         else if (val is AptBooleanDomain)
         {
            return "NullableConstant<Boolean>: " + ((AptBooleanDomain)val).printBrief(language);
         }
         // Reached for a non-null inner domain outside the three typed families, so only its
         // non-nullness is shown.
         return "NullableConst: non null";
      }
	}

}
