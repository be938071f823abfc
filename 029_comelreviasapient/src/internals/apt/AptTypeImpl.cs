/*
 * Describes one type in the model as a kind code plus optional parts: a declaration reference for
 * named types, an element type and per-dimension bound expressions for arrays and pointers,
 * template parameters, and a bit mask of flags. Kind tests are plain comparisons, while IsString
 * and Root ask the SourceAccessor once and cache the answer in the mask. getTypeName maps a kind
 * and a numeric language code to a spelling. isAssignableTo applies a numeric widening table,
 * unwraps nullable wrappers through their first template parameter and hands class-like types to
 * isDerivedFrom. Array bounds are folded by AptRangeTypeImpl's evaluators, using Int as the
 * fallback kind.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.util;
using Type = com.elrevia.sapient.apt.AptType_Fields;

namespace com.elrevia.sapient.internals.apt
{
    /// <summary>
    /// Equals is structural, but isDerivedFrom falls back to reference identity, so two equal but
    /// distinct instances do not count as derived from each other.
    /// </summary>
    public class AptTypeImpl : AptObjectImpl, AptType
    {
        /// <summary>
        /// Builds a type with no declaration, no element type, no dimensions and primitiveLanguage
        /// 0, so Language, IsString and Root depend on SourceAccessor.
        /// </summary>
        public AptTypeImpl(int kind) : this(kind, null, null, null, 0)
        {
        }
        /// <summary>
        /// A nonzero primitiveLanguage marks a type whose language is known: Language returns it
        /// directly, and IsString and Root report false without consulting SourceAccessor.
        /// </summary>
        public AptTypeImpl(int kind, int primitiveLanguage) : this(kind, null, null, null, 0)
        {
            this.primitiveLanguage = primitiveLanguage;
        }

        public AptTypeImpl(int kind, object ast, AptDeclarationReference declaration, AptType elementType, int nDimensions) : base(kind, ast)
        {
            this.declaration = declaration;
            this.elementType = elementType;
            this.nDimensions = nDimensions;
            // One bound slot per dimension, all null until setArrayBoundExpression fills them; a
            // null slot means the dimension has no fixed size and its bounds fall back to int
            // defaults.
            dimExpressions = new AptExpression[nDimensions];
            for (int i = 0; i < nDimensions; ++i)
                dimExpressions[i] = null;
            // instanceCountTotal counts every construction; instanceCountLive is decremented again
            // in the finalizer, so it counts instances not yet finalized.
            instanceCountTotal++;
            instanceCountLive++;
        }

        ~AptTypeImpl()
        {
            instanceCountLive--;
        }

        public int NumberOfArrayDimensions => nDimensions;

        /// <summary>
        /// Relies on the kind constants numbering the built-in types consecutively, from just after
        /// VOID up to and including NULL, so VOID itself is excluded.
        /// </summary>
        public bool BuitlinType
        {

            get
            {
                return kind > Type.VOID && kind <= Type.NULL;
            }
        }

        /// <summary>
        /// True once any dimension has a bound expression, so a two-dimensional array with only its
        /// second bound set already counts as fixed size; a type with zero dimensions is never
        /// fixed size.
        /// </summary>
        public bool FixedSize
        {

            get
            {
                for (int i = 0; i < nDimensions; i++)
                {
                    if (dimExpressions[i] != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool BooleanType => kind == Type.BOOLEAN;

        public bool IntegerType
        {

            get
            {
                // Range test over the kind numbering: any kind numbered from BYTE to ULONG counts
                // as an integer.
                return kind >= Type.BYTE && kind <= Type.ULONG;
            }
        }

        public bool SignedIntegerType => kind == Type.BYTE || kind == Type.SHORT || kind == Type.INT || kind == Type.LONG;

        /// <summary>
        /// CHAR counts as unsigned but not as signed, and BOOLEAN counts as neither.
        /// </summary>
        public bool UnsignedIntegerType => kind == Type.UBYTE || kind == Type.USHORT || kind == Type.UINT || kind == Type.ULONG || kind == Type.CHAR;

        public bool RealType => kind == Type.FLOAT || kind == Type.DOUBLE;

        public bool DecimalType => kind == Type.DECIMAL;

        public bool Interface => kind == Type.INTERFACE_TYPE;

        public bool Class => kind == Type.CLASS_TYPE;

        public bool Struct => kind == Type.STRUCT_TYPE;

        public bool Array => kind == Type.ARRAY_TYPE;

        public bool Pointer => kind == Type.POINTER_TYPE;

        public bool IsString
        {
            get
            {
                // The INITED bit records that the lookup has already run, so
                // SourceAccessor.isStringType is called at most once per instance. A null
                // SourceAccessor at that moment caches false for good, since these bits are never
                // cleared.
                if ((mask & IS_STRING_INITED) == 0)
                {
                    if (primitiveLanguage != 0)
                    {
                        mask |= IS_STRING_INITED;
                    }
                    else if (SourceAccessor != null && SourceAccessor.isStringType(this))
                    {
                        mask |= IS_STRING | IS_STRING_INITED;
                    }
                    else
                    {
                        mask |= IS_STRING_INITED;
                    }
                }
                return (mask & IS_STRING) == IS_STRING;
            }
        }

        public bool Root
        {
            get
            {
                // Same memoizing pattern as IsString, using the IS_OBJECT bits and
                // SourceAccessor.isObjectType; Root is the first thing isDerivedFrom and
                // isAssignableTo test.
                if ((mask & IS_OBJECT_INITED) == 0)
                {
                    if (primitiveLanguage != 0)
                    {
                        mask |= IS_OBJECT_INITED;
                    }
                    else if (SourceAccessor != null && SourceAccessor.isObjectType(this))
                    {
                        mask |= IS_OBJECT | IS_OBJECT_INITED;
                    }
                    else
                    {
                        mask |= IS_OBJECT_INITED;
                    }
                }
                return (mask & IS_OBJECT) == IS_OBJECT;
            }
        }

        public bool Enum { get { return kind == Type.ENUM_TYPE; } }

        public bool Event { get { return kind == Type.EVENT_TYPE; } }

        public bool Delegate { get { return kind == Type.DELEGATE_TYPE; } }

        private string ReferencedDeclarationName
        {
            get
            {
                // Prefers the declaration's qualified name; when there is no declaration, or it
                // yields null, asks SourceAccessor, and returns null when neither is available.
                string s = (declaration != null) ? (declaration.QualifiedName) : null;
                return (s != null) ? s : ((SourceAccessor == null) ? null : SourceAccessor.getTypeName(this));
            }
        }

        public AptType ElementType { get { return elementType; } }

        public AptDeclaration ReferencedDeclaration
        {

            get
            {
                if (declaration != null)
                {
                    return declaration.Declaration;
                } else
                    return null;
            }
        }

        /// <summary>
        /// Settable after construction, so ReferencedDeclaration, ReferencedClass, getTypeName and
        /// the declaration branches of Equals and isDerivedFrom all follow the latest value.
        /// </summary>
        public AptDeclarationReference DeclarationReference
        {
            get { return declaration; }
            set { declaration = value; }
        }

        public AptClass ReferencedClass
        {

            get
            {
                if (declaration != null)
                {
                    // The local shadows the field of the same name; a declaration that is not an
                    // AptClass, such as a template parameter, gives null.
                    AptDeclaration declaration = this.declaration.Declaration;
                    return declaration is AptClass ? (AptClass)declaration : null;
                } else
                    return null;
            }
        }

        public AptDeclaration ReferencedTemplateDeclaration
        {

            get
            {
                if (templateReference != null)
                {
                    return templateReference.Declaration;
                } else
                    return null;
            }
        }

        /// <summary>
        /// Write-only; the stored reference is read back through ReferencedTemplateDeclaration and
        /// ReferencedTemplateClass.
        /// </summary>
        public AptDeclarationReference TemplateDeclaration
        {

            set
            {
                this.templateReference = value;
            }
        }

        public AptClass ReferencedTemplateClass
        {

            get
            {
                if (templateReference != null)
                {
                    AptDeclaration declaration = templateReference.Declaration;
                    return declaration is AptClass ? (AptClass)declaration : null;
                } else
                    return null;
            }
        }

        public override int Language
        {

            get
            {
                // Without a primitive language the language comes from the base object, which
                // needs SourceAccessor; if SourceAccessor is null, this getter throws instead of
                // returning a default.
                if (primitiveLanguage == 0)
                {
                    if (SourceAccessor == null)
                    {
                        throw new System.Exception("Unknown language created at");
                    } else
                        return base.Language;
                } else
                    return primitiveLanguage;
            }
        }

        public AptObject[] getTemplateParameters()
        {
            // Never returns null: an unset list comes back as a new empty array, so callers that
            // index element 0, as the nullable checks in isAssignableTo do, need the list to have
            // been set.
            return templateParameters == null ? new AptObject[0] : templateParameters;
        }

        public void setTemplateParameters(AptObject[] templateParameters)
        {
            this.templateParameters = templateParameters;
        }

        public bool dimensionIsSet(int index)
        {
            // An index at or past the dimension count reports false instead of throwing, unlike
            // the bound accessors below.
            return index < nDimensions && dimExpressions[index] != null;
        }

        public int getLowArrayBound(int index)
        {
            // Folds the dimension's expression with Int as the fallback kind: a null slot gives
            // int.MinValue, a C++ or C# single-value bound gives 0, and a range gives its
            // evaluated low end; the long result is then cast to int.
            return (int)AptRangeTypeImpl.evaluateLowExpression(dimExpressions[index], Int);
        }

        public int getHighArrayBound(int index)
        {
            // Same fold for the upper end: a null slot gives 2147483647, and a C++ or C# literal
            // 10 gives 10.
            return (int)AptRangeTypeImpl.evaluateHighExpression(dimExpressions[index], Int);
        }

        public AptExpression getArrayBoundExpression(int index)
        {
            return dimExpressions[index];
        }

        /// <summary>
        /// The index must be below the dimension count fixed at construction, since the slot array
        /// is never resized.
        /// </summary>
        public void setArrayBoundExpression(int index, AptExpression expr)
        {
            dimExpressions[index] = expr;
        }

        public bool isNullable()
        {
            return (mask & IS_NULLABLE) == IS_NULLABLE;
        }

        /// <summary>
        /// Nullable, const and volatile share the mask with the cached lookups; setting or clearing
        /// one bit leaves the others untouched, and all three take part in Equals.
        /// </summary>
        public void setNullable(bool isNullableFlag)
        {
            if (isNullableFlag)
                mask |= IS_NULLABLE;
            else
                mask &= ~IS_NULLABLE;
        }

        public bool isPackage()
        {
            return this.kind == Type.AST_PACKAGE;
        }

        public bool isBad()
        {
            return this.kind == Type.BAD;
        }

        public void setConst(bool isConstFlag)
        {
            if (isConstFlag)
                mask |= IS_CONST;
            else
                mask &= ~IS_CONST;
        }

        public bool isConst()
        {
            return (mask & IS_CONST) == IS_CONST;
        }

        public void setVolatile(bool isVolatileFlag)
        {
            if (isVolatileFlag)
                mask |= IS_VOLATILE;
            else
                mask &= ~IS_VOLATILE;
        }

        public bool isVolatile()
        {
            return (mask & IS_VOLATILE) == IS_VOLATILE;
        }

        /// <summary>
        /// Prefix for names under language code 32: const wins when both flags are set, so such a
        /// type prints with only "const ".
        /// </summary>
        private string c_vModifier()
        {
            if (isConst())
                return "const ";
            else if (isVolatile())
                return "volatile ";
            else
                return "";
        }

        /// <summary>
        /// Returns the spelling of this kind under a numeric language code, or null for any kind
        /// missing from the switch. For example, INT gives "integer" for code 16, "int" for codes 0
        /// to 2, "System.Int32" for codes without a case, and "const int" for code 32 when const is
        /// set.
        /// </summary>
        public string getTypeName(int language)
        {
            switch (this.kind)
            {
                case Type.BAD_TYPE:
                    return "?";
                case Type.VOID:
                    return "void";
                case Type.POINTER_TYPE:
                    // A pointer with no element type prints as void*; otherwise the element's own
                    // name for the same language gets a "*" suffix, so nested pointers recurse.
                    if (ElementType == null)
                    {
                        return "void*";
                    }
                    return ElementType.getTypeName(language) + "*";
                case Type.BYTE_TYPE:
                    switch (language)
                    {
                        case 1:
                        case 0:
                            return "byte";
                        case 2:
                            return "sbyte";
                        case 16:
                            return "shortint";
                        case 32:
                            return this.c_vModifier() + "char";
                        default:
                            // Codes without their own case fall back to the System-qualified .NET
                            // name, as they do for the other integer kinds below.
                            return "System.SByte";
                    }
                    break;
                case Type.UBYTE:
                    switch (language)
                    {
                        case 4:
                        case 16:
                        case 2:
                            return "byte";
                        case 32:
                            return this.c_vModifier() + "unsigned char";
                        default:
                            return "System.Byte";
                    }
                    break;
                case Type.CHAR:
                    // CHAR is spelled the same under every code and gets no const or volatile
                    // prefix, even for code 32.
                    return "char";
                case Type.BOOLEAN:
                    switch (language)
                    {
                        case 4:
                        case 16:
                        case 0:
                        case 1:
                            return "boolean";
                        case 32:
                            return this.c_vModifier() + "bool";
                        case 2:
                            return "bool";
                        default:
                            return "bool";
                    }
                    break;
                case Type.SHORT_TYPE:
                    switch (language)
                    {
                        case 4:
                        case 2:
                        case 0:
                        case 1:
                            return "short";
                        case 32:
                            return this.c_vModifier() + "short";
                        case 16:
                            return "smallint";
                        default:
                            return "System.Int16";
                    }
                    break;
                case Type.USHORT:
                    switch (language)
                    {
                        case 2:
                            return "ushort";
                        case 16:
                            return "word";
                        case 32:
                            return this.c_vModifier() + "unsigned short";
                        default:
                            return "System.UInt16";
                    }
                    break;
                case Type.INT:
                    switch (language)
                    {
                        case 16:
                        case 4:
                            return "integer";
                        case 0:
                        case 1:
                        case 2:
                            return "int";
                        case 3:
                        case 5:
                            return "System.Int32";
                        case 32:
                            return this.c_vModifier() + "int";
                        default:
                            return "System.Int32";
                    }
                    break;
                case Type.UINT:
                    switch (language)
                    {
                        case 2:
                            return "uint";
                        case 16:
                            return "cardinal";
                        case 32:
                            return this.c_vModifier() + "unsigned int";
                        default:
                            return "System.UInt32";
                    }
                    break;
                case Type.LONG:
                    switch (language)
                    {
                        case 16:
                            return "int64";
                        case 4:
                        case 2:
                        case 0:
                        case 1:
                            return "long";
                        case 32:
                            return this.c_vModifier() + "long long";
                        default:
                            return "System.Int64";
                    }
                    break;
                case Type.ULONG:
                    switch (language)
                    {
                        case 16:
                            return "int64";
                        case 2:
                            return "ulong";
                        case 32:
                            return this.c_vModifier() + "unsigned long long";
                        default:
                            // ULONG takes the unsigned 64-bit name here.
                            return "System.UInt64";
                    }
                    break;
                case Type.FLOAT:
                    switch (language)
                    {
                        case 4:
                        case 16:
                            return "single";
                        case 0:
                        case 1:
                        case 2:
                            return "float";
                        case 32:
                            return this.c_vModifier() + "float";
                        default:
                            return "System.Single";
                    }
                    break;
                case Type.DOUBLE:
                    switch (language)
                    {
                        case 32:
                            return this.c_vModifier() + "double";
                        default:
                            // DOUBLE differs only for code 32, which adds the modifier prefix.
                            return "double";
                    }
                    break;
                case Type.NULL:
                    return "null";
                case Type.DATE_TYPE:
                    return "date";
                case Type.CLASS_TYPE:
                case Type.STRUCT_TYPE:
                case Type.INTERFACE_TYPE:
                case Type.ENUM_TYPE:
                case Type.DELEGATE_TYPE:
                case Type.EVENT_TYPE:
                case Type.AST_PACKAGE:
                    // String-typed declarations get fixed names for codes 1 and 16; every other
                    // code, and every non-string class-like type, uses the declaration name, which
                    // may be null.
                    if (this.IsString)
                    {
                        switch (language)
                        {
                            case 1:
                                return "String";
                            case 16:
                                return "string";
                            default:
                                return this.ReferencedDeclarationName;
                        }
                    }
                    return this.ReferencedDeclarationName;
                case Type.ARRAY_TYPE:
                    // Adds a single "[]" to the element type's name whatever nDimensions is;
                    // ElementType must be set or this throws.
                    return this.ElementType.getTypeName(language) + "[]";
                case Type.DECIMAL:
                    switch (language)
                    {
                        case 2:
                        case 4:
                            return "decimal";
                        case 16:
                            return "currency";
                        default:
                            return "System.Decimal";
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Answers whether this type can stand in for type through inheritance. A Root target
        /// accepts every type when its language is CSHARP_LANGUAGE, VBNET_LANGUAGE or
        /// MSIL_LANGUAGE, class, interface and struct kinds in any language, and pointers when it
        /// is CPP_LANGUAGE. Arrays only go on to the later checks for array targets or a target
        /// named System.Array. Named types compare their declarations, and everything else needs
        /// the very same instance.
        /// </summary>
        public bool isDerivedFrom(AptType type)
        {
            if (type.Root)
            {
                return ((type.Language == AptObject_Fields.CSHARP_LANGUAGE || type.Language == AptObject_Fields.VBNET_LANGUAGE || type.Language == AptObject_Fields.MSIL_LANGUAGE || this.kind == Type.CLASS_TYPE || this.kind == Type.INTERFACE_TYPE || this.kind == Type.STRUCT_TYPE) || (this.kind == Type.POINTER_TYPE && type.Language == AptObject_Fields.CPP_LANGUAGE));
            }
            if (this.Array)
            {
                // Passing this check does not decide the answer; an array then continues to the
                // declaration comparison below.
                if (!type.Array && !type.getTypeName(Type.CSHARP_LANGUAGE).Equals("System.Array"))
                    return false;
            }
            else if (type.Array)
            {
                return false;
            }
            // A class target defers to the class's or template parameter's own isDerivedFrom. A
            // template parameter target is reachable only from another template parameter, never
            // from a class.
            if (declaration != null)
            {
                AptDeclaration reference = type.ReferencedDeclaration;
                var cls = reference as AptClass;
                if (cls != null)
                {
                    AptDeclaration own = declaration.Declaration;
                    if (own is AptClass)
                        return ((AptClass)own).isDerivedFrom(cls);
                    if (own is AptTemplateParameter)
                        return ((AptTemplateParameter)own).isDerivedFrom(cls);
                }
                else if ((reference is AptTemplateParameter parameter))
                {
                    switch (declaration.Declaration)
                    {
                        case AptClass t:
                            return false;
                        case AptTemplateParameter templateParameter:
                            return templateParameter.isDerivedFrom(parameter);
                    }
                }
            }
            // The fallback is reference identity, not Equals, so a distinct but structurally equal
            // instance gives false.
            return this == type;
        }

        /// <summary>
        /// Decides implicit assignability. A null target is false, and a Root target follows the
        /// same language rule as isDerivedFrom, except that structs are not accepted by kind alone.
        /// Otherwise the source kind picks a widening list: UBYTE reaches SHORT, USHORT and every
        /// wider integer, while BYTE reaches only signed kinds, so BYTE to USHORT is false.
        /// </summary>
        public bool isAssignableTo(AptType type)
        {
            if (type == null)
                return false;
            if (type.Root)
            {
                return ((type.Language == AptObject_Fields.CSHARP_LANGUAGE || type.Language == AptObject_Fields.VBNET_LANGUAGE || type.Language == AptObject_Fields.MSIL_LANGUAGE || this.kind == Type.CLASS_TYPE || this.kind == Type.INTERFACE_TYPE) || (this.kind == Type.POINTER_TYPE && type.Language == AptObject_Fields.CPP_LANGUAGE));
            }
            int kind = type.Kind;
            switch (this.kind)
            {
                case Type.BOOLEAN:
                    return kind == Type.BOOLEAN;
                case Type.UBYTE:
                    switch (kind)
                    {
                        case Type.UBYTE:
                        case Type.SHORT:
                        case Type.USHORT:
                        case Type.INT:
                        case Type.UINT:
                        case Type.LONG:
                        case Type.ULONG:
                        case Type.FLOAT:
                        case Type.DOUBLE:
                        case Type.DECIMAL:
                            return true;
                        case Type.CLASS_TYPE:
                        case Type.STRUCT_TYPE:
                            // A CLASS_TYPE or STRUCT_TYPE target flagged nullable is unwrapped to
                            // its first template parameter and checked again, so UBYTE assigns to
                            // a nullable wrapper of INT.
                            if (type.isNullable())
                            {
                                return this.isAssignableTo((AptType)type.getTemplateParameters()[0]);
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                case Type.BYTE:
                    switch (kind)
                    {
                        case Type.BYTE:
                        case Type.SHORT:
                        case Type.INT:
                        case Type.LONG:
                        case Type.FLOAT:
                        case Type.DOUBLE:
                        case Type.DECIMAL:
                            return true;
                        case Type.CLASS_TYPE:
                        case Type.STRUCT_TYPE:
                            if (type.isNullable())
                            {
                                return this.isAssignableTo((AptType)type.getTemplateParameters()[0]);
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                case Type.SHORT:
                    switch (kind)
                    {
                        case Type.SHORT:
                        case Type.INT:
                        case Type.LONG:
                        case Type.FLOAT:
                        case Type.DOUBLE:
                        case Type.DECIMAL:
                            return true;
                        case Type.CLASS_TYPE:
                        case Type.STRUCT_TYPE:
                            if (type.isNullable())
                            {
                                return this.isAssignableTo((AptType)type.getTemplateParameters()[0]);
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                case Type.USHORT:
                    switch (kind)
                    {
                        case Type.USHORT:
                        case Type.INT:
                        case Type.UINT:
                        case Type.LONG:
                        case Type.ULONG:
                        case Type.FLOAT:
                        case Type.DOUBLE:
                        case Type.DECIMAL:
                            return true;
                        case Type.CLASS_TYPE:
                        case Type.STRUCT_TYPE:
                            if (type.isNullable())
                            {
                                return this.isAssignableTo((AptType)type.getTemplateParameters()[0]);
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                case Type.INT:
                    switch (kind)
                    {
                        case Type.INT:
                        case Type.LONG:
                        case Type.FLOAT:
                        case Type.DOUBLE:
                        case Type.DECIMAL:
                            return true;
                        case Type.CLASS_TYPE:
                        case Type.STRUCT_TYPE:
                            if (type.isNullable())
                            {
                                return this.isAssignableTo((AptType)type.getTemplateParameters()[0]);
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                case Type.UINT:
                    switch (kind)
                    {
                        case Type.UINT:
                        case Type.LONG:
                        case Type.ULONG:
                        case Type.FLOAT:
                        case Type.DOUBLE:
                        case Type.DECIMAL:
                            return true;
                        case Type.CLASS_TYPE:
                        case Type.STRUCT_TYPE:
                            if (type.isNullable())
                            {
                                return this.isAssignableTo((AptType)type.getTemplateParameters()[0]);
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                case Type.LONG:
                    switch (kind)
                    {
                        case Type.LONG:
                        case Type.FLOAT:
                        case Type.DOUBLE:
                        case Type.DECIMAL:
                            return true;
                        case Type.CLASS_TYPE:
                        case Type.STRUCT_TYPE:
                            if (type.isNullable())
                            {
                                return this.isAssignableTo((AptType)type.getTemplateParameters()[0]);
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                case Type.ULONG:
                    switch (kind)
                    {
                        case Type.ULONG:
                        case Type.FLOAT:
                        case Type.DOUBLE:
                        case Type.DECIMAL:
                            return true;
                        case Type.CLASS_TYPE:
                        case Type.STRUCT_TYPE:
                            if (type.isNullable())
                            {
                                return this.isAssignableTo((AptType)type.getTemplateParameters()[0]);
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                // FLOAT widens only to DOUBLE, and DOUBLE only to itself; neither reaches DECIMAL.
                case Type.FLOAT:
                    switch (kind)
                    {
                        case Type.FLOAT:
                        case Type.DOUBLE:
                            return true;
                        case Type.CLASS_TYPE:
                        case Type.STRUCT_TYPE:
                            if (type.isNullable())
                            {
                                return this.isAssignableTo((AptType)type.getTemplateParameters()[0]);
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                case Type.DOUBLE:
                    switch (kind)
                    {
                        case Type.DOUBLE:
                            return true;
                        case Type.CLASS_TYPE:
                        case Type.STRUCT_TYPE:
                            if (type.isNullable())
                            {
                                return this.isAssignableTo((AptType)type.getTemplateParameters()[0]);
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                // CHAR widens like USHORT and also to CHAR itself, whereas USHORT does not widen
                // to CHAR.
                case Type.CHAR:
                    switch (kind)
                    {
                        case Type.USHORT:
                        case Type.CHAR:
                        case Type.INT:
                        case Type.UINT:
                        case Type.LONG:
                        case Type.ULONG:
                        case Type.FLOAT:
                        case Type.DOUBLE:
                        case Type.DECIMAL:
                            return true;
                        case Type.CLASS_TYPE:
                        case Type.STRUCT_TYPE:
                            if (type.isNullable())
                            {
                                return this.isAssignableTo((AptType)type.getTemplateParameters()[0]);
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                // An array assigns to an array, a pointer, or a class type named System.Array. The
                // element types must then agree on const and volatile, where dropping either
                // qualifier fails but adding one is allowed, and they are compared recursively.
                case Type.ARRAY_TYPE:
                    if (kind != Type.ARRAY_TYPE && kind != Type.POINTER_TYPE)
                    {
                        if (kind == Type.CLASS_TYPE && type.getTypeName(Type.CSHARP_LANGUAGE).Equals("System.Array"))
                        {
                            return true;
                        }
                        return false;
                    }
                    if (ElementType.isConst() && !type.ElementType.isConst())
                    {
                        return false;
                    }
                    if (ElementType.isVolatile() && !type.ElementType.isVolatile())
                    {
                        return false;
                    }
                    return ElementType.isAssignableTo(type.ElementType);
                case Type.DECIMAL:
                    return kind == Type.DECIMAL;
                case Type.DATE_TYPE:
                    return kind == Type.DATE_TYPE;
                case Type.POINTER_TYPE:
                    if (kind != Type.POINTER_TYPE && kind != Type.ARRAY_TYPE)
                    {
                        return false;
                    }
                    // A pointer with no element type on either side, as for void*, matches any
                    // pointer or array without further checks.
                    if (ElementType == null || type.ElementType == null)
                    {
                        return true;
                    }
                    if (ElementType.isConst() && !type.ElementType.isConst())
                    {
                        return false;
                    }
                    if (ElementType.isVolatile() && !type.ElementType.isVolatile())
                    {
                        return false;
                    }
                    return ElementType.isAssignableTo(type.ElementType);
                case Type.CLASS_TYPE:
                case Type.STRUCT_TYPE:
                case Type.INTERFACE_TYPE:
                    // Two nullable wrappers compare their wrapped types; a nullable source with a
                    // plain target, or the reverse, goes through isDerivedFrom.
                    if (type.isNullable() && this.isNullable())
                    {
                        return ((AptType)this.getTemplateParameters()[0]).isAssignableTo((AptType)type.getTemplateParameters()[0]);
                    }
                    return this.isDerivedFrom(type);
                case Type.ENUM_TYPE:
                case Type.DELEGATE_TYPE:
                    // Equals adds structural matches on top of isDerivedFrom's declaration and
                    // identity checks.
                    return this.Equals(type) || this.isDerivedFrom(type);
                // The null type assigns to class, interface, delegate, array and pointer kinds,
                // but not to STRUCT_TYPE or ENUM_TYPE.
                case Type.NULL:
                    switch (kind)
                    {
                        case Type.CLASS_TYPE:
                        case Type.INTERFACE_TYPE:
                        case Type.DELEGATE_TYPE:
                        case Type.ARRAY_TYPE:
                        case Type.POINTER_TYPE:
                            return true;
                        default:
                            return false;
                    }
                    break;
            }
            // Any source kind without a case, such as VOID or BAD, is assignable to nothing.
            return false;
        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitType(this);
        }

        public override void visitChildren(AptVisitor visitor)
        {
            // Only the element type is a child; the declaration, dimension bounds and template
            // parameters are not visited.
            visitor.visit(elementType);
        }

        /// <summary>
        /// Structural equality: kind, dimension count and the nullable, const and volatile bits
        /// must match, while the cached string and root bits are ignored because they only memoize
        /// lookups. When this type has an element type, the result rests on the element types
        /// alone; otherwise it rests on the declaration references.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is AptTypeImpl)
            {
                AptTypeImpl other = (AptTypeImpl)o;
                if (this.kind != other.kind || nDimensions != other.nDimensions)
                {
                    return false;
                }
                // XOR keeps only the bits that differ, and masking to the three modifier flags
                // drops the cached lookup bits; const on one side only leaves 0x20 and fails.
                if (((mask ^ other.mask) & (IS_NULLABLE | IS_CONST | IS_VOLATILE)) != 0)
                {
                    return false;
                }
                if (elementType != null)
                {
                    return elementType.Equals(other.ElementType);
                } else
                    return declaration == null || declaration.Equals(other.declaration);
            } else
                return false;
        }

        public override int GetHashCode()
        {
            // Leaves out the declaration, since a type with no declaration equals one that has
            // any declaration.
            int hash = this.kind ^ nDimensions;
            if (elementType != null)
            {
                hash ^= elementType.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// Shared instances for the primitive kinds, made with primitiveLanguage 0; because they
        /// are shared, setNullable, setConst or setVolatile on one of them changes it for every
        /// user.
        /// </summary>
        public static readonly AptTypeImpl Bad = new AptTypeImpl(Type.BAD);
        public static readonly AptTypeImpl UByte = new AptTypeImpl(Type.UBYTE);
        public static readonly AptTypeImpl Byte = new AptTypeImpl(Type.BYTE);
        public static readonly AptTypeImpl Short = new AptTypeImpl(Type.SHORT);
        public static readonly AptTypeImpl UShort = new AptTypeImpl(Type.USHORT);
        public static readonly AptTypeImpl Char = new AptTypeImpl(Type.CHAR);
        public static readonly AptTypeImpl Int = new AptTypeImpl(Type.INT);
        public static readonly AptTypeImpl UInt = new AptTypeImpl(Type.UINT);
        public static readonly AptTypeImpl Long = new AptTypeImpl(Type.LONG);
        public static readonly AptTypeImpl ULong = new AptTypeImpl(Type.ULONG);
        public static readonly AptTypeImpl Float = new AptTypeImpl(Type.FLOAT);
        public static readonly AptTypeImpl Double = new AptTypeImpl(Type.DOUBLE);
        public static readonly AptTypeImpl Boolean = new AptTypeImpl(Type.BOOLEAN);
        public static readonly AptTypeImpl Void = new AptTypeImpl(Type.VOID);
        public static readonly AptTypeImpl Null = new AptTypeImpl(Type.NULL);
        public static readonly AptTypeImpl Decimal = new AptTypeImpl(Type.DECIMAL);
        public static readonly AptTypeImpl Date = new AptTypeImpl(Type.DATE_TYPE);
        private int primitiveLanguage = 0;
        private int nDimensions;
        /// <summary>
        /// One bound expression per dimension, sized to nDimensions at construction and never
        /// resized.
        /// </summary>
        AptExpression[] dimExpressions;
        AptObject[] templateParameters;
        AptDeclarationReference templateReference;
        /// <summary>
        /// Element of an array or pointer; it is also the only child visited, and the first thing
        /// Equals and GetHashCode consult.
        /// </summary>
        AptType elementType;
        AptDeclarationReference declaration;
        private static int instanceCountTotal = 0;
        private static int instanceCountLive = 0;
        /// <summary>
        /// Each cached lookup pairs an INITED bit, meaning the lookup has already run, with a value
        /// bit; the last three constants are independent modifier flags.
        /// </summary>
        const int IS_OBJECT_INITED = 0x01;
        const int IS_OBJECT = 0x02;
        const int IS_STRING_INITED = 0x04;
        const int IS_STRING = 0x08;
        const int IS_NULLABLE = 0x10;
        const int IS_CONST = 0x20;
        const int IS_VOLATILE = 0x40;
        private int mask = 0;
    }
}
