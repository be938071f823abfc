using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.util;
using System;
using System.Text;

namespace com.elrevia.sapient.internals.dataflow.values
{


    /// <summary>
    /// This class is used for Object and Reference domains.
    /// 
    /// It holds:
    ///     true if object may be NULL
    ///     true if object may be non null
    ///     the compile type
    ///     the runtimetype.
    /// </summary>
    public class ObjectDomain : ValueDomain, AptObjectDomain
    {

        //--------------------	
        // Domain contains information about object nullability, AKA D.N.A.
        //    mask constains padding; need object's derived type so we can check for
        //    feasibility of dynamic dispatch.
        //--------------------

        internal const int NULL_ONLY = 1;
        /// <summary>
        /// The ONLY bits and HERE bits are separate: the HERE bits drive mayBeNull() and
        /// mayBeNonNull(), and the ONLY bits drive containsNull() and containsNonNull().
        /// </summary>
        internal const int NONNULL_ONLY = 2;
        internal const int NULL_HERE = 4;
        internal const int NONNULL_HERE = 8;
        // masks under the names the constants and string domains use: null only, a definite
        // object, and the may-be bits alone
        internal const int NULL = NULL_ONLY | NULL_HERE;
        internal const int DEFINITE_JAVA_OBJECT = NONNULL_ONLY | NONNULL_HERE;
        internal const int DOMAIN_NULL = NULL_HERE;
        internal const int DOMAIN_NONEMPTY_STRING = NONNULL_HERE;
        // and under the names the known-method loader and instanceof constraints use
        internal const int MAYBE_NULL = NULL_HERE | NONNULL_HERE;
        internal const int MAYBE_NOT_NULL = NONNULL_HERE;
        internal const int NOT_NULL = DEFINITE_JAVA_OBJECT;
        internal const int NON_NULL = DEFINITE_JAVA_OBJECT;

        internal int mask;

        /// <summary>
        /// This is the type you see from a declaration; this class is not
        /// smart enough to hold an interval of types, so we have to limit ourselves
        /// to a single type until we change our minds.
        ///  (we probably should use a ObjectDomain instead of raw AptType)
        /// </summary>
        internal AptType compileType;


        /// <summary>
        /// This is the actual run time type and must be at least as specific as
        /// compileType. If runTimeType is NULL, then this domain has no objects on the
        /// proper branches of the IFs that define it: that is, we have not seen any
        /// objects typed by compileType
        /// </summary>


        internal AptType runtimeType;

        public virtual bool ArrayDomain
        {
            get
            {
                return false;
            }
        }

        public override bool Object
        {
            get
            {
                return true;
            }
        }

        public virtual AptIntegralDomain arrayLengthDomain()
        {
            return null;
        }

        /// <summary>
        /// Definitely null only when NULL_ONLY is set and neither non-null bit is. For example, a
        /// mask of NULL_ONLY|NULL_HERE (5) is null, while 13 is not.
        /// </summary>
        public bool Null
        {
            get
            {
                /* only instances with NULL and not NonNULL are null */
                return ((mask & (NULL_ONLY | NONNULL_ONLY | NONNULL_HERE)) == NULL_ONLY);
            }
        }


        /// <summary>
        /// Retrieves the compile time type.
        /// </summary>              
        /// <returns> The compile time type. </returns>
        public AptType CompileTimeType
        {
            get
            {
                return compileType;
            }
        }

        public override int ValueType
        {
            get
            {
                return OBJECT;
            }
        }

        /// <summary>
        /// Retrieves the value of the mask.
        /// </summary>
        /// <returns> The value of the mask. </returns>
        public int getMask()
        {
            return mask;
        }


        public override bool FullDomain
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether this is a string domain.
        /// </summary>
        public virtual bool isStringDomain()
        {
            return false;
        }

        public override AptObjectDomain asObject()
        {
            return this;
        }

