/*
 * Converts SCI type objects into AptTypeImpl values. convertType is the entry point. It resolves
 * typedef chains, then dispatches on the type kind to per-kind converters, which call back into
 * convertType for element, base and argument types. A null result is reported through
 * converter.error and replaced by AptTypeImpl.Bad. Ordinary types try the inherited primitive
 * lookup first, then map the element kind to a type code; unqualified results are kept per element
 * in a weak-reference cache shared with makeOrdinaryType. The System.Nullable template is looked
 * up lazily and remembered, so convertToNullable depends on an earlier generic conversion.
 */
using System;
using Elrevia.SCI;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.converter.sci;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.converter.sci
{
    public class TypeConverter : com.elrevia.sapient.converter.sci.PrimitiveTypeConverter
    {
        /// <summary>
        /// isArtificial compares a constant's Value with this boxed int, so only a value equal to
        /// an Int32 zero matches; a boxed long 0, for instance, does not.
        /// </summary>
        private readonly static int ZERO = 0;

        private com.elrevia.sapient.converter.sci.IConverter converter;

        private com.elrevia.sapient.converter.sci.SciSourceAccessor sourceAccessor;

	/// <summary>
	/// Filled the first time convertGenericType meets a template instantiation; until then
	/// getNullableTemplate() returns null, and so does convertToNullable.
	/// </summary>
	private SciClass myNullableTemplate = null;

        /// <summary>
        /// Maps a SciElement to a WeakReference holding its AptTypeImpl. A collected target reads
        /// as null, and the type is then rebuilt and stored again. Only unqualified, non-primitive
        /// results are ever stored.
        /// </summary>
        private System.Collections.Hashtable ordinaryTypeCache = new System.Collections.Hashtable();

        public TypeConverter(com.elrevia.sapient.converter.sci.IConverter converter, com.elrevia.sapient.converter.sci.SciSourceAccessor sourceAccessor) : base(sourceAccessor)
        {
            this.converter = converter;
            this.sourceAccessor = sourceAccessor;
        }

        /// <summary>
        /// Reads qualifiers from the canonical text of the typedef-resolved type, so a typedef of a
        /// const type counts. Example: "volatile const int" matches through the second prefix and
        /// "const volatile int" through the first; owner is not consulted.
        /// </summary>
        public bool isConst(SciType sciType, SciObject owner)
        {
            if (sciType == null) return false;
            sciType = skipTypeDef(sciType);
            String text = sciType.GetCanonicalText();
            if (text == null) return false;
            return text.StartsWith("const ") || text.StartsWith("volatile const ");
        }

        /// <summary>
        /// Mirrors isConst: "volatile int" and "const volatile int" match, "const int" does not,
        /// and a null type or null canonical text gives false.
        /// </summary>
        public bool isVolatile(SciType sciType, SciObject owner)
        {
            if (sciType == null) return false;
            sciType = skipTypeDef(sciType);
            String text = sciType.GetCanonicalText();
            if (text == null) return false;
            return text.StartsWith("volatile ") || text.StartsWith("const volatile ");
        }

        /// <summary>
        /// Null input gives Bad with no error report. The Null and Void kinds return shared values
        /// at once. Any kind the switch does not list leaves result null, which is reported and
        /// turned into Bad.
        /// </summary>
        public AptTypeImpl convertType(SciType sciType, SciObject owner)
        {
            if (sciType == null) return AptTypeImpl.Bad;
            AptTypeImpl result = null;
            // The trace casts the unresolved type to SciReference, so it names the element as
            // written, before typedefs are skipped.
            if (IConverter_Fields.TRACE_TYPE) converter.debug("Convert type " + ((SciReference) sciType).ReferencedElement);
            sciType = skipTypeDef(sciType);
            // The finally block prints DONE even when a nested converter throws; the exception
            // still propagates and no Bad value is returned.
            try
            {
                switch (sciType.Kind)
                {
                    case SciTypeKind.SciNullTypeKind:
                        return AptTypeImpl.Null;

                    case SciTypeKind.SciVoidTypeKind:
                        return AptTypeImpl.Void;

                    case SciTypeKind.SciOrdinaryTypeKind:
                    case SciTypeKind.SciPrimitiveTypeKind:
                        result = convertOrdinaryType(sciType, owner);
                        break;

                    case SciTypeKind.SciSetTypeKind:
                        result = convertSetType(sciType, owner);
                        break;

                    case SciTypeKind.SciArrayTypeKind:
                        result = convertArrayType(sciType, owner);
                        break;

                    case SciTypeKind.SciPointerTypeKind:
                        result = convertPointerType(sciType, owner);
                        break;

                    case SciTypeKind.SciCompoundTypeKind:
                        result = convertCompaundType(sciType, owner);
                        break;

                    case SciTypeKind.SciGenericTypeKind:
                        result = convertGenericType(sciType, owner);
                        break;
                }
            }
            finally
            {
                if (IConverter_Fields.TRACE_TYPE) converter.debug("DONE");
            }
            if (result == null)
            {
                converter.error("Type '" + sciType.GetCanonicalText() + "' conversion error. Context:" + converter.sciObjectToString(owner));
                return AptTypeImpl.Bad;
            }
            return result;
        }

	/// <summary>
	/// Handles two cases. An instantiation's specialized arguments become template parameters. A
	/// bare template reference yields a plain ordinary type with no parameters.
	/// </summary>
	private AptTypeImpl convertGenericType(SciType sciType, SciObject owner)
        {
            SciElement sciDecl = getReferencedElement(sciType);
            if (sciDecl == null)
            {
                converter.error("Generic type doesn't have referenced element " + converter.sciObjectToString(owner));
                return null;
            }
            SciTemplate sciTemplate = null;
            bool isNullable = false;
            SafeArrayList parameters = null;
            if (sciDecl is SciTemplateInstantiation) 
            {
                SciTemplateInstantiation sciInst = (SciTemplateInstantiation) sciDecl;
                sciTemplate = sciInst.InstantiatedTemplate;
                System.Collections.IEnumerable sciSpecParamsIter = sciInst.SpecializedParameters;
                if (sciSpecParamsIter != null)
                {
		    // Each argument is converted by what its value is. An expression goes through
		    // convertExpression, a type through a recursive convertType with the original owner,
		    // and anything else becomes a generic parameter declaration built from the
		    // unspecialized parameter with no constraints. The order follows
		    // SpecializedParameters, so index i of the result matches argument i.
		    System.Collections.IEnumerator enumerator = sciSpecParamsIter.GetEnumerator();
		    while (enumerator.MoveNext())
		    {
                        SciTemplateSpecializedParameter sciSpecParameter = (SciTemplateSpecializedParameter) enumerator.Current;
                        SciObject sciValue = sciSpecParameter.Value;
                        SciTemplateNonSpecializedParameter sciParam = sciSpecParameter.NonSpecializedParameter;
			SciTemplate owner2 = sciParam.Owner;
                        if (parameters == null)
                        {
                            parameters = new SafeArrayList();
                        }
                        if (sciValue is SciExpression)
                        {
                            parameters.add(converter.convertExpression((SciExpression) sciValue));
                        }
                        else if (sciValue is SciType)
                        {
                            parameters.add(convertType((SciType) sciValue, owner));
                        }
                        else
                        {
                            parameters.add(converter.convertTemplateParameter(AptObject_Fields.GENERIC_PARAMETER_DECLARATION, sciParam, new com.elrevia.sapient.apt.AptTemplateParameterConstraint[0]));
                        }
                    }
                }
                // The instance counts as nullable when its template equals System.Nullable<1>;
                // this call also fills myNullableTemplate for later convertToNullable calls.
                if (sciTemplate.Equals(getNullableTemplate(sciDecl)))
                {
                    isNullable = true;
                }
            }
            else if (sciDecl is SciTemplate)
            {
                sciTemplate = (SciTemplate) sciDecl;
            }
            else
            {
                converter.error("Generic type referenced element isn't template " + converter.sciObjectToString(owner));
                return null;
            }
            // When the cache holds a live entry for sciDecl, result2 is that shared object, and
            // the setters below change it in place.
            AptTypeImpl result2 = makeOrdinaryType(sciDecl, owner, (sciType.isConst()), (sciType.isVolatile()));
            // parameters is non-null only on the instantiation path with at least one argument, so
            // sciTemplate is cast to SciClass only for instantiations. A bare template or an
            // argument-less instance keeps no template data.
            if (result2 != null && parameters != null)
            {
                result2.setTemplateParameters((com.elrevia.sapient.apt.AptObject[]) parameters.toArray(new com.elrevia.sapient.apt.AptObject[parameters.size()]));
                result2.setNullable(isNullable);
                result2.TemplateDeclaration = converter.ReferenceFactory.classReferenceFactory((SciClass) sciTemplate);
            }
            return result2;
        }

        private SciClass getNullableTemplate()
        {
            return myNullableTemplate;
        }

	/// <summary>
	/// Looks the template up through the project of the element passed in. If the lookup returns
	/// null, the field stays null and the lookup repeats on the next call.
	/// </summary>
	private SciClass getNullableTemplate(SciElement decl)
        {
            if (myNullableTemplate == null)
            {
		myNullableTemplate = decl.Project.FindKnownClass("System.Nullable<1>");
            }
            return myNullableTemplate;
        }

        public AptTypeImpl convertToNullable(com.elrevia.sapient.apt.AptType type, SciObject owner)
        {
            // Uses only the remembered template, so this returns null until convertGenericType has
            // converted at least one instantiation, and also when that lookup found nothing.
            SciClass sciTemplate = getNullableTemplate();
            if (sciTemplate != null)
            {
                AptTypeImpl result = makeOrdinaryType(sciTemplate, owner, false, false, false);
                if (result != null)
                {
                    // The result is built apart from the shared cache, so these setters change
                    // only this object.
                    result.setTemplateParameters(new com.elrevia.sapient.apt.AptType[] {type});
                    result.setNullable(true);
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Follows typedef chains from the referenced element, stopping on a missing original type,
        /// a type that refers to itself, or after 101 steps. If resolution moved to a different,
        /// non-ordinary type such as a pointer, conversion restarts in convertType. Otherwise the
        /// final declaration is built as an ordinary type with the final type's qualifiers.
        /// </summary>
        private AptTypeImpl convertCompaundType(SciType sciType, SciObject owner)
        {
            SciType origType = sciType;
            SciElement sciDecl = getReferencedElement(sciType);
            int stack = 0;
            while (sciDecl is SciTypeDef)
            {
                SciType sciDeclType = ((SciTypeDef) sciDecl).OriginalType;
                if (sciDeclType == null || sciDeclType == sciType || stack > 100) break;
                stack++;
                sciType = sciDeclType;
                sciDecl = getReferencedElement(sciType);
            }
            if (sciType != origType && sciType.Kind != SciTypeKind.SciOrdinaryTypeKind)
            {
                return convertType(sciType, owner);
            }
            else
            {
                if (sciDecl != null)
                {
                    return this.makeOrdinaryType(sciDecl, owner, sciType.isConst(), sciType.isVolatile());
                }
                else
                {
                    converter.error("Compaund type doesn't have SciTypedef referenced elemen " + converter.sciObjectToString(owner));
                    return null;
                }
            }
        }

        /// <summary>
        /// The pointee comes from BaseType through a recursive convertType. Without a BaseType,
        /// only a reference to System.Pointer is accepted, and it becomes a pointer to the object
        /// class supplied by sourceAccessor.
        /// </summary>
        private AptTypeImpl convertPointerType(SciType sciType, SciObject owner)
        {
            AptTypeImpl baseType = null;
            SciType sciBaseType = sciType.BaseType;
            if (sciBaseType != null)
            {
                baseType = convertType(sciBaseType, owner);
            }
            else
            {
                SciElement referencedElement = getReferencedElement(sciType);
                if (referencedElement != null && "System.Pointer".Equals(referencedElement.QualifiedName))
                {
                    SciClass objectClass = sourceAccessor.GetObjectClass(referencedElement);
                    baseType = new AptTypeImpl(AptObject_Fields.CLASS_TYPE, objectClass, converter.ReferenceFactory.classReferenceFactory(objectClass), null, 0);
                }
            }
            if (baseType != null)
            {
                AptTypeImpl result = new AptTypeImpl(AptObject_Fields.POINTER_TYPE, sciType != null ? (((SciReference) sciType).ReferencedElement) : null, converter.ReferenceFactory.typeReferenceFactory(baseType), (com.elrevia.sapient.apt.AptType) baseType, 0);
                // Only one qualifier is recorded: a type that is both const and volatile gets
                // setConst alone.
                if (sciType.isConst()) result.setConst(true); else if (sciType.isVolatile()) result.setVolatile(true);
                return result;
            }
            else
            {
                converter.error("Pointer type doesn't have base type " + converter.sciObjectToString(owner));
                return null;
            }
        }

        private AptTypeImpl convertArrayType(SciType sciType, SciObject owner)
        {
            bool isConst = sciType.isConst();
            bool isVolatile = sciType.isVolatile();
            int ranges = 0;
            SafeArrayList exprs = new SafeArrayList();
            // Peels nested array levels into one ARRAY_TYPE. Example: an array whose base is
            // another array of int gives ranges 2, with exprs[0] from the outer level and exprs[1]
            // from the inner one (either may be null), and a single convertType call for int.
            while (sciType.Kind == SciTypeKind.SciArrayTypeKind && sciType.BaseType != null)
            {
                ranges++;
                exprs.add(getRangeExpression(sciType));
                sciType = sciType.BaseType;
            }
            if (ranges > 0)
            {
                // convertType returns Bad rather than null, so result can be dereferenced here; a
                // failed element gives an array of Bad.
                AptTypeImpl result = convertType(sciType, owner);
                result = new AptTypeImpl(AptObject_Fields.ARRAY_TYPE, null, result.DeclarationReference, result, ranges);
                for (int i = 0; i < exprs.size(); i++)
                {
                    result.setArrayBoundExpression(i, (com.elrevia.sapient.apt.AptExpression) exprs.getItem(i));
                }
                // As for pointers, const wins. The flags come from the outermost array level and
                // are read before peeling.
                if (isConst) result.setConst(true); else if (isVolatile) result.setVolatile(true);
                return result;
            }
            else
            {
                converter.error("Array type doesn't have base type " + converter.sciObjectToString(owner));
                return null;
            }
        }

        /// <summary>
        /// A set becomes a one-dimensional array of its ordinary element type with no bound
        /// expression; a null element result passes through as null.
        /// </summary>
        private AptTypeImpl convertSetType(SciType sciType, SciObject owner)
        {
            AptTypeImpl set = convertOrdinaryType(sciType, owner);
            if (set != null) set = new AptTypeImpl(AptObject_Fields.ARRAY_TYPE, null, set.DeclarationReference, set, 1);
            return set;
        }

        private AptTypeImpl convertOrdinaryType(SciType sciType, SciObject owner)
        {
            SciElement referencedElement = getReferencedElement(sciType);
            bool isConst = sciType.isConst();
            bool isVolatile = sciType.isVolatile();
            // Cached entries skip the primitive lookup; only unqualified uses are cached and
            // served from the cache.
            AptTypeImpl cached = referencedElement != null && !isConst && !isVolatile && ordinaryTypeCache[referencedElement] != null ? (AptTypeImpl)((System.WeakReference)ordinaryTypeCache[referencedElement]).Target : null;
            if (cached != null)
            {
                return cached;
            }
            else if (referencedElement != null)
            {
                // When the type is not cached, its qualified name is tried as a primitive first,
                // together with this type's C++ or Delphi range expression. A type is built from
                // the element only if that fails.
                AptTypeImpl spec = getPrimitiveType(getLanguage(sciType, owner), referencedElement.QualifiedName, getRangeExpression(sciType), isConst, isVolatile);
                if (spec != null)
                {
                    return spec;
                }
                int type;
                // Maps the element kind to a type code: struct 503, enum 502, union 501 and
                // delegate 504. Class references and every other kind get 500, the same codes
                // makeOrdinaryType uses.
                switch (referencedElement.Kind)
                {
                    case SciElementKind.SciStructKind:
 	                    type = 503;
		                break;
                    case SciElementKind.SciEnumKind:
                        type = 502;
                        break;
                    case SciElementKind.SciUnionKind:
                        type = 501;
                        break;
                    case SciElementKind.SciDelegateKind:
                        type = 504;
                        break;
                    case SciElementKind.SciClassReferenceKind:
                        type = 500;
                        break;
                    default:
                        type = 500;
                        break;
                }
                AptTypeImpl result = new AptTypeImpl(type, referencedElement, converter.ReferenceFactory.elementReferenceFactory(referencedElement), null, 0);
                // Qualified uses are built fresh each time and never stored, so marking const or
                // volatile never reaches an object another caller holds.
                result.setConst(isConst);
                result.setVolatile(isVolatile);
                if (!isConst && !isVolatile) ordinaryTypeCache[referencedElement] = new System.WeakReference(result);
                return result;
            }
            else
            {
                return convertPrimitiveType(sciType, owner);
            }
        }

        /// <summary>
        /// Always reads and writes the shared cache, so it can return the same object
        /// convertOrdinaryType returned for that element. The cache lookup does not check isConst
        /// or isVolatile; they reach only the primitive lookup.
        /// </summary>
        public AptTypeImpl makeOrdinaryType(SciElement sciDecl, SciObject owner, bool isConst, bool isVolatile)
        {
            return makeOrdinaryType(sciDecl, owner, isConst, isVolatile, true);
        }

        /// <summary>
        /// With useCache false the cache is neither read nor written, so a newly built type is
        /// not shared.
        /// </summary>
        private AptTypeImpl makeOrdinaryType(SciElement sciDecl, SciObject owner, bool isConst, bool isVolatile, bool useCache)
        {
            AptTypeImpl cached = useCache && ordinaryTypeCache[sciDecl] != null ? (AptTypeImpl)((System.WeakReference)ordinaryTypeCache[sciDecl]).Target : null;
            if (cached != null)
            {
                return cached;
            }
            // A declaration carries no range expression, so null is passed; a primitive match is
            // returned without caching.
            AptTypeImpl spec = getPrimitiveType(getLanguage(sciDecl, owner), sciDecl.QualifiedName, null, isConst, isVolatile);
            if (spec != null)
            {
                return spec;
            }
            int type;
            switch (sciDecl.Kind)
            {
                case SciElementKind.SciUnionKind:
 	                type = 501;
		            break;
                case SciElementKind.SciEnumKind:
                        type = 502;
                        break;
                case SciElementKind.SciStructKind:
                        type = 503;
                        break;
                    case SciElementKind.SciDelegateKind:
                        type = 504;
                        break;
                    default:
                        type = 500;
                        break;
            }
            AptTypeImpl result = new AptTypeImpl(type, sciDecl, converter.ReferenceFactory.elementReferenceFactory(sciDecl), null, 0);
            if (useCache) ordinaryTypeCache[sciDecl] = new System.WeakReference(result);
            return result;
        }

        /// <summary>
        /// Text-based fallback. It uses the canonical text, or GetText when that is null or empty,
        /// or else the empty string. Text starting with '(' becomes a delegate type with a null
        /// delegate reference.
        /// </summary>
        private AptTypeImpl convertPrimitiveType(SciType sciType, SciObject owner)
        {
            String name = sciType.GetCanonicalText();
            String txtName = sciType.GetText();
            if (name == null || name.Length == 0)
            {
                if (txtName != null) 
		    name = txtName;
            }
	    if (name == null)
		    name = "";

            if (name.StartsWith("("))
            {
                return new AptTypeImpl(AptObject_Fields.DELEGATE_TYPE, ((SciReference) sciType).ReferencedElement, converter.ReferenceFactory.delegateReferenceFactory(null), null, 0);
            }
            else
            {
                // Cuts at the first '[' or, if there is none, the first '(', then strips
                // qualifiers, '&' and '*'. Example: "const unsigned int *" becomes "unsigned int",
                // and "int[10]" becomes "int".
                int methodParamsStart = name.IndexOf('[');
                if (methodParamsStart < 0) 
			methodParamsStart = name.IndexOf('(');
                if (methodParamsStart >= 0)
                    name = name.Substring(0, methodParamsStart);
                name = com.elrevia.sapient.util.Util.replaceAll(name, "const ", "");
                name = com.elrevia.sapient.util.Util.replaceAll(name, "volatile ", "");
                name = com.elrevia.sapient.util.Util.replaceAll(name, "&", "");
                name = com.elrevia.sapient.util.Util.replaceAll(name, "*", "").Trim();
                // If no primitive matches, null reaches convertType, which reports it and returns
                // Bad.
                return getPrimitiveType(getLanguage(sciType, owner), name, getRangeExpression(sciType), sciType.isConst(), sciType.isVolatile());
            }
        }

        /// <summary>
        /// The owner's language takes precedence; the type's own language is used only when owner
        /// is null.
        /// </summary>
        private static String getLanguage(SciObject sciType, SciObject owner)
        {
            if (owner != null) 
		return owner.Language;
            else
                return sciType.Language;
        }

        /// <summary>
        /// True only for a constant expression equal to zero; getRangeExpression uses this to drop
        /// such a bound for C++.
        /// </summary>
        internal static bool isArtificial(SciExpression expr)
        {
            return expr.Kind == SciExpressionKind.SciConstantExpressionKind && ((SciConstantExpression)(expr)).Value.Equals(ZERO);
        }

        /// <summary>
        /// Method and function references resolve to their return type's element, and parameter
        /// references to their declared type's element, before typedefs are followed. Example:
        /// given typedef A B and typedef B C, a reference to C yields A's element.
        /// </summary>
        private static SciElement getReferencedElement(SciType sciType)
        {
            SciElement result = ((SciReference) sciType).ReferencedElement;
            if (result is SciMethod)
            {
                result = ((SciReference) ((SciFunction) ((SciMethod) result)).ReturnType).ReferencedElement;
            }
            else if (result is SciParameter)
            {
                result = ((SciReference) ((SciVariable) ((SciParameter) result)).Type).ReferencedElement;
            }
            else if (result is SciFunction)
            {
                result = ((SciReference) ((SciFunction) result).ReturnType).ReferencedElement;
            }
            int stack = 0;

            while (result is SciTypeDef)
            {
                SciType type = ((SciTypeDef) result).OriginalType;
                // The chain stops at a missing original type, at a typedef whose original is the
                // current type, after 101 steps, or when the original has no element; the last
                // typedef reached is then returned.
                if (type == null || type == sciType || stack > 100) break;
                stack++;
                sciType = type;
                SciElement next = ((SciReference) sciType).ReferencedElement;
                if (next == null) break;
                result = next;
            }

            return result;
        }


        /// <summary>
        /// Resolves only ordinary types and stops at the first non-ordinary original. Example: with
        /// typedef int* P, a use of P returns the pointer type, so convertType dispatches to
        /// convertPointerType.
        /// </summary>
        private static SciType skipTypeDef(SciType sciType)
        {
            if (sciType.Kind == SciTypeKind.SciOrdinaryTypeKind)
            {
                SciElement result = ((SciReference) sciType).ReferencedElement;
                int stack = 0;
                while (result is SciTypeDef)
                {
                    SciType type = ((SciTypeDef) result).OriginalType;
                    if (type == null || type == sciType || stack > 100) break;
                    stack++;
                    sciType = type;
                    if (sciType.Kind != SciTypeKind.SciOrdinaryTypeKind) break;
                    result = ((SciReference) sciType).ReferencedElement;
                }
            }
            return sciType;
        }


        /// <summary>
        /// Only Delphi and C++ types yield a range, through the project's language helper. Other
        /// languages, a missing project or helper, or a null expression give null.
        /// </summary>
        private com.elrevia.sapient.apt.AptExpression getRangeExpression(SciType sciType)
        {
            if (sciType != null)
            {
                String language = sciType.Language;
                if (language.Equals("delphi"))
                {
                    SciProject sciProject = sciType.Project;
                    if (sciProject != null)
                    {
                        SciLanguageHelper helper = sciProject.GetLanguageHelper();
                        if (helper is SciDelphiHelper)
                        {
                            SciDelphiHelper delphiHelper = (SciDelphiHelper) helper;
                            SciExpression sciExpr = delphiHelper.GetExpressionFromType(sciType);
                            if (sciExpr != null)
                            {
                                return this.converter.convertExpression(sciExpr);
                            }
                        }
                    }
                }
                else if (language.Equals("cpp"))
                {
                    SciProject sciProject = sciType.Project;
                    if (sciProject != null)
                    {
                        SciLanguageHelper helper = sciProject.GetLanguageHelper();                        
                        if (helper is SciCppHelper) {
			    SciCppHelper cppHelper = (SciCppHelper) helper;
			    SciExpression sciExpr = cppHelper.GetExpressionFromType(sciType);
			    // A C++ bound that is the constant 0 is discarded, and null is returned instead.
			    if (sciExpr != null && !isArtificial(sciExpr)) {
				return this.converter.convertExpression(sciExpr);
				
			    }
                        }
                    }
                }
            }
            return null;
        }
    }
}
