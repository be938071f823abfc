/*
 * Tracks what a nullable primitive value may hold during dataflow analysis by pairing a nullness
 * mask, kept in the ObjectDomain base, with an optional inner value domain that is integral,
 * floating point or boolean. The lattice methods combine two masks bitwise and hand the inner
 * domains to their own equality, intersect and join methods. Comparisons first settle the cases
 * that nullness alone decides. They then ask the inner domains and return that answer only when a
 * possible null cannot change it; otherwise they return the default boolean domain. Arithmetic,
 * bitwise and logical operators return a null constant when an operand can only be null. Otherwise
 * they wrap the inner result in a new domain built from a combined mask, or return BadDomain when
 * the inner kinds do not match. Static helpers build default and empty domains, unwrapping a
 * nullable type and mapping its kind to a numeric code for ValueDomain.getDefault.
 */
using System;
using com.elrevia.sapient.apt;
using AptType = com.elrevia.sapient.apt.AptType;
namespace com.elrevia.sapient.internals.dataflow.values
{
	/// <summary>
	/// Each operation reads two pieces of state: the mask inherited from the base class and the
	/// inner domain in val. val may be null, so the lattice methods check it before use, and the
	/// kind tests elsewhere simply fail on it.
	/// </summary>
	public class NullableDomain:ObjectDomain, com.elrevia.sapient.dataflow.values.AptNullableDomain
	{
        /// <summary>
        /// Returns the stored inner domain itself. When it is null, every `is` test on it in this
        /// class is false, so the nullableAs* accessors return null and the operators fall through
        /// to their default or BadDomain branches.
        /// </summary>
        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain ValDomain
        {
            get
            {
                return val;
            }

        }
        /// <summary>
        /// Assigned only by the constructor and never reassigned in this class. The intersect and
        /// join results receive newly combined inner domains through new instances.
        /// </summary>
        private com.elrevia.sapient.dataflow.values.AptValueDomain val;

        /// <summary>
        /// A fixed code that does not depend on the mask or the inner domain.
        /// </summary>
        public override int ValueType
        {
            get
            {
                return 21;
            }
        }
		//====================================================================
		// Construction
		//====================================================================
		internal NullableDomain(int mask, AptType compileType, com.elrevia.sapient.dataflow.values.AptValueDomain val):base(mask, compileType, compileType)
		{
			// Stores the inner domain as given, with no copy and no null check. The base class
			// receives compileType for both of its type arguments.
			this.val = val;
		}
		
		/// <summary>
		/// Overwrites the nullness mask of this instance in place. The lattice and operator methods
		/// build new instances instead, so this is the only method here that changes an existing
		/// object, and every holder of a reference sees the change.
		/// </summary>
		public void  setMask(int mask)
		{
			this.mask = mask;
		}
		
