/*
 * Builds, from an XML library of known methods, per-method descriptions that the dataflow analysis
 * uses in place of the methods' bodies. KnownInfoLoader parses the library once, in its
 * constructor, into lookup tables keyed by class or namespace name and then by signature. When
 * asked about an AptMethod, it finds the matching element and builds a KnownMethod, which attaches
 * itself to the method as audit data. Each KnownMethod turns the element and the method's types
 * into value domains for the return value and each parameter, and records runtime types. With
 * those types it can resolve the real method by reflection and run it on constant arguments to
 * fold a call into a constant. ReferenceToApt, in a second namespace, wraps an AptObject and
 * orders wrappers by source position.
 */
using SimpleValueType = com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
using IntegralType = com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
using ObjectType = com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
using System;
using System.Collections;
using System.Reflection;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.util;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.values;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.tuples;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.core;

namespace com.elrevia.sapient.internals.dataflow.known
{
    /// <summary>
    /// Holds the parsed known-method library. loadMethodDescription can find a description only
    /// after the constructor has filled classMap and namespaceMap, and only when the lookup keys
    /// match those maps exactly.
    /// </summary>
    public class KnownInfoLoader
    {
        private const string KNOWN_LIBRARY = "Sapient.core.internal.dataflow.known.knownlibrary.xml"; 

        private const string METHOD_NODE_NAME = "method";
        private const string CLASS_NODE_NAME = "class";
        private const string NAMESPACE_NODE_NAME = "namespace";
        private const string NAME_ATTRIBUTE = "name";
        private const string SIDE_EFFECT_ATTRIBUTE = "sideeffect";
        private const string INTERPRET_ATTRIBUTE = "interpret";
        /// <summary>
        /// These four are internal because KnownMethod reads them from the method element and its
        /// argN child elements.
        /// </summary>
        internal const string SIGNATURE_ATTRIBUTE = "signature";
        internal const string MIN_VALUE_ATTRIBUTE = "minvalue";
        internal const string MAX_VALUE_ATTRIBUTE = "maxvalue";
        internal const string MAYBE_NULL_ATTRIBUTE = "maybenull";

        // name ==> XMLParser.Element
        private IDictionary classMap = new Hashtable();
        // name ==> XMLParser.Element
        private IDictionary namespaceMap = new Hashtable();

        /// <summary>
        /// Parsing happens once, here; if it fails, both maps stay empty and every later lookup
        /// finds nothing, so no method gets a KnownMethod.
        /// </summary>
        public KnownInfoLoader()
        {
            XMLParser parser = new XMLParser();
            if (parser.parse(this, KNOWN_LIBRARY))
            {
                parseInfo(parser);
            }
            else
            {
                // A failed parse is reported only when debug logging is on; otherwise the loader
                // is silently empty.
                if (ErrorLog.debug)
                {
                    ErrorLog.log(ErrorLog.ERROR, Messages.getString("KnownInfoLoader.Invalid_known_info_description_2"));
                }
            }
           
        }

        /// <summary>
        /// Setting a model registers this loader as the model's known-info provider, but only for
        /// an AptModelImpl; any other model is ignored.
        /// </summary>
        public AptModel Model 
        {
            set 
            {
                if (value is AptModelImpl)
                    ((AptModelImpl)value).KnownInfoProvider = this; 
            }
        }

