using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using System;

namespace com.elrevia.sapient.internals.dataflow.values
{

    /// <summary>
    /// The abstract class to represent all of the value domains.  Has indicators for boolean; integral; floating point;
    /// decimal; constant; variable; method;object; struct; constant and empty.
    /// 
    /// </summary>
    public abstract class ValueDomain : AptValueDomain, IVal, ICloneable
    {
        // Type codes of the value domains.
        internal const int BAD_TYPE = 0;
        internal const int BYTE = 1;
        internal const int UBYTE = 2;
        internal const int SHORT = 3;
        internal const int USHORT = 4;
        internal const int INT = 5;
        internal const int UINT = 6;
        internal const int LONG = 7;
        internal const int ULONG = 8;
        internal const int WCHAR = 9;
        internal const int FLOAT = 10;
        internal const int DOUBLE = 11;
        internal const int DECIMAL = 12;
        internal const int BOOLEAN = 13;
        internal const int OBJECT = 14;
        internal const int ARRAY = 15;
        internal const int STRING = 16;
        internal const int VOID = 17;
        internal const int METHOD = 18;
        internal const int REFERENCE = 19;
        internal const int POINTER = 20;
        internal const int NULLABLE = 21;

        // Value kinds.
        internal const int VALUE_KIND_VARIABLE = 1;
        internal const int VALUE_KIND_CONSTANT = 2;

        private AptExpression mySymbolicValue;

        /// <summary>
        /// Set the symbolic value.
        /// </summary>
        /// <param name="val"> The new symbolic value.
        ///  (May be NULL) </param>

        public virtual void setSymbolicValue(AptExpression val)
        {
            // First write wins: once a symbolic value is set, later calls are ignored, including
            // calls with null. A null stored first leaves the slot open for a later value.
            if (mySymbolicValue == null)
            {
                mySymbolicValue = val;
            }
        }

        /// <summary>
        /// Retrieve the symbolic value.
        /// </summary>
        /// <returns> The symbolic value </returns>
        public virtual AptExpression getSymbolicValue()
        {
            return mySymbolicValue;
        }

        /// <summary>
        /// Determines whether this domain represents a numeric type (char or int or float or decimal.
        /// </summary>
        public virtual bool Numeric
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the widest domain for a type code. For integral codes a range type narrows the
        /// domain to its declared bounds, e.g. a range type 0..9 with code INT gives an I4Domain of
        /// 0..9. Bounds are cast to the domain's storage type without a range check, so
        /// out-of-range bounds wrap.
        /// </summary>
        public static ValueDomain getDefault(int code, AptType type)
        {
            AptRangeType rangeType;

            switch (code)
            {
            case BAD_TYPE:
                return BadDomain.getInstance();

            case BYTE:
                if (type is AptRangeType)
                {
                    rangeType = (AptRangeType)type;
                    return new I1Domain((sbyte)rangeType.LowBound, (sbyte)rangeType.HighBound, 0, 0);
                }
                else
                {
                    return I1Domain.getDefault();
                }

            case UBYTE:
                if (type is AptRangeType)
                {
                    rangeType = (AptRangeType)type;
                    // Unsigned byte bounds are held in a short and unsigned short bounds in an
                    // int, so that every value of the unsigned type fits as a non-negative number.
                    return new U1Domain((short)rangeType.LowBound, (short)rangeType.HighBound, 0, 0);
                }
                else
                {
                    return U1Domain.getDefault();
                }

            case SHORT:
                if (type is AptRangeType)
                {
                    rangeType = (AptRangeType)type;
                    return new I2Domain((short)rangeType.LowBound, (short)rangeType.HighBound, 0, 0);
                }
                else
                {
                    return I2Domain.getDefault();
                }

            case USHORT:
                if (type is AptRangeType)
                {
                    rangeType = (AptRangeType)type;
                    return new U2Domain((int)rangeType.LowBound, (int)rangeType.HighBound, 0, 0);
                }
                else
                {
                    return U2Domain.getDefault();
                }

            case INT:
                if (type is AptRangeType)
                {
                    rangeType = (AptRangeType)type;
                    return new I4Domain((int)rangeType.LowBound, (int)rangeType.HighBound, 0, 0);
                }
                else
                {
                    return I4Domain.getDefault();
                }

            case UINT:
                if (type is AptRangeType)
                {
                    rangeType = (AptRangeType)type;
                    return new U4Domain(rangeType.LowBound, rangeType.HighBound, 0, 0);
                }
                else
                {
                    return U4Domain.getDefault();
                }

            case LONG:
                if (type is AptRangeType)
                {
                    rangeType = (AptRangeType)type;
                    return new I8Domain(rangeType.LowBound, rangeType.HighBound, 0, 0);
                }
                else
                {
                    return I8Domain.getDefault();
                }

            case ULONG:
                if (type is AptRangeType)
                {
                    rangeType = (AptRangeType)type;
                    return new U8Domain(rangeType.LowBound, rangeType.HighBound, 0, 0);
                }
                else
                {
                    return U8Domain.getDefault();
                }

            case WCHAR:
                if (type is AptRangeType)
                {
                    rangeType = (AptRangeType)type;
                    return new CharDomain((char)rangeType.LowBound, (char)rangeType.HighBound, (char)0, (char)0);
                }
                else
                {
                    return CharDomain.getDefault();
                }

            case FLOAT:
                return FloatDomain.getDefault();

            case DOUBLE:
                return DoubleDomain.getDefault();

            case DECIMAL:
                return DecimalDomain.getDefault();

            case BOOLEAN:
                return BooleanDomain.getDefault();

            case POINTER:
                return PointerDomain.getDefault(type);

            case OBJECT:
            case ARRAY:
                return ObjectDomain.getDefault(type);

            case NULLABLE:
                return NullableDomain.getDefault(type);

            // References share the object domain; pointers, nullables and strings get their own
            // domain classes.
            case REFERENCE:
                return ObjectDomain.getDefault(type);

            case STRING:
                return StringDomain.getDefault(type);

            case VOID:
                return VoidDomain.getInstance();

            case METHOD:
                return MethodDomain.getDefault(type);

            default:
                // Codes outside 0..21 reach here; the type code constants and both factory
                // switches must be kept in step.
                throw new ApplicationException("bad type code " + code);

            }
        }