        /// <returns>
        /// true If this domain may have a NULL reference 
        /// </returns>
        public bool mayBeNull()
        {
            return ((mask & NULL_HERE) != 0);
        }

        /// <returns>
        /// true If  this domain may have a non-NULL reference 
        /// </returns>
        public bool mayBeNonNull()
        {
            return ((mask & NONNULL_HERE) != 0);
        }

        /// <returns>
        /// true If this domain contains a NULL reference 
        /// </returns>
        public bool containsNull()
        {
            return ((mask & NULL_ONLY) != 0); // 0b00000001
        }

        /// <returns>
        /// true If this domain contains a non-NULL reference 
        /// </returns>
        public bool containsNonNull()
        {
            return ((mask & NONNULL_ONLY) != 0); // 0b00000010
        }

        public override bool isEmpty()
        {
            // Object domains report non-empty even when built by getEmpty(), so the empty
            // shortcuts in intersect() and join() never fire for them.
            return false; // object domains are never empty!
        }

        internal ObjectDomain(int mask, AptType compileType, AptType runtimeType)
        {
            this.mask = mask;
            this.compileType = compileType;
            this.runtimeType = runtimeType;
        }

        /// <summary>
        /// With no mask given, the reference may be null or non-null.
        /// </summary>
        internal ObjectDomain(AptType compileType, AptType runtimeType)
            : this(NULL_HERE | NONNULL_HERE, compileType, runtimeType)
        {
        }

        /// <summary>
        /// The front end type is the run-time type, which may be null.
        /// </summary>
        public override AptType frontEndType()
        {
            return runtimeType;
        }

        internal virtual bool equals0(AptObjectDomain element)
        {
            if (element is ObjectDomain)
            {
                ObjectDomain t = (ObjectDomain)element;
                // A plain object domain never equals an array domain, and the compile type is not
                // compared.
                return !t.isEmpty() && !t.ArrayDomain && /* i.e. this degrades array domains to straight objects */ mask == t.mask && (runtimeType == t.runtimeType || (runtimeType != null && runtimeType.Equals(t.runtimeType)));
            }
            return false;
        }

        internal virtual AptObjectDomain intersect0(AptObjectDomain domain)
        {
            int newMask = domain.getMask(), mask;

            // Intersection keeps only the possibilities both sides allow. An ONLY bit is then set
            // again where its HERE bit survived and this side had it. For example, 13 & 8 = 8
            // becomes 10 (NONNULL_HERE|NONNULL_ONLY) if this side had NONNULL_ONLY.
            mask = this.mask & newMask;

            if ((mask & NULL_HERE) != 0 && ((this.mask | mask) & NULL_ONLY) != 0)
            {
                mask |= NULL_ONLY;
            }
            if ((mask & NONNULL_HERE) != 0 && ((this.mask | mask) & NONNULL_ONLY) != 0)
            {
                mask |= NONNULL_ONLY;
            }

            bool doingArrays = (ArrayDomain && domain.ArrayDomain);
            // The intersection takes the more derived of the two types. Unrelated types give null,
            // and the run-time type then falls back to the compile type.
            AptType specificRuntimeType = specificType(frontEndType(), domain.frontEndType());
            AptType specificCompileType = specificType(compileType, domain.CompileTimeType);
            AptIntegralDomain specificArrayDimension = null;

            if (doingArrays)
            {
                // If either side has no length domain, the result length is the default array
                // index domain, not the known side's length.
                if (arrayLengthDomain() != null && domain.arrayLengthDomain() != null)
                {
                    specificArrayDimension = (AptIntegralDomain)arrayLengthDomain().intersect(domain.arrayLengthDomain());
                }

                else
                {
                    specificArrayDimension = IntegralDomain.defaultDomainForArrayIndex();
                }
            }

            if (specificRuntimeType == null)
            {
                specificRuntimeType = specificCompileType;
            }

            // Only two array domains stay an array domain; an array intersected with a plain
            // object gives a plain object domain.
            if (doingArrays)
                return build(mask, specificCompileType, specificRuntimeType, specificArrayDimension);

            return build(mask, specificCompileType, specificRuntimeType);
        }


