using System;
using System.Collections;
using System.Text;

using Elrevia.SCI;

using Elrevia.Together.DiagramInteraction.Signature;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.LanguageSupport.MSIL.Interaction 
{
    /// <summary>
    /// Implements generic interaction for entities.
    /// </summary>
    public class SignatureHelper : BaseSignatureHelper 
    {
        /// <summary>
        /// Returns the signature of the passed element computed using the SciType.
        /// In comparison with the method inherited from the BaseSignatureHelper,
        /// this methods uses raw types in signatures, i.e. these types are not mapped
        /// to their corresponding .net types.
        /// </summary>
        /// <param name="element">the element for which the signature must be generated</param>
        /// <param name="shortForm">if true, the fully qualified name of the types is not generated</param>
        /// <param name="includeType">if true, the mapped return type is generated after the signature, separated by ':'</param>
        /// <param name="clsTypes">if true, .net mapped types are used in signature</param>
        /// <returns>the signature of the given element</returns>
        public override string GetOperationSignature(Element element, bool shortForm, bool includeType, bool clsTypes) {
            // The element is resolved to its SCI counterpart first; if none is found every type
            // check below fails and an empty string is returned.
            SciElement sciElement = SciHelperAccess.SciHelper.FindSciElement(element);
            StringBuilder buffer = new StringBuilder();
            // An accessor that is also a reference is replaced by what it references, so a
            // referencing accessor is printed like the member it points to; if the reference is
            // null the accessor itself is kept.
            if (sciElement is SciAccessor && sciElement is SciReference) {
                SciElement reference = ((SciReference) sciElement).ReferencedElement;
                if (reference != null) {
                    sciElement = reference;
                }
            }
            // Compound members are tested before plain accessors, so an element that is both takes
            // this branch.
            if (sciElement is SciCompoundMember) {
                SciCompoundMember member = (SciCompoundMember) sciElement;
                buffer.Append(sciElement.Name);
                if (sciElement is SciFunction) {
                    SciParameterList parameterList = ((SciFunction) sciElement).ParameterList;
                    if (parameterList != null) {
                        IEnumerator enumerator = parameterList.Parameters.GetEnumerator();
                        // Parentheses are written only when the list has at least one parameter,
                        // so a parameterless compound member prints as a bare name, unlike methods
                        // and accessors.
                        if (enumerator.MoveNext()) {
                            buffer.Append("(");
                            buffer.Append(GetParametersList(parameterList, member.ContainingClass.Namespace, shortForm, clsTypes));
                            buffer.Append(")");
                        }
                    }
                }
                if (includeType) {
                    buffer.Append(":");
                    buffer.Append(GetTypeName(member.ContainingClass.Namespace, member.Type, shortForm, clsTypes));
                }
            } else if (sciElement is SciAccessor) {
                SciAccessor accessor = (SciAccessor) sciElement;
                SciCompoundMember member = accessor.ContainingMember;
                // Accessors print as member.accessor(...), for example an indexer setter as
                // Item.set(int,string) when the indexer takes an int and the value is a string.
                buffer.Append(member.Name).Append(".");
                buffer.Append(((SciElement) accessor).Name);
                buffer.Append("(");
                if (member is SciFunction) {
                    buffer.Append(GetParametersList(((SciFunction) member).ParameterList, member.ContainingClass.Namespace, shortForm, clsTypes));
                }
                if (accessor.Kind == SciElementKind.ELEMENT_PROPERTY_SET
                    || accessor.Kind == SciElementKind.ELEMENT_INDEXER_SET || accessor.Kind == SciElementKind.ELEMENT_EVENT_SUBSCRIBE
                    || accessor.Kind == SciElementKind.ELEMENT_EVENT_UNSUBSCRIBE) {
                    if (accessor.Parameter != null) {
                        // The value parameter is appended after the member's own parameters, so a
                        // comma is needed only when some were already written.
                        if (buffer[buffer.Length - 1] != '(') {
                            buffer.Append(",");
                        }
                        buffer.Append(GetTypeName(member.ContainingClass.Namespace, accessor.Parameter.Type, shortForm, clsTypes));
                    }
                }
                buffer.Append(")");
                if (includeType) {
                    // Only indexer getters report a type; other accessors never get a ':' suffix
                    // even when includeType is true.
                    if (accessor.Kind == SciElementKind.ELEMENT_INDEXER_GET) {
                        buffer.Append(":");
                        buffer.Append(GetTypeName(member.ContainingClass.Namespace, member.Type, shortForm, clsTypes));
                    }
                }
            } else if (sciElement is SciMethod) {
                SciMethod method = (SciMethod) sciElement;
                buffer.Append(method.Name);
                buffer.Append("(");
                buffer.Append(GetParametersList(((SciFunction) method).ParameterList, method.ContainingClass.Namespace, shortForm, clsTypes));
                buffer.Append(")");
                // The return type is added only for elements registered as operations and not
                // flagged as subroutines, so constructors and destructors print without ':'.
                String regId = element.getPropertyValue("$registrationClass");
                bool isSubroutine = element.getPropertyValue("$issubroutine") == bool.TrueString;
                if (includeType && "rc:Operation" == regId && !isSubroutine) {
                    buffer.Append(":");
                    buffer.Append(GetTypeName(method.ContainingClass.Namespace, ((SciFunction) method).ReturnType, shortForm, clsTypes));
                }
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Attempts to locate a method having the given signature in the given class.
        /// </summary>
        /// <param name="originalSignature">the signature of the method</param>
        /// <param name="clazz">the class in which the search will be made</param>
        /// <returns>the found method or null if none is found</returns>
        public override Entity FindMethod(String originalSignature, Entity clazz) {
            if (clazz == null) {
                return null;
            }
            // The signature is mapped to CLS types so it can be compared with
            // GetClsOperationSignature of the children.
            String signature = ToClsSignature(originalSignature, clazz);
            String fullSignature = signature;
            String fqn = clazz.getPropertyValue("$qualified_name");
            // A qualified name containing ".@unitclass" is cut at that point so the prefix is the
            // enclosing name only.
            int index = fqn.IndexOf(".@unitclass");
            if (index > 0) {
                fqn = fqn.Substring(0, index);
            }
            // Only unqualified signatures get the class name prefixed; one that already contains a
            // dot is searched as given.
            if (!signature.StartsWith(fqn) && signature.IndexOf(".") < 0) {
                fullSignature = fqn + "." + signature;
            }

            Model model = ModelAccess.getInstance();
            // The whole-model lookup is limited to the project that contains the class; the member
            // scan below runs only when it finds nothing.
            Entity found = model.findElement(fullSignature, new Element[]{ModelSearchHelper.FindParentByMetaclass(clazz, new string[] {"Project"})}) as Entity;
            if (found != null) {
                return found;
            }

            found = InnerFindMethod(signature, clazz);
            if (found == null) {
                // After the recursive search of the class and its generalizations, the base super
                // class is tried as a last resort.
                Entity superClass = ModelSearchHelper.FindBaseSuperClass(clazz);
                if (superClass != null) {
                    found = InnerFindMethod(signature, superClass);
                }
            }
            return found;
        }

        /// <summary>
        /// Returns the signature of the given element.
        /// </summary>
        /// <param name="element">the element for which the signature is generated</param>
        /// <returns>the cls signature for the given element</returns>
        protected virtual String GetClsOperationSignature(Element element) {
            return GetOperationSignature(element, false, false, true);
        }
        
        /// <summary>
        /// Converts a signature generated in MSIL (raw) format into its CLS representation,
        /// i.e. the types are mapped into their corresponding .net types.
        /// </summary>
        /// <param name="signature">the raw signature</param>
        /// <param name="anchor">an element used when solving types, i.e. to locate the namespace in which 
        /// they are defined; if it is of metatype Entity, the types are solved, and if they cannot be solved
        /// they appear in the order in which they were given in the raw signature</param>
        /// <returns>the CLS signature, or an empty string if the signature cannot be parsed</returns>
        protected String ToClsSignature(String signature, Element anchor) {
            String sig = "";
            String name;
            String ret;
            String param;
            if (ParseSignature(signature, out name, out ret, out param)) {
                // The template created here is discarded; the call is kept for speed, as the
                // existing note says.
                ModelAccess.getInstance().createEntityTemplate();//to speed up things
                StringBuilder paramBuf = new StringBuilder();

                if (param != null && param.Length > 0) {
                    // Each comma-separated raw type is mapped on its own; the anchor lets names be
                    // resolved relative to it.
                    String[] pars = param.Split(new char[] {','});
                    for (int i = 0; i < pars.Length; i++) {
                        paramBuf.Append(SciUtils.GetClsType(pars[i], anchor));
                        if (i < pars.Length - 1) {
                            paramBuf.Append(",");
                        }
                    }
                    param = paramBuf.ToString();
                }
                // The result is always name(params) with no return type, even when one was parsed.
                sig = name + "(" + param + ")";
                
                if (ret != null && ret.Length > 0) {
                    name = name + ":" + SciUtils.GetClsType(ret);
                }
            } 
            return sig;
        }

        /// <summary>
        /// Attempts to create a method of named type having the given signature in the given class.
        /// </summary>
        /// <param name="signature">the signature of the method</param>
        /// <param name="clazz">the class in which the search will be made</param>
        /// <returns>the created method, or null if a method object could not be created</returns>
        public override Entity CreateMethodBySignature(String signature, Entity clazz) {
            string name, ret, param;
            Entity entity = null;
            if (ParseSignature(signature, out name, out ret, out param)) {
                Entity newElement = ModelAccess.getInstance().createEntityTemplate();
                Hashtable ht = new Hashtable();
                newElement.setObjectPropertyValue("ElementProperties", ht);
                param = CreateRightParameters(param);
                string metaType;
                // A leading '~' marks a destructor and wins over every other form.
                if (signature.StartsWith("~")) {
                    metaType = "rc:Destructor";
                } else if (isPropertySignature(signature)) {
                    //if name == "get_this" or "set_this" then this is an indexer
                    if (name == "get_this" || name == "set_this") {
                        metaType = "rc:Indexer";
                    } else {
                        metaType = "rc:Property";
                    }
                    // For setters the last parameter is the value, so it is removed and its type
                    // becomes the property type.
                    if (name.StartsWith("set_")) {
                        param = removeLastParameter(param, ref ret);
                    }
                    // "get_" and "set_" have the same length, so one offset strips either prefix.
                    int l = "get_".Length;
                    string propName = name.Substring(l, name.Length - l);
                    ht["$name"] = propName;
                    ht["$typeName"] = ret;
                    ht["$Params"] = param;
                    ht["@visibility"] = "public";
                }
                else if (ret == "") {
                    metaType = "rc:Constructor";
                    ht["$Params"] = param;
                    ht["@visibility"] = "public";
                } else {
                    metaType = "rc:Operation";
                    ht["$name"] = name;
                    ht["$typeName"] = ret;
                    ht["$Params"] = param;
                    ht["@visibility"] = "public";
                }
                try {
                    // A property or indexer is created with its accessors as children; the
                    // matching getter or setter is returned so callers get the accessor the
                    // signature named.
                    entity = clazz.createChildEntity(metaType, newElement);
                    if (isPropertySignature(signature) && entity != null) {
                        EntityEnumeration childEntities = entity.childEntities();
                        while (childEntities.hasMoreElements()) {
                            Entity child = childEntities.next();
                            string childName = child.getPropertyValue("$name");
                            if (childName != null) {
                                if (name.StartsWith("get_") && childName.StartsWith("get_")) { 
                                    entity = child;
                                    break;
                                }
                                if (name.StartsWith("set_") && childName.StartsWith("set_")) {
                                    entity = child;
                                    break;
                                }
                            }
                        }
                    }
                } catch (VetoException) {}
            }
            return entity;
        }

        /// <summary>
        /// Builds the create operation label.
        /// </summary>
        /// <param name="signature">the signature used for creation</param>
        /// <param name="clazz">the failed target</param>
        /// <returns>the label</returns>
        public override String GetCreateOperationLabel(string signature, Entity clazz) {
            String msg = null;
            string name, ret, param;
            Elrevia.Together.OpenAPI3.Resources.IResProvider res = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.AssemblyResourceProvider(typeof(ISignatureHelper).Assembly);
            string fqname =  (clazz != null ? clazz.getPropertyValue("$qualified_name") : "");
            if (isPropertySignature(signature)) {
                // A property signature that cannot be parsed leaves the label null.
                if (ParseSignature(signature, out name, out ret, out param)
                    && (signature.StartsWith("set_") || signature.StartsWith("get_"))) {
                    if (name.StartsWith("set_")) {
                        param = removeLastParameter(param, ref ret);
                    }
                    int l = "get_".Length;
                    name = name.Substring(l, name.Length - l);
                    string msgKey;
                    string propName = name;

                    if ((signature.StartsWith("get_this")) || (signature.StartsWith("set_this"))) {
                        msgKey = res.GetString("CreateIndexerDialog.Format1");
                        // Indexers show their remaining parameters in brackets, for example
                        // "this[int]".
                        propName = name + "[" + param + "]";
                    } else {
                        msgKey = res.GetString("CreatePropertyDialog.Format1");
                    }
                    msg = String.Format(msgKey, propName, fqname);
                
                }
            } else {
                string msgKey = res.GetString("CreateOperationDialog.Format1");
                msg = String.Format(msgKey, signature, fqname);
            }
            return msg;
        }

        /// <summary>
        /// Returns the last parameter from the list of parameters of the
        /// signature, and the other parameters into a resulting string
        /// </summary>
        /// <param name="param">the list of parameters</param>
        /// <param name="type">receives the type of the parameter that is removed; left unchanged if param is null</param>
        /// <returns>the set of remaining parameter</returns>
        public string removeLastParameter(string param, ref string type) {
            StringBuilder sb = new StringBuilder();
            if (param != null) {
                // Splitting on commas only, so commas inside generic type arguments would split a
                // type.
                String[] parts = param.Split(",".ToCharArray());
                for (int i = 0; i < parts.Length - 1; i++) {
                    sb.Append(parts[i]);
                    if (i != parts.Length - 2) {
                        sb.Append(",");
                    }
                }
                // Only the text before the first space is kept, so a parameter written as "int
                // value" yields "int".
                type = parts[parts.Length - 1].Split(" ".ToCharArray())[0];
            }
            return sb.ToString();
        }

        /// <summary>
        /// Checks if the given element can be renamed as specified in the signature.
        /// </summary>
        /// <param name="method">the element which will be renamed</param>
        /// <param name="signature">the new signature</param>
        /// <returns>true if the method can be renamed, false otherwise</returns>
        public override bool CanRenameMethod(Entity method, String signature) {
            bool can = false;
            string regId = method.getMetaInfo().TheRegistrationClass;
            // Accessors and get_/set_ signatures are never renamed here.
            if (regId == "rc:Accessor" ||
                isPropertySignature(signature)) {
                return false;
            }
            string name, ret, param, curName, curRet, curParam;
            String curSig = GetOperationSignature(method, true, true);
            if (ParseSignature(signature, out name, out ret, out param)
                && ParseSignature(curSig, out curName, out curRet, out curParam)) {

                String type = ModelAccess.getInstance().getMetaInfo(method).TheMetaType;
                if (type == "mt:Constructor" || type == "mt:Destructor") {
                    // Constructors and destructors can only keep their own name and must not gain
                    // a return type, so only the parameters may change.
                    can = signature.IndexOf(":") < 0 && name == curName;
                }
                else if (type == "mt:Operation") {
                    // An operation may not take the name of its parent, which would turn it into a
                    // constructor.
                    can = name != method.getParent().getPropertyValue("$name");
                }
            }
            return can;
        }

        protected bool isPropertySignature(string signature) {
            return signature != null && (signature.StartsWith("set_") || signature.StartsWith("get_"));
        }
        
        /// <summary>
        /// Internal method used to find an element having the given signature 
        /// in the given class 
        /// </summary>
        /// <param name="signature">method's signature</param>
        /// <param name="clazz">The class where the element is searched</param>
        /// <returns>the found method, null if none is found</returns>
        protected virtual Entity InnerFindMethod(String signature, Entity clazz) {
            // A fresh set per search guards against cycles in the inheritance graph.
            Hashset processedClasses = new Hashset();
            return InnerFindMethod(signature, clazz, false, processedClasses);
        }

        /// <summary>
        /// Internal method used to find an element having the given signature 
        /// in the given class 
        /// </summary>
        /// <param name="signature">method's signature</param>
        /// <param name="clazz">The class where the element is searched</param>
        /// <param name="ignoreCase">true for case-insensitive search</param>
        /// <param name="processedClasses">The classes already processed; in this way loops in inheritance are avoided</param>
        /// <returns>the found method, null if none is found</returns>
        protected virtual Entity InnerFindMethod(String signature, Entity clazz, bool ignoreCase, Hashset processedClasses) {
            if (processedClasses.Contains(clazz)) {
                return null; //together's hashset allows adding double values, so we need to check the existence first
            }
            processedClasses.Add(clazz);
            Entity method = null;
            EntityEnumeration enumeration = clazz.childEntities();
            while (enumeration.hasMoreElements()) {
                Entity child = enumeration.next();
                string metaclass = child.getPropertyValue("$registrationClass");
                if (metaclass == "rc:Operation" || metaclass == "rc:Constructor" || metaclass == "rc:Destructor") {
                    String childSignature = GetClsOperationSignature(child);
                    if (ignoreCase) {
                        childSignature = childSignature.ToLower();
                    }
                    if (signature == childSignature) {
                        method = child;
                        break;
                    }
                } else if (metaclass == "rc:Event" || metaclass == "rc:Property" || metaclass == "rc:Indexer" || metaclass == "rc:Event") {
                    EntityEnumeration childEnum2 = child.childEntities();
                    while (childEnum2.hasMoreElements()) {
                        Entity child2 = childEnum2.next();
                        string childSignature2 = GetClsOperationSignature(child2);
                        if (ignoreCase) {
                            childSignature2 = childSignature2.ToLower();
                        }
                        if (signature == childSignature2) {
                            method = child2;
                            break;
                        }
                    }
                }
            }
            // Generalization links are followed depth first only when the class itself has no
            // match, so nearer classes win.
            if (method == null) {
                clazz.getUniqueName().getMetaclass();
                EntityEnumeration enumeration2 = clazz.childEntities();

                while (method == null && enumeration2.hasMoreElements()) {
                    Entity child = enumeration2.next();
                    string childMetaclass = child.getUniqueName().getMetaclass();
                    if (childMetaclass == "Generalization Link") {
                        method = InnerFindMethod(signature, ((Link) child).Destination as Entity, ignoreCase, processedClasses);
                    }
                }
            }
            return method;
        }

        /// <summary>
        /// Returns the list of parameters for the given parameterList.
        /// When used for signatures, the shortForm should be false.
        /// </summary>
        /// <param name="parameterList">the parameter list</param>
        /// <param name="shortForm">if true, the type names are truncated so that only the last identifier is used; useful for outline type signatures.</param>
        /// <param name="clsTypes">if true, .net types are used in signature</param> 
        /// <returns>the parameters separated by commas</returns>
        protected virtual String GetParametersList(SciParameterList parameterList, String nameSpace, bool shortForm, bool clsTypes) {
            bool empty = true;
            StringBuilder buffer = new StringBuilder();
            IEnumerator enumerator = parameterList.Parameters.GetEnumerator();
            while (enumerator.MoveNext()) {
                SciParameter parameter = enumerator.Current as SciParameter;
                if (parameter != null) {
                    buffer.Append(GetTypeName(nameSpace, parameter.Type, shortForm, clsTypes));
                    buffer.Append(",");
                    empty = false;
                }
            }
            if (!empty) {
                // Drops the trailing comma; with no parameters nothing is removed and an empty
                // string is returned.
                buffer.Remove(buffer.Length - 1, 1);
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Returns a type name. If shortForm is used, and the typeName includes a reference to
        /// the namespace, than only the class name is returned.
        /// If clstypes is true, .net types are used.
        /// </summary>
        /// <param name="nameSpace">namespace</param>
        /// <param name="type">the type to use</param>
        /// <param name="shortForm">if true do not use namespaces</param>
        /// <returns>the type name</returns>
        protected virtual String GetTypeName(String nameSpace, SciType type, bool shortForm, bool clsTypes) {
            String typeName = "";
            if (null == type)
                return typeName;

            typeName = ((SciObject) type).GetText();
            if (clsTypes) {
                typeName = SciUtils.GetClsType(typeName);
            }
            // A type is shortened only when its namespace equals the given one exactly, for
            // example "A.B.C" in namespace "A.B" becomes "C"; types from other namespaces stay
            // qualified.
            if (shortForm && nameSpace != null) {
                String typeNameSpace = null;
                if (typeName != null) {
                    int idx = typeName.LastIndexOf('.');
                    if (idx > 0) {
                        typeNameSpace = typeName.Substring(0, idx);
                        if (nameSpace.Equals(typeNameSpace)) {
                            typeName = typeName.Substring(idx+1, typeName.Length-(idx+1));
                        }
                    }
                }
            }
            return typeName;
        }
    }
}