        /// <summary>
        /// Method to hand allout empty domains for various types.
        /// </summary>
        /// <param name="code"> Domain code used to distinguish between types. </param>
        /// <param name="type"> The front end type from OpenJava </param>
        /// <returns> Empty set of the correct domain for the type. </returns>
        public static ValueDomain getEmpty(int code, AptType type)
        {

            switch (code)
            {
            case BAD_TYPE:
                return BadDomain.getInstance();

            case BYTE:
                return I1Domain.getEmpty();

            case UBYTE:
                return U1Domain.getEmpty();

            case SHORT:
                return I2Domain.getEmpty();
            case USHORT:
                return U2Domain.getEmpty();

            case INT:
                return I4Domain.getEmpty();

            case UINT:
                return U4Domain.getEmpty();

            case LONG:
                return I8Domain.getEmpty();

            case ULONG:
                return U8Domain.getEmpty();

            case WCHAR:
                // Char goes through the shared integral helper, unlike the other integral codes,
                // which each have their own getEmpty().
                return IntegralDomain.emptyDomainFor(code);

            case FLOAT:
                return FloatDomain.getEmpty();

            case DOUBLE:
                return DoubleDomain.getEmpty();

            case DECIMAL:
                return DecimalDomain.getEmpty();

            case BOOLEAN:
                return BooleanDomain.getEmpty();

            case POINTER:
                return PointerDomain.getEmpty(type);

            case OBJECT:
            case ARRAY:
                return ObjectDomain.getEmpty(type);

            case NULLABLE:
                return NullableDomain.getEmpty(type);

            case REFERENCE:
                return ObjectDomain.getEmpty(type);

            case STRING:
                return StringDomain.getEmpty(type);

            case VOID:
                return VoidDomain.getInstance();

            case METHOD:
                return MethodDomain.getEmpty(type);

            default:
                throw new ApplicationException("bad type code " + code);

            }
        }

        /// <summary>
        /// Get the type of this domain (BAD_TYPE; BYTE; UBYTE; SHORT; USHORT; INT; UINT; LONG; ULONG; WCHAR; FLOAT; DOUBLE;
        /// DECIMAL; BOOLEAN; STRING) - For now, we can just use the constants from openjava.
        /// </summary>
        /// <returns> The type as represented by our internal constants. </returns>
        public abstract int ValueType { get; }