        internal virtual AptValueDomain join0(AptObjectDomain domain)
        {
            int newMask = domain.getMask();
            // Join allows anything either side allows, so the masks are ORed.
            int mask = this.mask | newMask;
            bool doingArrays = (ArrayDomain && domain.ArrayDomain);
            // The join takes the more general of the two types. Unrelated types give null, since
            // neither covers the other.
            AptType commonRuntimeType = commonType(frontEndType(), domain.frontEndType());
            AptType commonCompileType = commonType(compileType, domain.CompileTimeType);
            AptIntegralDomain commonArrayDimension = null;

            if (doingArrays)
            {
                if (arrayLengthDomain() != null && domain.arrayLengthDomain() != null)
                {
                    commonArrayDimension = (AptIntegralDomain)arrayLengthDomain().join(domain.arrayLengthDomain());
                }
                else
                {
                    commonArrayDimension = IntegralDomain.defaultDomainForArrayIndex();
                }
            }

            if (commonRuntimeType == null)
            {
                commonRuntimeType = commonCompileType;
            }

            if (doingArrays)
                return build(mask, commonCompileType, commonRuntimeType, commonArrayDimension);

            return build(mask, commonCompileType, commonRuntimeType);
        }

        public virtual AptBooleanDomain doEQ(AptObjectDomain domain)
        {
            // Only a comparison with the null constant is decided. If this cannot be null, ==
            // gives false and != gives true; every other case is unknown.
            if (domain.Constant)
            {
                if (domain.Null)
                {
                    /* deal with == NULL */
                    if (!mayBeNull())
                    {
                        /* no NULL refs after we (==)-ed this */
                        return BooleanConstant.forFalse();
                    }
                }
            }
            return BooleanDomain.getDefault();
        }

        public virtual AptBooleanDomain doNE(AptObjectDomain domain)
        {
            if (domain.Constant)
            {
                if (domain.Null)
                {
                    /* deal with != NULL */
                    if (!mayBeNull())
                    {
                        /* no NULL refs after we do the (!=) */
                        return BooleanConstant.forTrue();
                    }
                }
            }
            return BooleanDomain.getDefault();
        }

        public override string printBrief(int language)
        {
            return "Object domain: may be NULL =" + mayBeNull() + "; may be non null =" + mayBeNonNull() + "; containsNull =" + containsNull() + "; containsNonNull =" + containsNonNull() + "; Compile time type is " + (compileType == null ? "NULL" : compileType.getTypeName(language)) + "; Runtime time type is " + (runtimeType == null ? "NULL" : runtimeType.getTypeName(language));
        }

        /* returns SomethingDomain
         * if the type we built isn't considered - we should - into derived types
         * e.g., String => StringDomain.  At least well built and validated ones.	 
         * but fields will be broken!
         * works for ARRAY too - runtimeType must be some Array
         
         * If compileType contains array bounds, runtimeType better also.
         * Av's don't have st of bounds
         * and shouldn't build an Object domain with anything other than HAS_ST_DIM_SIZES
         * compile time type!
        */
        public static ObjectDomain build(int mask, AptType compileType, AptType runtimeType)
        {
            // String and nullable run-time types get their own subclasses. The nullable case drops
            // the run-time type and passes a null value.
            if (runtimeType != null)
            {
                if (runtimeType.IsString)
                    return new StringDomain(mask, compileType, runtimeType);
                else if (runtimeType.isNullable())
                    return new NullableDomain(mask, compileType, null);
            }

            return new ObjectDomain(mask, compileType, runtimeType);
        }

        public static ObjectDomain build(int mask, AptType compileType, AptValueDomain val)
        {
            return new NullableDomain(mask, compileType, val);
        }