		/// <summary>
		/// Returns null both when there is no inner domain and when the inner domain is of another
		/// kind, so a caller cannot tell those two cases apart from the result.
		/// </summary>
		public com.elrevia.sapient.dataflow.values.AptIntegralDomain nullableAsIntegral()
		{
			if (ValDomain is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
			{
				return (com.elrevia.sapient.dataflow.values.AptIntegralDomain) ValDomain;
			}
			else
                return null;				
		}


        /// <summary>
        /// Same pattern as nullableAsIntegral, for a floating point inner domain.
        /// </summary>
        public com.elrevia.sapient.dataflow.values.AptFloatingPointDomain nullableAsFloatingPoint()
        {
            if (ValDomain is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
            {
                return (com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)ValDomain;
            }
            else
                return null;			
        }
		
		/// <summary>
		/// Same pattern, for a boolean inner domain.
		/// </summary>
		public com.elrevia.sapient.dataflow.values.AptBooleanDomain nullableAsBoolean()
		{
			if (ValDomain is com.elrevia.sapient.dataflow.values.AptBooleanDomain)
			{
				return (com.elrevia.sapient.dataflow.values.AptBooleanDomain) ValDomain;
			}
			else
                return null;
		}
		/// <summary>
		/// The order of the checks matters. An empty argument is rejected before anything else, so
		/// it never compares equal, not even to another empty domain. The masks must then match
		/// exactly before the inner domains are consulted. An argument of any other domain kind is
		/// compared by the base class.
		/// </summary>
		internal override bool equals0(com.elrevia.sapient.dataflow.values.AptObjectDomain element)
		{
			if (element is NullableDomain)
			{
				NullableDomain d2 = (NullableDomain) element;
				
				// Tests emptiness only on the argument, not on this instance.
				if (d2.isEmpty())
					return false;
				if (mask != d2.mask)
					return false;
				
				// Two nullable domains with the same mask and no inner domain count as equal.
				if (ValDomain == null && d2.ValDomain == null)
					return true;
				// If this side has no inner domain but the argument has one, the two are unequal.
				if (ValDomain == null)
					return false;
				
				// Reached only when this side has an inner domain; the argument's inner domain is
				// passed to equalsValue as it is.
				return ValDomain.equalsValue(d2.ValDomain);
			}
			return base.equals0(element);
		}

		/// <summary>
		/// Builds the meet of two nullable domains: a new instance whose mask is the bitwise AND of
		/// the two masks and whose inner domain is the intersection of the two inner domains. If
		/// either side has no inner domain, or the argument is not a NullableDomain, the base class
		/// decides.
		/// </summary>
		internal override com.elrevia.sapient.dataflow.values.AptObjectDomain intersect0(com.elrevia.sapient.dataflow.values.AptObjectDomain domain)
		{
			if (domain is NullableDomain)
			{
				NullableDomain nullableDomain = ((NullableDomain) domain);
				if (ValDomain != null && nullableDomain.ValDomain != null)
				{
					int t_mask = domain.getMask();
					// A mask bit survives only if both sides have it. For example, masks 12 and 4
					// give 4, and masks 12 and 3 give 0.
					int m = mask & t_mask;
					// The compile type is taken from the argument, not from this instance.
					return new NullableDomain(m, domain.frontEndType(), ValDomain.intersect(nullableDomain.ValDomain));
				}
			}
			
			return base.intersect0(domain);
		}
		/// <summary>
		/// Builds the join of two nullable domains: a new instance whose mask is the bitwise OR of
		/// the two masks and whose inner domain is the join of the two inner domains. The type
		/// comes from the argument. Cases without two inner domains fall back to the base class.
		/// </summary>
		internal override com.elrevia.sapient.dataflow.values.AptValueDomain join0(com.elrevia.sapient.dataflow.values.AptObjectDomain domain)
		{
			if (domain is NullableDomain)
			{
				NullableDomain nullableDomain = (NullableDomain) domain;
				if (ValDomain != null && nullableDomain.ValDomain != null)
				{
					int t_mask = domain.getMask();
					// A mask bit survives if either side has it. For example, masks 5 and 8 give
					// 13, and masks 12 and 4 give 12.
					int m = mask | t_mask;
					return new NullableDomain(m, domain.frontEndType(), ValDomain.join(nullableDomain.ValDomain));
				}
			}
			
			return base.join0(domain);
		}
		//====================================================================
		public override com.elrevia.sapient.dataflow.values.AptBooleanDomain doEQ(com.elrevia.sapient.dataflow.values.AptObjectDomain domain)
		{
			// Three cases are decided by nullness alone. If both sides can only be null, null ==
			// null is true. If this side cannot be null but the other can only be null, the result
			// is false. If this side can only be null but the other cannot be null, the result is
			// also false. These shortcuts run before the type test below, so they also apply when
			// the argument is not a NullableDomain.
			if (!mayBeNonNull() && !domain.mayBeNonNull())
			{
				return BooleanConstant.forTrue();
			}
            if (!mayBeNull() && !domain.mayBeNonNull())
			{
				return BooleanConstant.forFalse();
			}
			if (!mayBeNonNull() && !domain.mayBeNull())
			{
				return BooleanConstant.forFalse();
			}
			if (domain is NullableDomain)
			{
				NullableDomain nullableDomain = (NullableDomain) domain;
				com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
				com.elrevia.sapient.dataflow.values.AptValueDomain d2 = nullableDomain.ValDomain;
                com.elrevia.sapient.dataflow.values.AptBooleanDomain test = null;
                // Inner domains are compared only when both sides hold the same kind. With mixed
                // kinds or a missing inner domain, test stays null and the method falls through to
                // the default boolean domain.
                if (d is com.elrevia.sapient.dataflow.values.AptBooleanDomain && d2 is com.elrevia.sapient.dataflow.values.AptBooleanDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d).doEQ((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d2);
                }
                else if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doEQ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2);
                }
                else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && d2 is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doEQ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d2);
                }
				// For example, suppose the inner domains can never be equal and this side cannot
				// be null. The result must then be false, because a non-null value differs from
				// both the other value and null. If both sides may be null, they could both be
				// null and compare equal, so the result stays indeterminate.
				if (test != null)
				{
					// A value comparison that can never be true stays false unless both sides
					// may be null. This check must come before the nullness check below.
					if (!test.mayBeTrue() && (!mayBeNull() || !domain.mayBeNull()))
						return test;
					// only if NULL possible
					if (!mayBeNull() && !domain.mayBeNull())
						return test;
					
				}
				// else indeterminate
				return BooleanDomain.getDefault();
			}
			// For a non-nullable operand that the nullness shortcuts did not settle, the base
			// class comparison is used.
			return base.doEQ(domain);
		}

		public override com.elrevia.sapient.dataflow.values.AptBooleanDomain doNE(com.elrevia.sapient.dataflow.values.AptObjectDomain domain)
		{
			// Mirrors the three shortcuts of doEQ with the answers inverted. Both sides null gives
			// false, and exactly one side known null with the other known non-null gives true.
			if (!mayBeNonNull() && !domain.mayBeNonNull())
			{
				return BooleanConstant.forFalse();
			}
            if (!mayBeNull() && !domain.mayBeNonNull())
			{
				return BooleanConstant.forTrue();
			}
			if (!mayBeNonNull() && !domain.mayBeNull())
			{
				return BooleanConstant.forTrue();
			}
			if (domain is NullableDomain)
			{
				NullableDomain nullableDomain = (NullableDomain) domain;
				com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
				com.elrevia.sapient.dataflow.values.AptValueDomain d2 = nullableDomain.ValDomain;
                com.elrevia.sapient.dataflow.values.AptBooleanDomain test = null;
                // Uses the same kind dispatch as doEQ, calling the inner doNE instead.
                if (d is com.elrevia.sapient.dataflow.values.AptBooleanDomain && d2 is com.elrevia.sapient.dataflow.values.AptBooleanDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d).doNE((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d2);
                }
                else if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doNE((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2);
                }
                else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && d2 is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doNE((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d2);
                }
				// Unlike doEQ, an inner test that can never be true is not returned early. If a
				// side may be null, null != value is true even when the values would be equal, so
				// the inner answer holds only when neither side may be null.
				if (test != null)
				{
					// only if NULL possible
					if (!this.mayBeNull() && !domain.mayBeNull())
						return test;
					
				}
				// else indeterminate
				return BooleanDomain.getDefault();
			}
			
			// Non-nullable operands that the shortcuts did not settle are compared by the base
			// class.
			return base.doNE(domain);
		}

		public virtual com.elrevia.sapient.dataflow.values.AptBooleanDomain doGT(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
		{
			// The test uses ||, not &&. If either operand can only be null, the result is false,
			// which matches the C# lifted relational operators: they return false whenever an
			// operand is null.
			if (!mayBeNonNull() || !domain.mayBeNonNull())
			{
				return BooleanConstant.forFalse();
			}

            // Only NullableDomain arguments reach the inner comparison; any other
            // AptNullableDomain gives the default boolean domain. Boolean inner domains have no
            // ordering branch, so they also end in the default.
            if (domain is NullableDomain)
            {
                com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
                com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
                com.elrevia.sapient.dataflow.values.AptBooleanDomain test = null;
                if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doGT((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2);
                }
                else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && d2 is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doGT((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d2);
                }
                if (test != null)
                {
                    // A test that can never be true is returned even when a null is possible. A
                    // null operand would also make the comparison false, so the answer cannot
                    // change. A test that may be true needs both sides to be non-null before it
                    // can stand.
                    if (!test.mayBeTrue())
                        return test;
                    // only if NULL possible
                    if (!mayBeNull() && !domain.mayBeNull())
                        return test;

                }
            }
            // else indeterminate
            return BooleanDomain.getDefault();
		}
		
		public virtual com.elrevia.sapient.dataflow.values.AptBooleanDomain doLT(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
		{
			// Same null rule as doGT: a null operand makes the ordering comparison false.
			if (!mayBeNonNull() || !domain.mayBeNonNull())
			{
				return BooleanConstant.forFalse();
			}

            // Same dispatch and return rules as doGT, using the inner doLT.
            if (domain is NullableDomain)
            {
                com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
                com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
                com.elrevia.sapient.dataflow.values.AptBooleanDomain test = null;
                if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doLT((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2);
                }
                else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && d2 is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doLT((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d2);
                }
                if (test != null)
                {
                    if (!test.mayBeTrue())
                        return test;
                    // only if NULL possible
                    if (!mayBeNull() && !domain.mayBeNull())
                        return test;

                }
            }

            // else indeterminate
            return BooleanDomain.getDefault();
		}
		
		
		public virtual com.elrevia.sapient.dataflow.values.AptBooleanDomain doLE(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
		{
			// Same null rule as doGT. Even two operands that are both null give false for
			// less-or-equal, just as C# gives false for null <= null.
			if (!mayBeNonNull() || !domain.mayBeNonNull())
			{
				return BooleanConstant.forFalse();
			}

            // Same dispatch and return rules as doGT, using the inner doLE.
            if (domain is NullableDomain)
            {
                com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
                com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
                com.elrevia.sapient.dataflow.values.AptBooleanDomain test = null;
                if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doLE((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2);
                }
                else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && d2 is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doLE((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d2);
                }
                if (test != null)
                {
                    if (!test.mayBeTrue())
                        return test;
                    // only if NULL possible
                    if (!mayBeNull() && !domain.mayBeNull())
                        return test;

                }
            }
			// else indeterminate
			return BooleanDomain.getDefault();
		}
		
		
		public virtual com.elrevia.sapient.dataflow.values.AptBooleanDomain doGE(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
		{
			// Same null rule as doGT and doLE.
			if (!mayBeNonNull() || !domain.mayBeNonNull())
			{
				return BooleanConstant.forFalse();
			}

            // Same dispatch and return rules as doGT, using the inner doGE.
            if (domain is NullableDomain)
            {
                com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
                com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
                com.elrevia.sapient.dataflow.values.AptBooleanDomain test = null;
                if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doGE((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2);
                }
                else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && d2 is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
                {
                    test = ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doGE((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d2);
                }
                if (test != null)
                {
                    if (!test.mayBeTrue())
                        return test;
                    // only if NULL possible
                    if (!mayBeNull() && !domain.mayBeNull())
                        return test;

                }
            }
            // else indeterminate
            return BooleanDomain.getDefault();
		}
		
		public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doADD(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
		{
			// If either operand can only be null, the sum can only be null, so the result is a
			// null constant of this instance's compile type. The check uses ||: one null-only
			// operand is enough.
			if (!mayBeNonNull() || !domain.mayBeNonNull())
			{
				// if no binding to NONNULL things, always produces NULL
				return NullableConstant.build(compileType, null);
			}
			
			com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
			com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                // Adds the inner domains only when both are integral or both are floating point.
                // The result is wrapped with the mask from buildBinaryMask and with this side's
                // compile type, not the argument's.
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doADD((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2));
            }
            else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && d2 is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doADD((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d2));
            }
			
			// Mixed or missing inner kinds, including boolean inner domains, give BadDomain.
			return BadDomain.getInstance();
		}
		
		
		public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doSUB(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
		{
			// Same null rule as doADD: one null-only operand makes the difference a null constant.
			if (!mayBeNonNull() || !domain.mayBeNonNull())
			{
				// if no binding to NONNULL things, always produces NULL
				return NullableConstant.build(compileType, null);
			}
			
			com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
			com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                // Wraps the inner difference the same way as doADD, with this side as the minuend.
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doSUB((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2));
            }
            else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && d2 is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doSUB((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d2));
            }
			
			return BadDomain.getInstance();
		}
		
		
		/// <summary>
		/// Same structure as doADD, using the inner doMUL.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doMUL(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
		{
			if (!mayBeNonNull() || !domain.mayBeNonNull())
			{
				// if no binding to NONNULL things, always produces NULL
				return NullableConstant.build(compileType, null);
			}
			
			com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
			com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doMUL((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2));
            }
            else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && d2 is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doMUL((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d2));
            }
			
			return BadDomain.getInstance();
		}
		
		
		public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doDIV(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
		{
			// Same null rule as doADD.
			if (!mayBeNonNull() || !domain.mayBeNonNull())
			{
				// if no binding to NONNULL things, always produces NULL
				return NullableConstant.build(compileType, null);
			}
			
			com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
			com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                // The inner doDIV receives the divisor as it is, and whatever it returns for a
                // divisor that may be zero is wrapped unchanged.
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doDIV((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2));
            }
            else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && d2 is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doDIV((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d2));
            }
			
			return BadDomain.getInstance();
		}
		
		
		public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doMOD(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
		{
			// Same null rule as doADD.
			if (!mayBeNonNull() || !domain.mayBeNonNull())
			{
				// if no binding to NONNULL things, always produces NULL
				return NullableConstant.build(compileType, null);
			}
			
			com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
			com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                // The inner doMOD result is wrapped like the other arithmetic results. As in
                // doDIV, the divisor is handed on unchanged.
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doMOD((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2));
            }
            else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && d2 is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doMOD((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d2));
            }
			
			return BadDomain.getInstance();
		}

        // ********************************************************************
        // INTEGRAL
        // ********************************************************************
        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doBAND(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
        {
            // The bitwise operators accept only integral inner domains. Floating point or boolean
            // inner domains give BadDomain, and boolean & is handled by doAND instead.
            if (!mayBeNonNull() || !domain.mayBeNonNull())
            {
                // if no binding to NONNULL things, always produces NULL
                return NullableConstant.build(compileType, null);
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                // Wrapped with the combined mask from buildBinaryMask and this side's compile
                // type.
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doBAND((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2));
            }

            return BadDomain.getInstance();
        }


        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doBOR(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
        {
            // Same null rule and integral-only restriction as doBAND.
            if (!mayBeNonNull() || !domain.mayBeNonNull())
            {
                // if no binding to NONNULL things, always produces NULL
                return NullableConstant.build(compileType, null);
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doBOR((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2));
            }

            return BadDomain.getInstance();
        }


        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doBXOR(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
        {
            // Same null rule and integral-only restriction as doBAND.
            if (!mayBeNonNull() || !domain.mayBeNonNull())
            {
                // if no binding to NONNULL things, always produces NULL
                return NullableConstant.build(compileType, null);
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doBXOR((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2));
            }

            return BadDomain.getInstance();
        }


        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doShiftLeft(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
        {
            // Same null rule as the other binary operators. The argument's inner domain serves as
            // the shift count.
            if (!mayBeNonNull() || !domain.mayBeNonNull())
            {
                // if no binding to NONNULL things, always produces NULL
                return NullableConstant.build(compileType, null);
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                // Both the value and the shift count must be integral.
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doShiftLeft((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2));
            }

            return BadDomain.getInstance();
        }


        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doShiftRight(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
        {
            // Same structure as doShiftLeft, using the inner doShiftRight.
            if (!mayBeNonNull() || !domain.mayBeNonNull())
            {
                // if no binding to NONNULL things, always produces NULL
                return NullableConstant.build(compileType, null);
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doShiftRight((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2));
            }

            return BadDomain.getInstance();
        }


        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doUnsignedShiftRight(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
        {
            // Same structure as doShiftLeft, using the inner doUnsignedShiftRight.
            if (!mayBeNonNull() || !domain.mayBeNonNull())
            {
                // if no binding to NONNULL things, always produces NULL
                return NullableConstant.build(compileType, null);
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain && d2 is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doUnsignedShiftRight((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d2));
            }

            return BadDomain.getInstance();
        }

        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doNEG()
        {
            // The unary operators check only this operand. A null-only value gives a null
            // constant.
            if (!mayBeNonNull())
            {
                // if no binding to NONNULL things, always produces NULL
                return NullableConstant.build(compileType, null);
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                // Unary results keep this operand's mask unchanged through getMask(), so the
                // result's nullness matches the input's.
                return ObjectDomain.build(getMask(), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doNEG());
            }
            else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
            {
                return ObjectDomain.build(getMask(), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doNEG());
            }

            return BadDomain.getInstance();
        }


        /// <summary>
        /// Bitwise complement is defined only for integral inner domains. A floating point inner
        /// domain gives BadDomain.
        /// </summary>
        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doCOM()
        {
            if (!mayBeNonNull())
            {
                // if no binding to NONNULL things, always produces NULL
                return NullableConstant.build(compileType, null);
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                return ObjectDomain.build(getMask(), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doCOM());
            }

            return BadDomain.getInstance();
        }


        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doDEC()
        {
            // Same pattern as doNEG; integral and floating point inner domains are both accepted.
            if (!mayBeNonNull())
            {
                // if no binding to NONNULL things, always produces NULL
                return NullableConstant.build(compileType, null);
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                return ObjectDomain.build(getMask(), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doDEC());
            }
            else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
            {
                return ObjectDomain.build(getMask(), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doDEC());
            }

            return BadDomain.getInstance();
        }


        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doINC()
        {
            // Same pattern as doDEC, using the inner doINC.
            if (!mayBeNonNull())
            {
                // if no binding to NONNULL things, always produces NULL
                return NullableConstant.build(compileType, null);
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                return ObjectDomain.build(getMask(), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptIntegralDomain)d).doINC());
            }
            else if (d is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
            {
                return ObjectDomain.build(getMask(), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)d).doINC());
            }

            return BadDomain.getInstance();
        }

        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doAND(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
        {
            // Unlike the arithmetic operators, this test uses &&. Only two null-only operands give
            // a null constant, so an operation with one null side goes on to the boolean logic
            // below.
            if (!mayBeNonNull() && !domain.mayBeNonNull())
            {
                // if no binding to NONNULL things, always produces NULL
                return NullableConstant.build(compileType, null);
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            // The argument is examined only when it is a NullableConstant that cannot be null and
            // whose boolean can never be true. In that case the result is a false constant,
            // whatever this side holds, matching C# bool? & where false & null is false. A known
            // false on this side does not trigger the shortcut and takes the general path.
            if (domain is NullableConstant && !domain.mayBeNull())
            {
                // If its not nullable then toss it out
                if (d2 is com.elrevia.sapient.dataflow.values.AptBooleanDomain)
                {
                    if (!((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d2).mayBeTrue())
                    {
                        // Its FALSE so this is returned as the result
                        return new NullableConstant(compileType, BooleanConstant.forFalse());
                    }
                }
            }

            // Otherwise both inner domains must be boolean. Their inner AND is wrapped with the
            // mask from buildBinaryMask.
            if (d is com.elrevia.sapient.dataflow.values.AptBooleanDomain && d2 is com.elrevia.sapient.dataflow.values.AptBooleanDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d).doAND((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d2));
            }

            return BadDomain.getInstance();
        }


        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doOR(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
        {
            // Same && rule as doAND: only two null-only operands give a null constant.
            if (!mayBeNonNull() && !domain.mayBeNonNull())
            {
                // if no binding to NONNULL things, always produces NULL
                return NullableConstant.build(compileType, null);
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            // This is the counterpart of doAND's shortcut. A non-null constant argument that can
            // never be false makes the result a true constant, as with C# bool? | where true |
            // null is true.
            if (domain is NullableConstant && !domain.mayBeNull())
            {
                // If its not nullable then toss it out
                if (d2 is com.elrevia.sapient.dataflow.values.AptBooleanDomain)
                {
                    if (!((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d2).mayBeFalse())
                    {
                        // Its true so this is returned as the result
                        return new NullableConstant(compileType, BooleanConstant.forTrue());
                    }
                }
            }


            // Otherwise both inner domains must be boolean. Their inner OR is wrapped with the
            // combined mask.
            if (d is com.elrevia.sapient.dataflow.values.AptBooleanDomain && d2 is com.elrevia.sapient.dataflow.values.AptBooleanDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d).doOR((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d2));
            }

            return BadDomain.getInstance();
        }


        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doXOR(com.elrevia.sapient.dataflow.values.AptNullableDomain domain)
        {
            // Unlike doAND and doOR, two null-only operands give a constant wrapping false, not a
            // null constant.
            if (!mayBeNonNull() && !domain.mayBeNonNull())
            {
                return NullableConstant.build(compileType, BooleanConstant.forFalse());
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            com.elrevia.sapient.dataflow.values.AptValueDomain d2 = domain.ValDomain;
            // XOR has no shortcut on a known operand. It needs both inner domains to be boolean
            // and wraps the inner result with the combined mask.
            if (d is com.elrevia.sapient.dataflow.values.AptBooleanDomain && d2 is com.elrevia.sapient.dataflow.values.AptBooleanDomain)
            {
                return ObjectDomain.build(buildBinaryMask(domain), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d).doXOR((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d2));
            }

            return BadDomain.getInstance();
        }


        public virtual com.elrevia.sapient.dataflow.values.AptValueDomain doNOT()
        {
            // A null-only operand gives a constant wrapping false, the same as the null case of
            // doXOR.
            if (!mayBeNonNull())
            {
                return NullableConstant.build(compileType, BooleanConstant.forFalse());
            }

            com.elrevia.sapient.dataflow.values.AptValueDomain d = ValDomain;
            if (d is com.elrevia.sapient.dataflow.values.AptBooleanDomain)
            {
                // The negated boolean keeps this operand's mask unchanged.
                return ObjectDomain.build(getMask(), compileType, (com.elrevia.sapient.dataflow.values.AptValueDomain)((com.elrevia.sapient.dataflow.values.AptBooleanDomain)d).doNOT());
            }

            return BadDomain.getInstance();
        }
        

		//====================================================================
		public override System.String printBrief(int language)
		{
            // Builds a one-line description from the four nullness queries, the compile type's
            // name and the inner domain's own brief form. A null compile type or inner domain is
            // printed as the text NULL, and language is passed to both nested printers.
            return "Nullable domain: may be NULL =" + this.mayBeNull() + "; may be non null =" + this.mayBeNonNull() + "; containsNull =" + this.containsNull() + "; containsNonNull =" + this.containsNonNull() + "; Compile time type is " + ((compileType == null) ? "NULL" : compileType.getTypeName(language)) + "; Value domain is " + ((val == null) ? "NULL" : val.printBrief(language));
		}

        public static ObjectDomain getDefault(AptType type)
        {
            // Uses the fixed mask 12, with bits 4 and 8 set, which are the bits that
            // buildBinaryMask combines with OR. buildDefault is the same constructor call with a
            // caller-chosen mask.
            return new NullableDomain(12, type, getDefaultValue(type));
        }

        public static ObjectDomain buildDefault(int mask, AptType type)
        {
            return new NullableDomain(mask, type, getDefaultValue(type));
        }

        public int buildBinaryMask(com.elrevia.sapient.dataflow.values.AptNullableDomain op1)
        {
            // The low two bits are kept only where both operands have them, and bits 4 and 8 are
            // kept where either has them. For example, with masks 7 and 13, 7 & 13 & 3 = 1 and (7
            // | 13) & 12 = 12, giving 13. With masks 12 and 5, the result is 0 | 12 = 12.
            return (getMask() & op1.getMask() & 3)
                   | ((getMask() | op1.getMask()) & 12)
                ;
        }

        public static ObjectDomain getEmpty(AptType type)
        {
            // Returns a separate EmptyNullableDomain for the type instead of a NullableDomain with
            // a zero mask.
            return new EmptyNullableDomain(type);
        }

        public static com.elrevia.sapient.dataflow.values.AptValueDomain getDefaultValue(AptType type)
        {
            // In case we are coming from [object]
            if (type != null && type.isNullable())
            {
                // Replaces a nullable type with its first template parameter, so a nullable int
                // gets the default inner domain of int. The cast and index 0 require the template
                // list to hold an AptType in its first slot.
                type = (AptType)type.getTemplateParameters()[0];
            }
            // Passes both the kind code and the unwrapped type. A null type gives code 0 and is
            // passed on as null.
            return ValueDomain.getDefault(translateIntegralType(type), type);
        }

        /// <returns> 
        /// translates types that have constants from AptType to ValueDomain  
        /// if the type is not matched, return VALUE_BAD 
        /// </returns> 
        private static int translateIntegralType(AptType type)
        {
            // Each listed kind has its own code. char maps to 9, after the unsigned long code 8;
            // float and double map to 10 and 11; boolean maps to 13; and 12 is never produced.
            // Despite the method's name, floating point and boolean kinds are also mapped. A null
            // type or any unlisted kind returns 0.
            if (type != null)
            {
                switch (type.Kind)
                {
                    case AptObject_Fields.BYTE_TYPE:
                        return 1;
                    case AptObject_Fields.UBYTE_TYPE:
                        return 2;
                    case AptObject_Fields.SHORT_TYPE:
                        return 3;
                    case AptObject_Fields.USHORT_TYPE:
                        return 4;
                    case AptObject_Fields.CHAR_TYPE:
                        return 9;
                    case AptObject_Fields.INT_TYPE:
                        return 5;
                    case AptObject_Fields.UINT_TYPE:
                        return 6;
                    case AptObject_Fields.LONG_TYPE:
                        return 7;
                    case AptObject_Fields.ULONG_TYPE:
                        return 8;
                    case AptObject_Fields.FLOAT_TYPE:
                        return 10;
                    case AptObject_Fields.DOUBLE_TYPE:
                        return 11;
                    case AptObject_Fields.BOOLEAN_TYPE:
                        return 13;
                    default:
                        break;
                }
            }
            return 0;
        }
	}
}