        /// <summary>
        /// Determine if we can assume that this is all possible values.
        /// </summary>
        /// <returns> true if this is the only value in the domain, otherwise false. </returns>
        public abstract bool FullDomain { get; }



        /// <summary>
        /// Retrieve the front end type for this value domain.
        /// </summary>
        /// <returns> The AptType associated with this domain. </returns>
        public abstract AptType frontEndType();

        /// <summary>
        /// Retrieve a brief string to output to a log file or screen. The string is not
        /// intended for presentation to the user.
        /// </summary>
        /// <returns> The string description of this domain. </returns>
        public abstract string printBrief(int language);

        /// <summary>
        /// Determine if this domain is empty (would indicate a runtime error if really
        /// empty). (means no elements in the domain)
        /// </summary>
        /// <returns> true if this domain has no elements. </returns>
        public abstract bool isEmpty();

        /// <summary>
        /// Determines whether this domain is integral.
        /// </summary>
        public virtual bool Integral
        {
            get
            {
                return false;
            }
        }

        public virtual bool FloatingPoint
        {
            get
            {
                return false;
            }
        }

        public virtual bool Decimal
        {
            get
            {
                return false;
            }
        }

        public virtual bool Boolean
        {
            get
            {
                return false;
            }
        }

        public virtual bool Void
        {
            get
            {
                return false;
            }
        }

        public virtual bool Bad
        {
            get
            {
                return false;
            }
        }

        public virtual bool Object
        {
            get
            {
                return false;
            }
        }

        public virtual bool Struct
        {
            get
            {
                return false;
            }
        }

        public virtual bool Method
        {
            get
            {
                return false;
            }
        }

        public virtual bool Constant
        {
            get
            {
                return false;
            }
        }

        public virtual bool AntiConstant
        {
            get
            {
                return false;
            }
        }

        public virtual int ValueKind
        {
            get
            {
                return (Constant ? VALUE_KIND_CONSTANT : VALUE_KIND_VARIABLE);
            }
        }

        public virtual AptBooleanDomain asBoolean()
        {
            return null;
        }

        public virtual AptDecimalDomain asDecimal()
        {
            return null;
        }

        public virtual AptFloatingPointDomain asFloatingPoint()
        {
            return null;
        }

        public virtual AptIntegralDomain asIntegral()
        {
            return null;
        }

        public virtual AptObjectDomain asObject()
        {
            return null;
        }

        public virtual AptStructDomain asStruct()
        {
            return null;
        }

        public virtual AptMethodDomain asMethod()
        {
            return null;
        }

        /// <summary>
        /// A variable is a complement of a constant.
        /// </summary>
        /// <returns> True if this domain is a variable. </returns>
        public virtual bool isVariable()
        {
            return !Constant;
        }

        /// <summary>
        /// With the exception of methods, things just work better if we use intersect or join and then sub-class.
        /// </summary>
        /// <param name="element"> The value to blend with this one.
        /// </param>
        /// <returns> The intersection </returns>

        public virtual AptValueDomain intersect(AptValueDomain element)
        {
            // A bad operand makes the whole result bad, and this is checked before the identity
            // and empty shortcuts so those cannot hide it.
            if (ValueType == BAD_TYPE || element.ValueType == BAD_TYPE)
            {
                return BadDomain.getInstance();
            }

            // An empty domain intersected with anything stays empty, so this is returned
            // unchanged.
            if (this == element || equalsValue(element) || isEmpty())
            {
                return this;
            }

            if (element.isEmpty())
            {
                return element;
            }

            // Dispatch is by this domain's type code. An operand of a different domain kind is
            // ignored and this is returned, so the result is never mixed. METHOD, DECIMAL and VOID
            // also fall through and return this.
            switch (ValueType)
            {
            case POINTER:
                if (element is AptPointerDomain)
                    return ((PointerDomain)this).intersect0((AptPointerDomain)element);
                else
                    return this;

            case OBJECT:
            case ARRAY:
            case STRING:
            case REFERENCE:
            case NULLABLE:
                if (element is AptObjectDomain)
                    return ((ObjectDomain)this).intersect0((AptObjectDomain)element);
                else
                    return this;

            case BOOLEAN:
                if (element is AptBooleanDomain)
                    return ((BooleanDomain)this).intersect0((AptBooleanDomain)element);
                else
                    return this;

            case BYTE:
            case UBYTE:
            case SHORT:
            case USHORT:
            case INT:
            case UINT:
            case LONG:
            case ULONG:
            case WCHAR:
                if (element is AptIntegralDomain)
                    return ((IntegralDomain)this).intersect0((AptIntegralDomain)element);
                else
                    return this;

            case FLOAT:
            case DOUBLE:
               if (element is AptFloatingPointDomain)
                    return ((FloatingPointDomain)this).intersect0((AptFloatingPointDomain)element);
                else
                    return this;

            }

            return this;
        }