        public static ObjectDomain build(int mask, AptType compileType, AptType runtimeType, AptIntegralDomain lengthDomain)
        {
            return new ArrayObjectDomain(mask, compileType, runtimeType, lengthDomain);
        }

        public static ObjectDomain getDefault(AptType type)
        {
            // A null type gives an unconstrained object domain with null types, which later type
            // combination passes through as null.
            if (type == null)
            {
                return new ObjectDomain(NULL_HERE | NONNULL_HERE, type, type);
            }

            if (type.NumberOfArrayDimensions == 0)
            {
                if (type.IsString)
                {
                    return StringDomain.getDefault(type);
                }
                else if (type.isNullable())
                {
                    return NullableDomain.getDefault(type);
                }
                else
                {
                    return new ObjectDomain(NULL_HERE | NONNULL_HERE, type, type);

                }
            }

            // An array with a set first dimension is taken as non-null with that length, for
            // example bounds 0..9 give a length domain of 0..9. Its run-time type is left null.
            if ((type.Array) && (type.dimensionIsSet(0)))
            {
                IntegralDomain fixedDimensionDomain = IntegralDomain.build(INT, type.getLowArrayBound(0), type.getHighArrayBound(0), 0, 0, 0);
                return new ArrayObjectDomain(NONNULL_HERE | NONNULL_ONLY, type, null, fixedDimensionDomain);
            }

            return new ArrayObjectDomain(NULL_HERE | NONNULL_HERE, type, type, IntegralDomain.defaultDomainForArrayIndex());
        }

        public static ObjectDomain getEmpty(AptType type)
        {
            if (type != null)
            {
                if (type.IsString)
                {
                    return new EmptyStringDomain(type);
                }
                else if (type.isNullable())
                {
                    return NullableDomain.getEmpty(type);
                }
                else if (type.Array)
                {
                    if (type.dimensionIsSet(0))
                    {
                        IntegralDomain dimensionDomain = null;
                        // When the bound comes from an expression, the length is unknown, so the
                        // length domain is left null.
                        if (type.getArrayBoundExpression(0) == null)
                            dimensionDomain = IntegralDomain.build(INT, type.getLowArrayBound(0), type.getHighArrayBound(0), 0, 0, 0);

                        return new ArrayObjectDomain(NONNULL_HERE | NONNULL_ONLY, type, null, dimensionDomain);
                    }
                }
            }
            return new EmptyObjectDomain(type, type);
        }

        public static AptType commonType(AptType t1, AptType t2)
        {
            if (t1 == null || t2 == null) return null;

            // Returns the supertype when one type is assignable to the other. Unrelated types give
            // null, which callers treat as unknown.
            if (t1.isAssignableTo(t2)) return t2;

            if (t2.isAssignableTo(t1)) return t1;

            return null; /* by default, we cannot be sure */
        }

        private static AptType specificType(AptType t1, AptType t2)
        {
            if (t1 == null || t2 == null) return null;

            if (t1.isAssignableTo(t2)) return t1;

            if (t2.isAssignableTo(t1)) return t2;

            return null;
        }
            /// <summary>
            /// Cloning a plain object domain gives null rather than a copy; callers must not rely
            /// on Clone() for this class.
            /// </summary>
            public override object Clone()
        {
            return null;
        }
    }

        /// <summary>
        /// Array Objects are Objects that also are known to have Array nature.  So, they have a compileType, a runtimeType
        /// (for now) and a dimensions object which outlines rudimentary array information.  If this were Ada, there would
        /// probably be high and low bounds.  Since it is Java, we need one that is either known or default values.
        /// </summary>
        public class ArrayObjectDomain : ObjectDomain, AptArrayObjectDomain
        {
            /// <returns> We represent some kind of array object (used in intersection, join). </returns>
            public override bool ArrayDomain
            {
                get
                {
                    return true;
                }

            }

