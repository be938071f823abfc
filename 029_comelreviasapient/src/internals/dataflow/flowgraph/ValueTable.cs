/*
 * Builds and holds the variable table for one method's dataflow graph: an array in which each
 * variable's slot is its index. The constructor fills the table in a fixed order. First come
 * seventeen shared external variables, then this and super for non-static methods, then a result
 * variable when the return type is not void, then one variable per parameter. The add methods
 * append any later variables. The count after this and super is kept as numberOfSpecial, and
 * findUserVariable searches only past that point. translateType turns a type reference's kind into
 * the type code given to new variables, and pseudo picks the shared external variable that matches
 * a type reference.
 */
using System;
using System.Text;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.fsa;
using com.elrevia.sapient.internals.dataflow.tuples;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
    public class ValueTable : IValueTable
    {
        // the domain type codes under the names the tuples use
        public const int I1 = AptDomainType_Fields.I1, U1 = AptDomainType_Fields.U1, I2 = AptDomainType_Fields.I2, U2 = AptDomainType_Fields.U2;
        public const int I4 = AptDomainType_Fields.I4, U4 = AptDomainType_Fields.U4, I8 = AptDomainType_Fields.I8, U8 = AptDomainType_Fields.U8;
        public const int CHAR = AptDomainType_Fields.CHAR, FLOAT = AptDomainType_Fields.FLOAT, DOUBLE = AptDomainType_Fields.DOUBLE, BOOLEAN = AptDomainType_Fields.BOOLEAN;

        // variable types
        private const int TypeUnknown = 0;
        private const int TypeBad = 0;
        private const int TypeI1 = 1;
        private const int TypeU1 = 2;
        private const int TypeI2 = 3;
        private const int TypeU2 = 4;
        private const int TypeI4 = 5;
        private const int TypeU4 = 6;
        private const int TypeI8 = 7;
        private const int TypeU8 = 8;
        private const int TypeChar = 9;
        private const int TypeFloat = 10;
        private const int TypeDouble = 11;
        private const int TypeBoolean = 13;
        private const int TypeObject = 14;
        private const int TypeArray = 15;
        private const int TypeString = 16;
        private const int TypeVoid = 17;
        private const int TypeNullableStruct = 20;
        private const int TypeNullable = 21;

        // variable kinds
        private const int VarKindResult = 2;
        private const int VarKindThis = 4;
        private const int VarKindSuper = 5;
        private const int VarKindExternal = 6;

        // method modifiers
        private const int ModifierStatic = 16;

        // type reference kinds
        private const int KindBad = 400;
        private const int KindVoid = 401;
        private const int KindSbyte = 402;
        private const int KindByte = 403;
        private const int KindShort = 404;
        private const int KindUshort = 405;
        private const int KindChar = 406;
        private const int KindInteger = 407;
        private const int KindUinteger = 408;
        private const int KindLong = 409;
        private const int KindUlong = 410;
        private const int KindFloat = 411;
        private const int KindDouble = 412;
        private const int KindBoolean = 413;
        private const int KindTypeParameter = 414;
        private const int KindWildcard = 415;
        private const int KindNull = 416;
        private const int KindClassOrInterface = 500;
        private const int KindWithinClassOrInterface = 501;
        private const int KindWithinMethod = 502;
        private const int KindArray = 503;
        private const int KindPointer = 504;
        private const int KindReference = 505;
        private const int KindUnknown = 506;
        private const int KindNullable = 507;

        private Var thisVar;
        private Var superVar;
        private UserVariable resultVar;
        /// <summary>
        /// Static, so one counter numbers all the external variables below. Static initializers run
        /// in textual order, so these variables get indexes 0 to 16 in declaration order. The
        /// constructor adds them in that same order, so each one's index equals its slot.
        /// </summary>
        private static int numberOfExternalVars = 0;
        private int numberOfVars;
        /// <summary>
        /// Count of leading slots that hold the external variables plus, for instance methods, this
        /// and super: 17 for a static method, 19 otherwise.
        /// </summary>
        private int numberOfSpecial;
        private Var[] vars;

        /// <summary>
        /// One shared instance per type. Every ValueTable adds these same objects, so they do not
        /// belong to any single table.
        /// </summary>
        private static readonly UserVariable externalI1Variable = new UserVariable(TypeI1, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalU1Variable = new UserVariable(TypeU1, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalCharVariable = new UserVariable(TypeChar, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalI2Variable = new UserVariable(TypeI2, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalU2Variable = new UserVariable(TypeU2, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalI4Variable = new UserVariable(TypeI4, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalU4Variable = new UserVariable(TypeU4, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalI8Variable = new UserVariable(TypeI8, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalU8Variable = new UserVariable(TypeU8, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalFloatVariable = new UserVariable(TypeFloat, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalDoubleVariable = new UserVariable(TypeDouble, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalBooleanVariable = new UserVariable(TypeBoolean, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalObjectVariable = new UserVariable(TypeObject, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalStringVariable = new UserVariable(TypeString, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalVoidVariable = new UserVariable(TypeVoid, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalNullableVariable = new UserVariable(TypeNullable, "NULLABLE", VarKindExternal, null, numberOfExternalVars++);
        private static readonly UserVariable externalBadVariable = new UserVariable(TypeBad, "EXTERNAL", VarKindExternal, null, numberOfExternalVars++);

        /// <summary>
        /// Trims the backing array to exactly numberOfVars entries and keeps the trimmed copy. The
        /// next addVariable then finds the array full and grows it into a new array, so an array
        /// returned earlier does not show variables added later.
        /// </summary>
        public Var[] Variables
        {
            get
            {
                if (vars.Length != numberOfVars)
                {
                    Var[] newVars = new Var[numberOfVars];
                    Array.Copy(vars, 0, newVars, 0, numberOfVars);
                    vars = newVars;
                }
                return vars;
            }
        }

        public Var ThisVar
        {
            get { return thisVar; }
        }

        public Var SuperVar
        {
            get { return superVar; }
        }

        public UserVariable ResultVar
        {
            get { return resultVar; }
        }

        public int NumberOfVars
        {
            get { return numberOfVars; }
        }

        public ValueTable(AptMethod method)
        {
            int flags = method.Modifiers;

            // Create the upstream variable to provide dataflow into the CFG
            vars = new Var[numberOfVars + 17];
            // The array was sized for exactly these 17 adds, because numberOfVars is still 0. The
            // next variable after them makes addVariable grow the array from 17 to 27 slots.
            addVariable(externalI1Variable);
            addVariable(externalU1Variable);
            addVariable(externalCharVariable);
            addVariable(externalI2Variable);
            addVariable(externalU2Variable);
            addVariable(externalI4Variable);
            addVariable(externalU4Variable);
            addVariable(externalI8Variable);
            addVariable(externalU8Variable);
            addVariable(externalFloatVariable);
            addVariable(externalDoubleVariable);
            addVariable(externalBooleanVariable);
            addVariable(externalObjectVariable);
            addVariable(externalStringVariable);
            addVariable(externalVoidVariable);
            addVariable(externalNullableVariable);
            addVariable(externalBadVariable);

            // Bit 16 of the modifiers marks a static method, which gets no this or super.
            // Otherwise this takes slot 17 and super takes slot 18.
            if ((flags & ModifierStatic) == 0)
            {
                // create this and super variables
                thisVar = new SpecialVariable(TypeObject, VarKindThis, numberOfVars);
                addVariable(thisVar);
                superVar = new SpecialVariable(TypeObject, VarKindSuper, numberOfVars);
                addVariable(superVar);
            }
            else
            {
                thisVar = null;
                superVar = null;
            }
            // Everything added so far counts as special. findUserVariable starts its search here,
            // so it never returns the externals, this or super.
            numberOfSpecial = numberOfVars;

            // create result variable for users to fill out
            AptType resultTypeRef = method.ReturnType;
            // A void method gets no result variable, and ResultVar stays null. Otherwise the
            // result takes the next slot, for example slot 19 for a non-static method.
            if (resultTypeRef.Kind != KindVoid)
            {
                resultVar = new UserVariable(translateType(resultTypeRef), "$result", VarKindResult, null, numberOfVars);
                addVariable(resultVar);
            }
            else
                resultVar = null;

            // create parameter variables
            AptVariable[] parameters = method.getParameters();
            // Each parameter records both its table slot and its position i in the parameter list.
            // For a static void method with two parameters, they land in slots 17 and 18 with
            // positions 0 and 1.
            for (int i = 0; i < parameters.Length; i++)
            {
                UserVariable v = new ParameterVariable(translateType(parameters[i].getType()),
                                            parameters[i].Name, parameters[i], numberOfVars, i);
                addVariable(v);
            }
        }

        /// <summary>
        /// Maps a type reference to the shared external variable of its type. A null reference or
        /// any array dimension gives the object variable, and each primitive kind gives its own
        /// variable. Kinds without a case here, such as array, pointer or reference kinds with no
        /// dimensions, fall through to the object variable.
        /// </summary>
        public UserVariable pseudo(AptType typeRef)
        {
            if (typeRef == null)
                return externalObjectVariable;
            if (typeRef.NumberOfArrayDimensions != 0)
                return externalObjectVariable;

            switch (typeRef.Kind)
            {
                case KindByte:
                    return externalU1Variable;
                case KindChar:
                    return externalCharVariable;
                case KindDouble:
                    return externalDoubleVariable;
                case KindFloat:
                    return externalFloatVariable;
                case KindInteger:
                    return externalI4Variable;
                case KindLong:
                    return externalI8Variable;
                case KindShort:
                    return externalI2Variable;
                case KindSbyte:
                    return externalI1Variable;
                case KindUinteger:
                    return externalU4Variable;
                case KindUlong:
                    return externalU8Variable;
                case KindUshort:
                    return externalU2Variable;
                case KindBoolean:
                    return externalBooleanVariable;
                case KindBad:
                    return externalBadVariable;
                case KindNull:
                    return externalObjectVariable;
                case KindClassOrInterface:
                case KindWithinClassOrInterface:
                case KindWithinMethod:
                // Unlike translateType, this method checks a KindNullable reference the same way
                // as a class type. The string check runs first, then the nullable check, with the
                // object variable as the fallback.
                case KindNullable:
                    if (typeRef.IsString)
                        return externalStringVariable;
                    if (typeRef.isNullable())
                        return externalNullableVariable;
                    return externalObjectVariable;
                case KindTypeParameter:
                case KindWildcard:
                    return externalObjectVariable;
                case KindVoid:
                    return externalVoidVariable;
            }
            return externalObjectVariable;   // default should never happend
        }

        /// <summary>
        /// Checks array dimensions before the kind, so an int array yields TypeArray rather than
        /// TypeI4. Type parameters, wildcards, the null kind and array, pointer or reference kinds
        /// give TypeObject. KindNullable gives TypeNullableStruct, while a class-like reference
        /// whose isNullable is true gives TypeNullable. Null, bad, unknown and unmatched kinds give
        /// TypeUnknown.
        /// </summary>
        public static int translateType(AptType typeRef)
        {
            if (typeRef == null)
                return TypeUnknown;
            if (typeRef.NumberOfArrayDimensions != 0)
                return TypeArray;

            switch (typeRef.Kind)
            {
                case KindByte:
                    return TypeU1;
                case KindChar:
                    return TypeChar;
                case KindDouble:
                    return TypeDouble;
                case KindFloat:
                    return TypeFloat;
                case KindInteger:
                    return TypeI4;
                case KindLong:
                    return TypeI8;
                case KindShort:
                    return TypeI2;
                case KindSbyte:
                    return TypeI1;
                case KindUinteger:
                    return TypeU4;
                case KindUlong:
                    return TypeU8;
                case KindUshort:
                    return TypeU2;
                case KindBoolean:
                    return TypeBoolean;
                case KindNull:
                    return TypeObject;
                case KindTypeParameter:
                case KindWildcard:
                case KindArray:
                case KindPointer:
                case KindReference:
                    return TypeObject;
                case KindVoid:
                    return TypeVoid;
                case KindNullable:
                    return TypeNullableStruct;
                case KindClassOrInterface:
                case KindWithinClassOrInterface:
                case KindWithinMethod:
                    // The string check comes first, so a string type gives TypeString even if
                    // isNullable would also be true.
                    if (typeRef.IsString)
                        return TypeString;
                    if (typeRef.isNullable())
                        return TypeNullable;
                    return TypeObject;
                case KindBad:
                    return TypeUnknown;
                case KindUnknown:
                    return TypeUnknown;
            }
            return TypeUnknown;   // default should never happend
        }

        /// <summary>
        /// Scans the non-special slots for the first UserVariable whose Key equals key. Because key
        /// is typed Object, == compares references. Variables of other classes are skipped, and the
        /// method returns null when nothing matches.
        /// </summary>
        public IUserVariable findUserVariable(Object key)
        {
            for (int i = numberOfSpecial; i < numberOfVars; i++)
            {
                Var v = vars[i];
                if (v is UserVariable)
                {
                    UserVariable uv = (UserVariable)v;
                    if (uv.Key == key)
                        return uv;
                }
            }
            return null;
        }

        /// <summary>
        /// The type code comes from translateType of the variable's declared type, and the kind is
        /// whatever the caller passes. The new variable's index is the slot it lands in.
        /// </summary>
        public IUserVariable addUserVariable(AptVariable @var, int varKind)
        {
            UserVariable newVar = new UserVariable(translateType(@var.getType()),
                                        @var.Name, varKind, @var, numberOfVars);
            addVariable(newVar);
            return newVar;
        }

        /// <summary>
        /// Works like addUserVariable, but creates a MemberVariable and takes no kind argument.
        /// </summary>
        public IUserVariable addMemberVariable(AptVariable @var)
        {
            UserVariable newVar = new MemberVariable(translateType(@var.getType()),
                                        @var.Name, @var, numberOfVars);
            addVariable(newVar);
            return newVar;
        }

        /// <summary>
        /// The type code is used as given, without translation. source must be a tuples.Tuple, or
        /// the cast throws InvalidCastException.
        /// </summary>
        public ITempVariable addTempVariable(int type, ITuple source)
        {
            TempVariable newVar = new TempVariable(type, (tuples.Tuple)source, numberOfVars);
            addVariable(newVar);
            return newVar;
        }

        /// <summary>
        /// Reads slot i of the backing array directly. This is the same slot numbering the
        /// constructor and add methods pass when they create variables.
        /// </summary>
        public Var getVar(int i)
        {
            return vars[i];
        }

        /// <summary>
        /// Builds a multi-line dump with one line per variable in slot order, each showing the
        /// variable's own brief text and its VarIndex.
        /// </summary>
        public string printBrief()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Dump of variables table\n");
            for (int i = 0; i < numberOfVars; i++)
            {
                Var v = vars[i];
                sb.Append(" . ");
                sb.Append(v.printBrief());
                sb.Append(" [idx = " + v.VarIndex + "]\n");
            }
            return sb.ToString();
        }

        public int numberOfSpecialVars()
        {
            return numberOfSpecial;
        }

        /// <summary>
        /// Appends v at slot numberOfVars, growing the array first when it is full. The array grows
        /// by 10 slots while its length is at most 100, then by a tenth of its length: 17 becomes
        /// 27, 107 becomes 117, 1000 becomes 1100. From a length of 100010 the step would exceed
        /// 10000, so the method throws OutOfMemoryException instead of growing.
        /// </summary>
        private void addVariable(Var v)
        {
            if (numberOfVars == vars.Length)
            {
                int delta = (vars.Length > 100) ? vars.Length / 10 : 10;
                if (delta > 10000)
                    throw new OutOfMemoryException("Number of vars is too large: " + numberOfVars);
                Var[] newVars = new Var[vars.Length + delta];
                Array.Copy(vars, 0, newVars, 0, vars.Length);
                vars = newVars;
            }
            vars[numberOfVars++] = v;
        }


    }
}