        /// <summary>
        /// With the exception of methods, things just work better if we use intersect or join and then sub-class.
        /// </summary>
        /// <param name="element"> The value to blend with this one.
        /// </param>
        /// <returns> The union </returns>

        public virtual AptValueDomain join(AptValueDomain element)
        {
            // Bad takes precedence over everything, matching intersect().
            if (ValueType == BAD_TYPE || element.ValueType == BAD_TYPE)
            {
                return BadDomain.getInstance();
            }

            // Joining with an empty operand adds nothing. The order matters: empty-with-empty
            // returns this, not the element.
            if (this == element || equalsValue(element) || element.isEmpty())
            {
                return this;
            }

            if (isEmpty())
            {
                return element;
            }

            switch (ValueType)
            {
            case POINTER:
                if (element is AptPointerDomain)
                    return ((PointerDomain)this).join0((AptPointerDomain)element);
                else
                    return this;

            case OBJECT:
            case ARRAY:
            case STRING:
            case REFERENCE:
            case NULLABLE:
                if (element is AptObjectDomain)
                    return ((ObjectDomain)this).join0((AptObjectDomain)element);
                else
                    return this;

            case BOOLEAN:
                if (element is AptBooleanDomain)
                    return ((BooleanDomain)this).join0((AptBooleanDomain)element);
                else
                    return this;

            case BYTE:
            case UBYTE:
            case SHORT:
            case USHORT:
            case INT:
            case UINT:
            case LONG:
            case ULONG:
            case WCHAR:
                if (element is AptIntegralDomain)
                    return ((IntegralDomain)this).join0((AptIntegralDomain)element);
                else
                    return this;

            case FLOAT:
            case DOUBLE:
               if (element is AptFloatingPointDomain)
                    return ((FloatingPointDomain)this).join0((AptFloatingPointDomain)element);
                else
                    return this;

            }

            return this;
        }

        public virtual bool equalsValue(AptValueDomain element)
        {
            if (this == element)
            {
                return true;
            }

            // Equality requires the same type code, so an array domain never equals a plain object
            // domain, even with equal masks.
            int type = element.ValueType;

            if (type != ValueType)
            {
                return false;
            }

            // Two empty domains of one type count as equal whatever else they hold.
            if (isEmpty())
            {
                return element.isEmpty();
            }

            switch (type)
            {
            case POINTER:
                return ((PointerDomain)this).equals0((AptPointerDomain)element);

            case OBJECT:
            case STRING:
            case REFERENCE:
            case NULLABLE:
                return ((ObjectDomain)this).equals0((AptObjectDomain)element);

            case ARRAY:
                return ((ArrayObjectDomain)this).equals0((AptObjectDomain)element);

            // Boolean domains are never equal by value unless they are the same instance, so joins
            // and intersections of booleans always go on to join0/intersect0.
            case BOOLEAN:  // only two constants or variable, yeah
                return false;

            case BYTE:
            case UBYTE:
            case SHORT:
            case USHORT:
            case INT:
            case UINT:
            case LONG:
            case ULONG:
            case WCHAR:
                return ((IntegralDomain)this).equals0((AptIntegralDomain)element);

            case FLOAT:
            case DOUBLE:
                return ((FloatingPointDomain)this).equals0((AptFloatingPointDomain)element);


            // Domains with no value-level comparison, such as method, void and decimal, compare
            // equal whenever their type codes match.
            default:
                return true;
            }

        }

        /// <summary>
        /// Clone this guy.
        /// (Doesn't copy symbolic value)
        /// </summary>
        /// <returns> A clone of the this point. </returns>
        public virtual object Clone()
        {
            // The clone is shallow; reference fields, including the symbolic value, are shared
            // with the original.
            try
            {
                return MemberwiseClone();
            }
            catch (Exception)
            {
                return this;
            }
        }
    }
}