            public override int ValueType
            {
                get
                {
                    return ARRAY;
                }
            }

            public override AptIntegralDomain arrayLengthDomain()
            {
            return lengthDomain;
        }

        protected internal AptIntegralDomain lengthDomain;

        public override string printBrief(int language)
        {
            StringBuilder sb = new StringBuilder(base.printBrief(language));
            sb.Append("   Is array domain range = ");
            if (lengthDomain == null)
            {
                sb.Append("NULL\n");
            }
            else
            {
                sb.Append(lengthDomain.printBrief(language));
                sb.Append("\n");
            }
            return sb.ToString();
        }

        internal override bool equals0(AptObjectDomain element)
        {
            if (element is ArrayObjectDomain)
            {
                ArrayObjectDomain domain = (ArrayObjectDomain)element;

                // Two arrays are equal only when both length domains are null or equal by value,
                // the mask and run-time type match, and so do the known members and non-members.
                return !domain.isEmpty() && domain.ArrayDomain && ((lengthDomain != null && domain.arrayLengthDomain() != null && lengthDomain.equalsValue(domain.arrayLengthDomain())) || (lengthDomain == null && domain.arrayLengthDomain() == null)) && mask == domain.mask && (runtimeType == domain.runtimeType || (runtimeType != null && runtimeType.Equals(domain.runtimeType))) && (inSet == null ? domain.inSet == null : inSet.sameAs(domain.inSet) && notIn.sameAs(domain.notIn));
            }
            return false;
        }

        /// <summary>
        /// Element values known to be in the array and known not to be in it. Both are null until
        /// the first add or remove and are always created together.
        /// </summary>
        protected internal SafeHashSet inSet = null;

        protected internal SafeHashSet notIn = null;

        public ArrayObjectDomain(AptType compileType, AptType runtimeType, AptIntegralDomain lengthDomain) : base(compileType, runtimeType)
        {
            this.lengthDomain = lengthDomain;
        }

        public ArrayObjectDomain(int mask, AptType compileType, AptType runtimeType, AptIntegralDomain lengthDomain) : base(mask, compileType, runtimeType)
        {
            this.lengthDomain = lengthDomain;
        }

        internal override AptValueDomain join0(AptObjectDomain domain)
        {
            // Join keeps the intersection of known members and the intersection of known non-members.
            // A side without sets knows no members, so the result then has no sets either.
            AptValueDomain result = base.join0(domain);

            if (inSet != null)
            {
                if ((domain is ArrayObjectDomain) && (result is ArrayObjectDomain) && ((ArrayObjectDomain)domain).inSet != null)
                {
                    ArrayObjectDomain aod = (ArrayObjectDomain)domain; ;

                    ArrayObjectDomain aod2 = (ArrayObjectDomain)result;

                    aod2.inSet = new SafeHashSet(inSet);
                    aod2.notIn = new SafeHashSet(notIn);

                    aod2.inSet.retainAll(aod.inSet);
                    aod2.notIn.retainAll(aod.notIn);
                }
            }

            return result;
        }

        internal override AptObjectDomain intersect0(AptObjectDomain domain)
        {
            // Intersection keeps the common known members and every known
            // non-member.
            AptObjectDomain result = base.intersect0(domain);

            if (inSet != null)
            {
                if ((domain is ArrayObjectDomain) && (result is ArrayObjectDomain))
                {
                    ArrayObjectDomain aod = (ArrayObjectDomain)domain; ;

                    ArrayObjectDomain aod2 = (ArrayObjectDomain)result;

                    aod2.inSet = new SafeHashSet(inSet);
                    aod2.notIn = new SafeHashSet(notIn);

                    aod2.inSet.retainAll(aod.inSet);
                    aod2.notIn.addAll(aod.notIn);
                }
            }

            return result;
        }