        /// <summary>
        /// Looks up a description in two levels, first by container name and then by method
        /// signature. When one is found, the private overload creates a KnownMethod, which binds
        /// itself to the method. Nothing is returned, so a missing entry just leaves the method
        /// without audit data.
        /// </summary>
        public void loadMethodDescription(AptMethod method)
        {
            AptClass declClass = method.DeclaringClass;
            if (declClass != null)
            {
                // Methods with a declaring class are keyed by its qualified name, and the inner
                // key is the method's Signature, which must equal the XML signature attribute
                // text.
                string qualifiedName = declClass.QualifiedName;
                Hashtable methodMap = (Hashtable)classMap[qualifiedName];
                if (methodMap != null)
                {
                    XMLParser.Element methodDesc = (XMLParser.Element)methodMap[method.Signature];

                    if (methodDesc != null)
                    {
                        // Returns at once so a class method never falls through to the namespace
                        // lookup.
                        loadMethodDescription(declClass, method, methodDesc);
                        return;
                    }
                }
            }
            else
            {
                // A method without a declaring class is looked up under its namespace name, or
                // under the empty name when it has no package or its package is not a namespace
                // package.
                AptPackage pkg = method.getPackage();
                string pkgName = "";
                if(pkg != null && pkg.Kind == AptPackage_Fields.NAMESPACEPACKAGE)
                    pkgName = pkg.QualifiedName;
                Hashtable methodMap = (Hashtable)namespaceMap[pkgName];
                if (methodMap != null)
                {
                    XMLParser.Element methodDesc = (XMLParser.Element)methodMap[method.Signature];

                    if (methodDesc != null)
                    {
                        loadMethodDescription(pkgName, method, methodDesc);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Builds the KnownMethod for a class member. When the signature names a property accessor,
        /// it first redirects meth to the property's actual getter or setter, so the description
        /// attaches to the accessor method that the model holds.
        /// </summary>
        private static void loadMethodDescription(AptClass type, AptMethod meth, XMLParser.Element methodDesc)
        {
            string signature = methodDesc.getAttribute(SIGNATURE_ATTRIBUTE);
            string sideEffectAttr = methodDesc.getAttribute(SIDE_EFFECT_ATTRIBUTE);
            string interpretAttr = methodDesc.getAttribute(INTERPRET_ATTRIBUTE);

            // Accessor signatures start with get_ or set_, and the property name follows those
            // four characters.
            if (signature.StartsWith("get_") || signature.StartsWith("set_"))
            {
                // accessor methods of a property
                int mh = signature.IndexOf("(");
                string prop = null;
                // For "get_Length()" the parenthesis is at index 10, so Substring(4, 6) gives
                // "Length". Without a parenthesis, the rest of the string is taken.
                if (mh > 0)
                    prop = signature.Substring(4, mh - 4);
                else
                    prop = signature.Substring(4);

                // An indexer shows up in signatures as the Item property but is looked up under
                // the name "this".
                if (prop.Equals("Item"))
                    prop = "this";  // indexed property

                // If the property or the needed accessor is not found, the method passed in keeps
                // the description.
                AptProperty ap = type.findProperty(prop, false);
                if (ap != null)
                {
                    if (signature.StartsWith("get_"))
                    {
                        if (ap.Getter != null)
                            meth = ap.Getter;
                    }
                    else
                    {
                        if (ap.Setter != null)
                            meth = ap.Setter;
                    }
                }
            }
            // The object is not stored here; the KnownMethod constructor attaches it to meth. A
            // side effect is assumed unless the attribute is exactly "no", and interpretation is
            // enabled only when it is exactly "yes".
            new KnownMethod(meth, !"no".Equals(sideEffectAttr), "yes".Equals(interpretAttr), methodDesc);
        }
        /// <summary>
        /// Namespace-level methods skip the accessor redirection and use the same attribute rules.
        /// </summary>
        private static void loadMethodDescription(string namespaceName, AptMethod meth, XMLParser.Element methodDesc)
        {
            string sideEffectAttr = methodDesc.getAttribute(SIDE_EFFECT_ATTRIBUTE);
            string interpretAttr = methodDesc.getAttribute(INTERPRET_ATTRIBUTE);
            new KnownMethod(meth, !"no".Equals(sideEffectAttr), "yes".Equals(interpretAttr), methodDesc);
        }


        // Fill ClassMap from the known file.  "known" is the root node
        // of the file
        private void parseInfo(XMLParser parser)
        {
            // Only children of the /known root are read; a document without that root leaves both
            // maps empty.
            XMLParser.Element root = parser.getElement("/known");
            if (root != null)
            {
                // Every class element becomes one classMap entry, mapping its name attribute to
                // that class's signature table.
                XMLParser.Element methods = root.getFirstElement(CLASS_NODE_NAME);
                while (methods != null)
                {
                    string name = methods.getAttribute(NAME_ATTRIBUTE);
                    // If two class elements share a name, the later one replaces the earlier one
                    // rather than merging with it.
                    classMap[name] = fillMethods(methods);
                    methods = methods.getNextElement(CLASS_NODE_NAME);
                }
                // Namespace elements are read the same way into namespaceMap, again with later
                // duplicates winning.
                methods = root.getFirstElement(NAMESPACE_NODE_NAME);
                while (methods != null)
                {
                    string name = methods.getAttribute(NAME_ATTRIBUTE);
                    namespaceMap[name] = fillMethods(methods);
                    methods = methods.getNextElement(NAMESPACE_NODE_NAME);
                }
            }
        }

        // Keep a hash map of signatures ==> method descriptions (XMLParser.Element)
        private static Hashtable fillMethods(XMLParser.Element desc)
        {
            // Maps each method child's signature attribute to its element. When two methods share
            // a signature, the later one wins.
            Hashtable methods = new Hashtable();
            for (XMLParser.Element method = desc.getFirstElement(METHOD_NODE_NAME);
                 method != null;
                 method = method.getNextElement(METHOD_NODE_NAME))
            {
                string signature = method.getAttribute(SIGNATURE_ATTRIBUTE);
                methods[signature] = method;
            }
            return methods;
        }

    } // KnownInfoLoader

    /// <summary>
    /// Per-method summary that the analysis consults in place of the method body. It holds the
    /// side-effect flag, the return and parameter domains, and the runtime parameter types used to
    /// find and call the real method by reflection.
    /// </summary>
    public class KnownMethod : AptAuditData, IKnownMethod
    {
        private AptMethod method;
        private bool sideEffect;
        // To run the real method when interpreting
        private bool interpretFromLibrary;

        /// <summary>
        /// Stays null when the return kind is void, floating point or boolean, because buildDomain
        /// builds no domain for those.
        /// </summary>
        private AptValueDomain returnValue; // for non-void return types
        // for interpreting a method by reflection
        private MethodInfo theMetaMethod;
        /// <summary>
        /// Guards the one-time reflection lookup, so a failed lookup is not retried on every call.
        /// </summary>
        private bool isMetaMethodInited = false;
        /// <summary>
        /// Lazily resolves the real method by reflection and caches it. A null result means the
        /// call can't be interpreted, and propagateValues then falls back to the declared return
        /// domain.
        /// </summary>
        private MethodInfo MetaMethod
        {
            get
            {
                if (!isMetaMethodInited)
                {
                    // Set before the attempt, so a lookup that fails or throws leaves
                    // theMetaMethod null for good.
                    isMetaMethodInited = true; 
                    AptClass clazz = method.DeclaringClass;
                    if (clazz != null)
                    {
                        try
                        {
                            string classname = clazz.QualifiedName;
                            // The qualified name must be resolvable by Type.GetType from this
                            // context, or no method is found.
                            Type type = Type.GetType(classname);
                            if (type != null) {
                                string fullName = type.FullName;
                                // The type is used only when its FullName is exactly the qualified
                                // name; a name that resolves to a type reported under a different
                                // name is rejected.
                                if (classname.Equals(fullName)) {
                                    // Looks only at members declared on that type, static or
                                    // instance, of any visibility, matched by name and by the
                                    // parameter types in operandClasses that the constructor
                                    // filled.
                                    theMetaMethod = type.GetMethod(method.Name, 
                                        BindingFlags.DeclaredOnly|
                                        BindingFlags.Instance | BindingFlags.Static |
                                        BindingFlags.Public | BindingFlags.NonPublic,
                                        null,
                                        operandClasses == null ? new Type[0] : operandClasses,
                                        null);
                                }
                            }
                        }
                        catch (System.Security.SecurityException)
                        {
                            if (ErrorLog.debug)
                            {
                                ErrorLog.log(ErrorLog.ERROR, "Cannot find method " + this.method.Signature
                                    + " in class " + clazz.QualifiedName);
                            }
                        }
                        catch (System.MethodAccessException)
                        {
                            if (ErrorLog.debug)
                            {
                                if (ErrorLog.debug)
                                {
                                    ErrorLog.log(ErrorLog.ERROR, "Cannot find method " + method.Signature
                                        + " in class " + clazz.QualifiedName);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Any other exception also leaves theMetaMethod null; it is logged
                            // only in debug mode.
                            if (ErrorLog.debug)
                            {
                                ErrorLog.log(ErrorLog.ERROR, "Cannot class " + clazz.QualifiedName);
                            }
                        }
                    }
                }

                return theMetaMethod;
            }
        }

        /// <summary>
        /// Value-type code per parameter, indexed from 0 without the receiver; invoke uses it to
        /// choose how to convert each constant argument.
        /// </summary>
        private int[] operandRTTypes; // runtime type
        /// <summary>
        /// CLR type per parameter, used as the reflection lookup's parameter list. An entry stays
        /// null when neither buildDomain nor signature parsing sets it.
        /// </summary>
        private Type[] operandClasses;  // runtime class
        /// <summary>
        /// Declared domain per parameter; entries stay null for kinds that get no domain.
        /// </summary>
        private AptValueDomain[] parameterValues;

        // This must be a copy in order to prevent modification of the original.  For
        // example when resolving an overload by arity the special argument domain
        // used to store that information in other known methods were being messed up.
        public AptValueDomain ReturnValue
        {
            get
            {
                // A null return domain is passed through as null.
                return returnValue != null ? (AptValueDomain)returnValue.Clone() : returnValue;
            }
        }

        public AptDeclaration Declaration
        {
            get
            {
                return method;
            }
        }

        /// <summary>
        /// The return domain is built first, with operand number -1. Then the per-parameter arrays
        /// are sized, each argN child element is applied to parameter N, and finally the signature
        /// text can override the parameter CLR types.
        /// </summary>
        internal KnownMethod(AptMethod methodValue,
            bool sideEffectValue, bool interpretFromLibraryValue, XMLParser.Element el)
        {

            method = methodValue;
            sideEffect = sideEffectValue;
            interpretFromLibrary = interpretFromLibraryValue;

            // With -1 only returnValue is written, which is why this call may run before the
            // operand arrays exist.
            buildDomain(-1, method.ReturnType, el);

            // attach to method
            method.setAuditData(this);

            // The audit data is attached before the parameters are processed, so the method points
            // to this object even while the rest of the setup is still running.
            AptVariable[] args = method.getParameters();
            int argLength = args.Length;
            operandRTTypes = new int[argLength];
            operandClasses = new Type[argLength];
            parameterValues = new AptValueDomain[argLength];

            for (int i = 0; i < argLength; i++)
            {
                // Parameter i reads its constraints from the child element named "arg" plus i; if
                // that child is missing, the type defaults are used.
                buildDomain(i, args[i].getType(), el.getFirstElement("arg" + i));
            }

            // For overriden methods (methods with the same name)
            // distinguish operands
            string signature = (string)el.getAttribute("signature");
            // A signature with an empty parameter list, or without parentheses, leaves the types
            // from buildDomain unchanged.
            if (signature != null)
            {
                int index1 = signature.IndexOf("(");
                int index2 = signature.IndexOf(")");
                if (index1 > 0 && index2 > (index1 + 1))
                {
                    signature = signature.Substring(index1 + 1, (index2 - (index1 + 1)));
                    int j = 0;
                    // For "Foo(System.Int32,System.String[])" the text between the parentheses
                    // splits into "System.Int32" and "System.String[]", which give int and
                    // string[].
                    string[] sign = signature.Split(",".ToCharArray());
                    foreach (string name in sign)
                    {
                        // clear '[' at the last
                        string tname = name;
                        bool isArray = false;
                        // Everything from the first '[' on is dropped, and the element type is
                        // remembered so that an array type can be rebuilt from it.
                        if (tname.IndexOf('[') > 0)
                        {
                            tname = tname.Substring(0, (tname.IndexOf('[')));
                            isArray = true;
                        }

                        try
                        {
                            // A name that does not resolve, or that throws, leaves
                            // operandClasses[j] as buildDomain set it.
                            Type t = Type.GetType(tname);
                            if (t != null)
                            {
                                // A zero-length instance is created only to get the
                                // one-dimensional array type of t.
                                if (isArray)
                                {
                                    // toClass makes different classes for arrays
                                    operandClasses[j] = System.Array.CreateInstance(t, 0).GetType();
                                }
                                else
                                {
                                    operandClasses[j] = t;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // fail to find class
                        }
                        // The position advances even when resolution fails, so later names still
                        // line up with their parameters.
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a closed integer range for an integral return value or parameter. The range
        /// starts at the type's bounds, and minvalue and maxvalue attributes, when present, narrow
        /// or replace either end.
        /// </summary>
        private void buildIntegralDomain(int operandNo, 
            int code, Type feCode, 
            long defaultMin, long defaultMax, XMLParser.Element el)
        {
            long minV = defaultMin;
            long maxV = defaultMax;

            if (el != null)
            {
                try
                {
                    string minStr = el.getAttribute(KnownInfoLoader.MIN_VALUE_ATTRIBUTE);
                    string maxStr = el.getAttribute(KnownInfoLoader.MAX_VALUE_ATTRIBUTE);
                    // An empty attribute keeps the default for that end. For example, an I4 with
                    // minvalue "0" and no maxvalue gives [0, int.MaxValue].
                    if (!minStr.Equals(""))
                    {
                        // If parsing throws, any end already parsed is kept and the other keeps
                        // its default; the error is logged only in debug mode.
                        minV = Int64.Parse(minStr);
                    }
                    if (!maxStr.Equals(""))
                    {
                        maxV = Int64.Parse(maxStr);
                    }
                }
                catch (Exception ex)
                {
                    // illegal format in xlt
                    if (ErrorLog.debug)
                    {
                        ErrorLog.log(ErrorLog.ERROR, Messages.getString("KnownMethod.Invalid_known_method_constrain___9") + ex.Message);
                    }
                }
            }
            AptValueDomain v = IntegralDomain.build(code, minV, maxV, 0, 0,
                com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS);

            // A non-negative operandNo records the parameter's value code, CLR type and domain; -1
            // stores the domain as the return value.
            if (operandNo >= 0)
            {
                operandRTTypes[operandNo] = code;
                operandClasses[operandNo] = feCode;
                parameterValues[operandNo] = v;
            }
            else
            {
                returnValue = v;
            }
        }


        /// <summary>
        /// Builds a domain for a reference-like return value or parameter. Its nullness comes from
        /// the maybenull attribute, and its shape depends on whether the type is an array, a
        /// nullable type or a plain object.
        /// </summary>
        private void buildObjectDomain(int operandNo, AptType type, XMLParser.Element el)
        {

            // AND to indicate the object is not null
            int nullness = ObjectDomain.MAYBE_NOT_NULL;
            string maybeNullStr;
            // try to get the information from the knownInfoLibrary
            if (el != null)
            {
                maybeNullStr = el.getAttribute(KnownInfoLoader.MAYBE_NULL_ATTRIBUTE);
                // Only "yes" and "no" change nullness; a missing or any other value keeps
                // MAYBE_NOT_NULL.
                if (maybeNullStr.Equals("yes"))
                {
                    nullness = ObjectDomain.MAYBE_NULL;
                }
                else if (maybeNullStr.Equals("no"))
                {
                    nullness = ObjectDomain.NOT_NULL;
                }
            }

            AptValueDomain v;
            // Array domains also carry the default array-index range.
            if (type.Array)
            {
                v = ObjectDomain.build(nullness, type, type,
                    (AptIntegralDomain)IntegralDomain.defaultDomainForArrayIndex());
            }
            else
            {
                if (type.isNullable())
                {
                    v = NullableDomain.buildDefault(nullness, type);
                }
                else
                {
                    v = ObjectDomain.build(nullness, type, type);
                }
            }


            if (operandNo >= 0)
            {
                // For parameters only the value code is recorded here; operandClasses is left for
                // the ARRAY case and for signature parsing to fill.
                operandRTTypes[operandNo] = v.ValueType;
                parameterValues[operandNo] = v;
            }
            else
            {

                returnValue = v;
            }
        }


        /// <summary>
        /// Dispatches on the type kind to record a parameter's runtime code and CLR type and, for
        /// integral and object kinds, a value domain. With operandNo -1 the domain becomes the
        /// return value.
        /// </summary>
        private void buildDomain(int operandNo, AptType type, XMLParser.Element el)
        {
            switch (type.Kind)
            {
                // A void return builds nothing, and returnValue stays null.
                case AptType_Fields.VOID:
                    if (operandNo >= 0)
                    {
                        operandRTTypes[operandNo] = ObjectType.LOWEST_VALUE_TYPE;
                        operandClasses[operandNo] = Type.GetType("System.Void");
                    }
                    break;
                case AptType_Fields.I1:
                    buildIntegralDomain(operandNo, IntegralType.I1,
                        Type.GetType("System.SByte"),
                        (int)sbyte.MinValue, (int)sbyte.MaxValue, el);
                    break;
                // Unsigned kinds record the next wider signed CLR type while keeping their own
                // unsigned range: U1 records Int16, U2 records Int32 and U4 records Int64.
                case AptType_Fields.U1:
                    buildIntegralDomain(operandNo, IntegralType.U1,
                        Type.GetType("System.Int16"),
                        (int)byte.MinValue, (int)byte.MaxValue, el);
                    break;
                case AptType_Fields.CHAR:
                    buildIntegralDomain(operandNo, IntegralType.CHAR,
                        Type.GetType("System.Char"),
                        (int)char.MinValue, (int)char.MaxValue, el);
                    break;
                case AptType_Fields.I2:
                    buildIntegralDomain(operandNo, IntegralType.I2,
                        Type.GetType("System.Int16"),
                        (int)short.MinValue, (int)short.MaxValue, el);
                    break;
                case AptType_Fields.U2:
                    buildIntegralDomain(operandNo, IntegralType.U2,
                        Type.GetType("System.Int32"),
                        (int)ushort.MinValue, (int)ushort.MaxValue, el);
                    break;
                case AptType_Fields.I4:
                    buildIntegralDomain(operandNo, IntegralType.I4,
                        Type.GetType("System.Int32"),
                        (int)int.MinValue, (int)int.MaxValue, el);
                    break;
                case AptType_Fields.U4:
                    buildIntegralDomain(operandNo, IntegralType.U4,
                        Type.GetType("System.Int64"),
                        uint.MinValue, uint.MaxValue, el);
                    break;
                case AptType_Fields.I8:
                    buildIntegralDomain(operandNo, IntegralType.I8,
                        Type.GetType("System.Int64"),
                        long.MinValue, long.MaxValue, el);
                    break;

                // Floating-point and boolean kinds get no domain, so their parameterValues entries
                // and any such returnValue stay null.
                case AptType_Fields.R8:
                    if (operandNo >= 0)
                    {
                        operandRTTypes[operandNo] = SimpleValueType.R8;
                        operandClasses[operandNo] = Type.GetType("System.Double");
                    }
                    break;
                case AptType_Fields.R4:
                    if (operandNo >= 0)
                    {
                        operandRTTypes[operandNo] = SimpleValueType.R4;
                        operandClasses[operandNo] = Type.GetType("System.Single");
                    }
                    break;
                case AptType_Fields.BOOLEAN:
                    if (operandNo >= 0)
                    {
                        operandRTTypes[operandNo] = SimpleValueType.BOOLEAN;
                        operandClasses[operandNo] = Type.GetType("bool");
                    }
                    break;

                case AptType_Fields.STRING:
                case AptType_Fields.OBJECT:
                case AptType_Fields.THISINSTANCE:
                    buildObjectDomain(operandNo, type, el);
                    break;

                // The object domain is built first, and then the CLR array type is filled in for
                // primitive element kinds. Other element kinds leave it unset unless signature
                // parsing fills it.
                case AptType_Fields.ARRAY:
                    buildObjectDomain(operandNo, type, el);
                    if (operandNo >= 0)
                    {
                        switch (type.ElementType.Kind)
                        {
                            case AptType_Fields.I1:
                                operandClasses[operandNo] = new sbyte[0].GetType(); break;
                            case AptType_Fields.CHAR:
                                operandClasses[operandNo] = new char[0].GetType(); break;
                            case AptType_Fields.I2:
                                operandClasses[operandNo] = new short[0].GetType(); break;
                            case AptType_Fields.I4:
                                operandClasses[operandNo] = new int[0].GetType(); break;
                            case AptType_Fields.I8:
                                operandClasses[operandNo] = new long[0].GetType(); break;
                            case AptType_Fields.R8:
                                operandClasses[operandNo] = new double[0].GetType(); break;
                            case AptType_Fields.R4:
                                operandClasses[operandNo] = new float[0].GetType(); break;
                            case AptType_Fields.BOOLEAN:
                                operandClasses[operandNo] = new bool[0].GetType(); break;
                        }
                    }
                    break;
                // An unrecognized kind records nothing for this operand and is logged, with the
                // type and method names, only in debug mode.
                default:
                    // FE won't dump the strange character, check the input
                    if (ErrorLog.debug)
                    {
                        // full qualified name
                        String fullName = type.getTypeName(this.method.Language) + ':' + this.method.QualifiedName;
                        ErrorLog.log(ErrorLog.ERROR, String.Format(Messages.getString("KnownMethod.Strange_character_in_signature___3"), fullName));
                    }
                    break;
            }
        } // end of buildDomain


        /// <summary>
        /// Runs the real method on constant operand values and wraps its result as a constant
        /// domain. It returns null when the receiver can't be recovered, the method is not resolved
        /// or the call throws.
        /// </summary>
        private AptValueDomain invoke(ExprTuple t)
        {
            AptValueDomain[] operands = t.operandValues();
            // self is not counted
            object[] realArgs = new object[(operands.Length - 1)];

            // Operand 0 is the receiver, so argument i comes from operands[i + 1] but uses
            // operandRTTypes[i]. Kinds not listed, such as the unsigned ones, leave the argument
            // null.
            for (int i = 0; i < realArgs.Length; i++)
            {
                switch (operandRTTypes[i])
                {
                    case IntegralType.I1:
                        // The domain's low bound is taken as the value and then narrowed to the
                        // parameter's CLR width.
                        long b = (long)((AptIntegralDomain)operands[i + 1]).LowValue;
                        realArgs[i] =  (sbyte)b;
                        break;
                    case IntegralType.I2:
                        long s = (long)((AptIntegralDomain)operands[i + 1]).LowValue;
                        realArgs[i] = (short)s;
                        break;
                    case IntegralType.CHAR:
                        long c = (long)((AptIntegralDomain)operands[i + 1]).LowValue;
                        realArgs[i] = (char)c;
                        break;
                    case IntegralType.I4:
                        long l = (long)((AptIntegralDomain)operands[i + 1]).LowValue;
                        realArgs[i] = (int)l;
                        break;
                    case IntegralType.I8:
                        long ll = (long)((AptIntegralDomain)operands[i + 1]).LowValue;
                        realArgs[i] = ll;
                        break;
                    case SimpleValueType.R8:
                        double d = (double)((AptFloatingPointDomain)operands[i + 1]).LowValue;
                        realArgs[i] = (double)d;
                        break;
                    case SimpleValueType.R4:
                        double f = (double)((AptFloatingPointDomain)operands[i + 1]).LowValue;
                        realArgs[i] = (float)f;
                        break;
                    case SimpleValueType.BOOLEAN:
                        realArgs[i] = ((AptBooleanConstant)operands[i + 1]).Value;
                        break;
                    case ObjectType.OBJECT:
                    case ObjectType.STRING:
                    case ObjectType.THISINSTANCE:
                    case ObjectType.ARRAY:
                    case ObjectType.NULLABLE:
                        // All reference-like kinds pass the underlying object held by the
                        // constant.
                        realArgs[i] = ((AptObjectConstant)operands[i + 1]).Value;
                        break;
                }
            }
            
            // handle self, only if it is non-static
            object self = null;
            // A receiver is needed only for instance methods, and the one form recovered is a temp
            // produced by a member access whose object operand is an object constant.
            if (this.MetaMethod != null && !this.MetaMethod.IsStatic)
            {
                // for object type
                if (t.operand(0) is TempVariable)
                {
                    TempVariable tv = (TempVariable)t.operand(0);
                    if (tv.sourceTuple() is MemberAccessTuple)
                    {
                        AptValueDomain tvDom = tv.sourceTuple().operandValue(0);
                        if (tvDom is AptObjectConstant)
                        {
                            self = ((AptObjectConstant)tvDom).Value;
                        }
                    }
                }
                // Any other receiver form leaves self null, so the call is skipped instead of
                // being made without a receiver.
                if (self == null)
                {
                    // fail to get self constant value
                    return null;
                }
            }

            object realReturnValue;
            if (this.MetaMethod != null)
            {
                try
                {
                    // Each exception from the reflected call, including one thrown inside the
                    // method, turns into a null result so that propagateValues falls back.
                    realReturnValue = MetaMethod.Invoke(self, realArgs);
                }
                catch (System.UnauthorizedAccessException)
                {
                    return null;
                }
                catch (System.Reflection.TargetInvocationException)
                {
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
            AptValueDomain retV = null;
            // The result is converted according to the tuple's back-end type; kinds not listed
            // leave retV null.
            switch (t.backEndType())
            {
                case SimpleValueType.I1:
                    retV = new I1Constant((sbyte)realReturnValue);
                    break;
                case SimpleValueType.I2:
                    retV = new I2Constant((short)realReturnValue);
                    break;
                case SimpleValueType.CHAR:
                    retV = new CharConstant((char)realReturnValue);
                    break;
                case SimpleValueType.I4:
                    retV = new I4Constant((int)realReturnValue);
                    break;
                case SimpleValueType.I8:
                    retV = new I8Constant((long)realReturnValue);
                    break;
                case SimpleValueType.R8:
                    retV = new DoubleConstant((double)realReturnValue);
                    break;
                case SimpleValueType.R4:
                    retV = new FloatConstant((float)realReturnValue);
                    break;
                case SimpleValueType.BOOLEAN:
                    retV = BooleanConstant.forValue((bool)realReturnValue);
                    break;
                case ObjectType.STRING:
                    retV = new StringConstant(t.TypeReference, (string)realReturnValue);
                    break;
                case ObjectType.OBJECT:
                    retV = new ObjectConstant(t.TypeReference, realReturnValue);
                    break;
                case ObjectType.NULLABLE:
                    retV = NullableConstant.build(t.TypeReference, realReturnValue);
                    break;
            }
            return retV;
        }

        /**
         *
         * Derived tuples can override this function to create a domain for that may
         * correspond to propagating constants
         *
         */
        public AptValueDomain propagateValues(ExprTuple t)
        {
            // Evaluating MetaMethod first performs the one-time reflection lookup, even when
            // interpretation is disabled.
            if (MetaMethod != null && interpretFromLibrary)
            {
                IVal[] operands = t.operands();
                bool allConstant = true;
                // The loop starts at 1 because only the arguments, not the receiver, must be
                // constants; invoke checks the receiver itself.
                for (int i = 1; i < operands.Length; ++i)
                {
                    if (!operands[i].Constant)
                    {
                        allConstant = false;
                        break;
                    }
                }
                if (allConstant)
                {
                    // A null from invoke means interpretation failed, and the copied declared
                    // return domain is returned instead, which can itself be null.
                    AptValueDomain val = invoke(t);
                    if (val != null)
                    {
                        return val;
                    }
                }
            } 
            return ReturnValue;
        }

        ///*
        // " Constrain" the operands of the given tuple to conform to the given
        // value for the result of this tuple.  This information is used for inferring
        // constants.

        // Derived classes should override this function to implement
        // constraints appropriate for the kind of operation performed by this
        // class.

        // "val" may be null, meaning the result is not needed.

        // This class's constrainOperands methods just assumes nothing is
        // known about the operands.  This is most appropriate in cases
        // involving shifting of bits, getting chars from a string, etc.
        //"

        public void constrain(ExprTuple t, AptValueDomain val, ConstraintCollection coll)
        {
        }

        /// <summary>
        /// True unless the library marked the method with sideeffect "no".
        /// </summary>
        public bool hasSideEffect()
        {
            return sideEffect;
        }


        /// <summary>
        /// Returns null for an index out of range and for parameters whose kind got no domain.
        /// </summary>
        public AptValueDomain getParameterValue(int arg)
        {
            if (arg >= 0 && arg < parameterValues.Length)
            {
                return parameterValues[arg];
            }
            return null;
        }
    } // class KnownMethod

} // namespace com.elrevia.sapient.internals.dataflow.known

namespace com.elrevia.sapient.internals.dataflow.tuples {
    /**
 * A <code>ReferenceToApt</code>
 * holds reference to an AptObject.
 *
 * When output ConstraintCollection in xml format, this reference is used to
 * retrieve positions from the AST.
 */

public class ReferenceToApt {
    /// <summary>
    /// Can be null or lack a position, and compareTo handles both cases.
    /// </summary>
    private AptObject astObject;

    /// <summary>
    /// The setter can replace the wrapped object after construction, which changes how this
    /// instance orders.
    /// </summary>
    public AptObject AptObject {
        get { return astObject; }
        set { astObject = value; } 
    }

    /// <summary>
    /// Only this class, its subclasses and code in the same assembly can create instances.
    /// </summary>
    protected internal ReferenceToApt(AptObject astObjectValue) {
	astObject = astObjectValue;
    }

    /// <summary>
    /// Orders wrappers by the source positions of their wrapped objects. The argument is cast to
    /// ReferenceToApt, so another type throws an InvalidCastException.
    /// </summary>
    public int compareTo(Object o) {
	// A wrapper without an object or position compares as equal to anything.
	if(astObject == null || astObject.Position == null) {
	    return 0;
        } 
        ReferenceToApt other = (ReferenceToApt)o;
        // The same applies when the other side has no object or position.
        if(other.astObject == null || other.astObject.Position == null) {
            return 0;
        }
        // With both positions present, the order is the one defined by the position type's
        // CompareTo.
        return astObject.Position.CompareTo(other.astObject.Position);
    }
}
}