        public virtual AptBooleanDomain doIN(AptIntegralDomain op)
        {

            // Only a single constant such as 3..3 can be looked up. A range, or an array with no
            // recorded elements, gives an unknown boolean.
            if (inSet == null || op.LowValue != op.HighValue) // bad op!
            {
                return BooleanDomain.getDefault();
            }

            long element = op.LowValue;

            // Membership is checked before non-membership, so a value in both sets answers true.
            if (inSet.contains(element))
            {
                return new BooleanConstant(true);
            }

            if (notIn.contains(element))
            {
                return new BooleanConstant(false);
            }

            return BooleanDomain.getDefault();
        }

        /// <summary>
        /// So that we can defer the construction of an "appropriately defaulted" array index domain.
        ///  In fact, later on, array access etc should be able to use this to build the exact kind of domain, but
        ///  we are short of time. </summary>
        protected internal virtual ArrayObjectDomain createDefaultDomain(ArrayObjectDomain domain)
        {
            // The argument is not used; the result takes this domain's types and a default length,
            // and may be null or non-null.
            return new ArrayObjectDomain(NULL_HERE | NONNULL_HERE, compileType, runtimeType, IntegralDomain.defaultDomainForArrayIndex());
        }

        public void addElement(long val)
        {
            if (inSet == null)
            {
                inSet = new SafeHashSet();
                notIn = new SafeHashSet();
            }

            inSet.add(val);
        }

        public void removeElement(long val)
        {
            if (inSet == null)
            {
                inSet = new SafeHashSet();
                notIn = new SafeHashSet();
            }

            notIn.add(val);

        }

        public override object Clone()
        {
            // The sets are copied, so changing the clone's elements does not affect the original.
            ArrayObjectDomain clone = new ArrayObjectDomain(mask, compileType, runtimeType, lengthDomain);
            if (inSet != null)
            {
                // clone the domain, but don't let it share the same hash sets with the original
                clone.inSet = new SafeHashSet(inSet);
                clone.notIn = new SafeHashSet(notIn);
            }
            return clone;
        }

        /// <summary>
        /// This method is used when building new domains for the "magnitude" of an array, such as multiplying two domains together. </summary>
        /// <param name="domain"> The domain to combine with this one. </param>
        public virtual AptArrayObjectDomain doADD(AptArrayObjectDomain domain)
        {
            ArrayObjectDomain aod2 = (ArrayObjectDomain)domain; ;
            ArrayObjectDomain result = createDefaultDomain(aod2);

            // Either side may have sets while the other has null ones, and the null sets are
            // passed straight into the set copy and bulk operations.
            if (inSet != null || aod2.inSet != null)
            {
                result.inSet = new SafeHashSet(inSet);
                result.notIn = new SafeHashSet(notIn);

                result.inSet.addAll(aod2.inSet);
                result.notIn.retainAll(aod2.notIn);
            }

            return result;
        }

        public AptArrayObjectDomain doSUB(AptArrayObjectDomain domain)
        {
            ArrayObjectDomain aod2 = (ArrayObjectDomain)domain; ;
            ArrayObjectDomain result = createDefaultDomain(aod2);

            if (inSet != null || aod2.inSet != null)
            {
                result.inSet = new SafeHashSet(inSet);
                result.notIn = new SafeHashSet(notIn);

                // Subtraction removes the operand's members and records them as known non-members.
                result.inSet.removeAll(aod2.inSet);
                result.notIn.addAll(aod2.inSet);
            }

            return result;
        }

        public AptArrayObjectDomain doMUL(AptArrayObjectDomain domain)
        {
            ArrayObjectDomain aod2 = (ArrayObjectDomain)domain; ;
            ArrayObjectDomain result = createDefaultDomain(aod2);

            if (inSet != null || aod2.inSet != null)
            {
                result.inSet = new SafeHashSet(inSet);
                result.notIn = new SafeHashSet(notIn);

                result.inSet.retainAll(aod2.inSet);
                result.notIn.addAll(aod2.notIn);
            }

            return result;
        }
    }
}
