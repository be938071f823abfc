/*
 * Maps the named model properties of an operation element onto the SciMethod or SciElement that
 * SciUtils.FindCodeElement resolves for it. GetValue, CanSetValue and SetValue switch on the
 * property name, handle the method-specific names locally and pass the rest to
 * SciPropertyPerformer. Flags read as Boolean.TrueString or String.Empty when present and as null
 * when absent. CanSetValue is the guard for SetValue: it either returns true or throws a
 * VetoException. SetValue trims the value and returns a Property, or null when nothing was
 * written. Properties collects the multi-valued entries (parameters, generic parameters and
 * attribute sections) and merges them after the base enumeration. In every method, exceptions
 * other than VetoException are logged and swallowed.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Properties;
namespace Elrevia.Together.ModelPerformers.Properties
{
    /// <summary>
    /// Used directly for operations and extended by ConstructorPropertyPerformer, which reuses
    /// these handlers through its base calls.
    /// </summary>
    public class OperationPropertyPerformer : SciPropertyPerformer
    {
        /// <summary>
        /// This is the fixed list of names that PropertyNames reports. CanSetValue also uses it as
        /// the default answer before the switch runs.
        /// </summary>
        private static ArrayList ourPropertyNames;
        /// <summary>
        /// The order of the entries here is the order in which PropertyNames reports them.
        /// </summary>
        static OperationPropertyPerformer()
        {
            ourPropertyNames = new ArrayList();
			ourPropertyNames.Add("$abstract");
			ourPropertyNames.Add("Alias");
			ourPropertyNames.Add("@Associates");
			ourPropertyNames.Add("$Body");
			ourPropertyNames.Add("@docComment");
			ourPropertyNames.Add("$Extern");
			ourPropertyNames.Add("@input");
			ourPropertyNames.Add("$issubroutine");
			ourPropertyNames.Add("$language");
			ourPropertyNames.Add("$MethodImplementsText");
			ourPropertyNames.Add("$name");
			ourPropertyNames.Add("@New");
			ourPropertyNames.Add("$Override");
			ourPropertyNames.Add("@output");
			ourPropertyNames.Add("$Params");
			ourPropertyNames.Add("@postconditions");
			ourPropertyNames.Add("@preconditions");
			ourPropertyNames.Add("$ReadOnly");
			ourPropertyNames.Add("$ReturnTypeName");
			ourPropertyNames.Add("$ReturnTypeRefElement");
			ourPropertyNames.Add("$ReturnValue");
			ourPropertyNames.Add("@semantics");
			ourPropertyNames.Add("$shortType");
			ourPropertyNames.Add("@Static");
			ourPropertyNames.Add("@stereotype");
			ourPropertyNames.Add("$Sealed");
			ourPropertyNames.Add("@time");
			ourPropertyNames.Add("$typeName");
			ourPropertyNames.Add("$Virtual");
			ourPropertyNames.Add("@visibility");
			ourPropertyNames.Add("$attributesectionText");
			ourPropertyNames.Add("@Since");
			
			ourPropertyNames.Add("$nullable");
			
			ourPropertyNames.Add("$generic_parameters_text");
			ourPropertyNames.Add("$generic_constraints_text");
			
			ourPropertyNames.Add("@throws");
			ourPropertyNames.Add("$IsAccessor");
			
			ourPropertyNames.Add("$CC_Pascal");
			ourPropertyNames.Add("$CC_Stdcall");
			ourPropertyNames.Add("$CC_Safecall");
        }

        /// <summary>
        /// The element is resolved once and used both as a general SciElement and, where possible,
        /// as a SciMethod. Cases that need a method check for null themselves, and any other
        /// failure is logged and read as null.
        /// </summary>
        protected override string GetValue(Element element, string propName)
        {
            string val = null;

            SciElement scielem = SciUtils.FindCodeElement(element);
            SciMethod method = scielem as SciMethod;

            try
            {
                switch (propName)
                {
                    // The accessor test is delegated to SciUtils.IsAccessor. A non-accessor gives
                    // null, not "False".
                    case "$IsAccessor":
                        val = SciUtils.IsAccessor(method) ? Boolean.TrueString : null;
                        break;

                    case "$Body":
                        // The body is read only when the parent is not an "mt:Interface" and the
                        // element's $abstract is not "True". Interface and abstract members
                        // therefore read as null.
                        MetaInfo minfo = ModelAccess.getInstance().getMetaInfo(element.getParent());
						if (method != null && minfo.TheMetaType != "mt:Interface" &&
							((PropertyMap)element).getPropertyValue("$abstract") != Boolean.TrueString)
						{
							val = GetBody(method);
						}
                        break;

                    case "$MethodImplementsText":
                        // Only VB.NET methods have this text. It comes from the interface member
                        // list of the VB.NET helper, and for any other language it reads as null.
                        if (method != null && "vbnet".Equals(method.Language))
                        {
                            SciVBNetHelper helper = SciModelAccess.Model.GetLanguageHelper("vbnet") as SciVBNetHelper;

                            if (helper != null)
                            {
                                SciInterfaceMemberList memberList = helper.GetInterfaceMemberList(method);

                                if (memberList != null)
                                {
                                    val = memberList.GetText();
                                }
                            }
                        }

                        break;

                    case "$ReturnValue":
                        if (method != null)
                        {
                            val = method.ReturnType.GetText();
                        }
                        break;

                    case "@input":
                    case "@output":
                    case "@time":
                    case "@semantics":
                        // These doc-comment tags are looked up without regard to case. SetValue
                        // writes them back in lowercase.
                        val = SciUtils.GetDocCommentPropertyIgnoreCase(scielem, propName);
                        break;

					case "$shortType":
					// Both names resolve to the same text, which is the return type as given by
					// GetRightTypeName relative to the namespace of the containing class.
					case "$typeName":
						if (method != null)
						{
							val = GetRightTypeName(method.ContainingClass.Namespace, method.ReturnType);
						}
						break;

					case "$issubroutine":
						val = scielem.SciProperties[SciProperty.SETSubroutine] ? Boolean.TrueString : null;
						break;

					case "$isoperator":
						// Unlike $issubroutine, which reads as "True", this flag reads as an empty
						// string when set.
						val = scielem.SciProperties[SciProperty.OP_Overloaded] ? String.Empty : null;
						break;

                    case "$nullable":
                        if (method != null)
                        {
                            //System.Nullable<T>

                            SciElement sciRef = method.ReturnType.ReferencedElement;
                            // The answer depends on what the return type refers to, as judged by
                            // IsNullableInstantiation. A nullable return reads as an empty string
                            // and any other as null.
                            val = IsNullableInstantiation(sciRef) ? String.Empty : null;
                        }
                        break;
					case "$generic_parameters_text":
	                    // Non-generic elements read as null here.
	                    if(scielem is SciTemplate)
	                    {
	                    	SciTemplate m = (SciTemplate)scielem;
	                    	val = m.TemplateParameterList.Text;
	                    }
						break;
						
					case "$generic_constraints_text":
						// This cast is not guarded. A non-template element makes it throw, and the
						// exception is logged and the value read as null.
						val = ((SciTemplate)scielem).Constraints.Text;
						break;

					case "@throws":
						// @throws is listed as a property name but always reads as null.
						val = null;
						break;
                        
                    default:
                        val = base.GetValue(element, propName);
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalLog.Instance.TraceException("ModelPerformers", this, ex);
            }

            return val;
        }

        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            bool val = false;
            // This default stands when a case leaves val alone. For a $MethodImplementsText change
            // on a method that is not VB.NET, val stays true because the name is in the list.
            val = ourPropertyNames.Contains(propName);

            // The template is passed on so the code element can be resolved for an element that is
            // being created from it.
            SciElement scielem = SciUtils.FindCodeElement(element, template);
            SciMethod method = scielem as SciMethod;

            try
            {
                switch (propName)
                {
                    case "$MethodImplementsText":
                        if (method != null && "vbnet".Equals(method.Language))
                        {
                            SciVBNetHelper helper = SciModelAccess.Model.GetLanguageHelper("vbnet") as SciVBNetHelper;

                            if (helper != null)
                            {
                                SciInterfaceMemberList memberList = helper.GetInterfaceMemberList(method);

                                if (memberList != null)
                                {
                                    // The member list decides whether the proposed text is
                                    // acceptable.
                                    val = memberList.CanSetText(propValue);
                                }
                            }
                        }
                        break;
                    case "$Body":
                        MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(element.getParent());
                        // Bodies can be set anywhere except on members of an interface.
                        val = !("mt:Interface" == metaInfo.TheMetaType);
                        break;
					case "$generic_parameters_text":
                    	val = ((SciTemplate)method).TemplateParameterList.CanSetText(propValue);
						break;
				
                    default:
                        val = base.CanSetValue(element, propName, propValue, template);
                        break;
                }
            }
            catch (VetoException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // A failure other than a veto, such as a cast error on $generic_parameters_text,
                // turns into the generic veto below.
                val = false;
                GlobalLog.Instance.TraceException("ModelPerformers", this, ex);
            }

            if (!val)
            {
                // Because of this throw, a false result never returns normally.
                throw new VetoException(GetErrorMessage(element, propName, propValue));
            }

            return val;
        }

		/// <summary>
		/// Values are trimmed before they are written. Names handled locally return a
		/// PropertyAdapter holding the trimmed value, and names passed to the base return the
		/// base's Property.
		/// </summary>
		protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            bool set = false;
            Property resultProperty = null;
            bool isModifiedByBase = false;

            string realPropValue = propValue == null ? null : propValue.Trim();

            SciMethod method = SciUtils.FindCodeElement(element, template) as SciMethod;

            try
            {
                switch (propName)
                {
                    case "$MethodImplementsText":
                        if (method != null && "vbnet".Equals(method.Language))
                        {
                            SciVBNetHelper helper = SciModelAccess.Model.GetLanguageHelper("vbnet") as SciVBNetHelper;

                            if (helper != null)
                            {
                                SciInterfaceMemberList memberList = helper.GetInterfaceMemberList(method);

                                if (memberList != null)
                                {
                                    memberList.SetText(realPropValue);

                                    set = true;
                                }
                            }
                        }

                        break;

                    case "$Body":
                        // The body is rebuilt as a new code block from the project's generic
                        // factory. If there is no factory, nothing is written and null is
                        // returned.
                        SciGenericFactory factory = method.Project.GetGenericFactory();
                        if (factory != null)
                        {
                            ((SciRoutine)method).Body = factory.NewCodeBlock(realPropValue);
                            set = true;
                        }

                        break;

                    case "@input":
                    case "@output":
                    case "@time":
                    case "@semantics":
                        // The result of the doc-comment write decides whether a Property or null
                        // is returned.
                        set = SciUtils.SetDocCommentPropertyLowercase(method, propName, realPropValue);
                        break;

                    case "$nullable":
                        // Any non-null value, even an empty one, turns nullability on. A null
                        // value turns it off.
                        if (realPropValue != null)
                        {
                            SciElement sciRef = method.ReturnType.ReferencedElement;
                            // A return type that is already a template instantiation is left as it
                            // is, and null is returned.
                            if (sciRef is SciTemplateInstantiation)
                            {
                                break;
                            }

                            //simple type - append the question mark
                            string returnType = method.ReturnType.GetText();

                            // Trailing spaces are trimmed before "?" is appended, so a return type
                            // of "int " becomes "int?".
                            string newReturnType = returnType.TrimEnd() + '?';
                            method.ReturnType.SetText(newReturnType);
                            set = true;
                            // Cached type properties are cleared so that $typeName, $shortType and
                            // related reads reflect the new return type.
                            ClearTypePropertiesCache(element);
                        }
                        else
                        {
                            SciElement sciRef = method.ReturnType.ReferencedElement;
                            // Nullability can only be removed from a return type that
                            // IsNullableInstantiation recognizes. Anything else stays as it is,
                            // and null is returned.
                            if (!IsNullableInstantiation(sciRef))
                            {
                                break;
                            }

                            //Nullable<T>
                            IEnumerator enumerator = SciModelAccess.Model.GetLanguageHelper(method.Language).GetParametrizedReferenceParamets(method.ReturnType).GetEnumerator();
                            // Only the first type argument is used. For Nullable<int> the return
                            // type name is set back to "int".
                            enumerator.MoveNext();

                            SciType st = (SciType)enumerator.Current;

                            // This goes through the base setter with a null template, and it
                            // counts as set only if the base returns a Property.
                            set = (null != base.SetValue(element, "$ReturnTypeName", st.GetText(), null));
                        }
                        break;
                    
                    case "$generic_parameters_text":
						((SciTemplate)method).TemplateParameterList.Text = realPropValue;
						set = true;
						break;
						
					case "$generic_constraints_text":
						((SciTemplate)method).Constraints.Text = realPropValue;
						set = true;
						break;

                    default:
                        // Only the base's Property is returned for the names it handles, even
                        // though set is true.
                        resultProperty = base.SetValue(element, propName, realPropValue, template);
                        set = true;
                        isModifiedByBase = true;
                        break;
                }
            }
            catch (VetoException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                GlobalLog.Instance.TraceException("ModelPerformers", this, ex);
            }

            if (!set)
            {
                return null;
            }

            if (isModifiedByBase)
            {
                return resultProperty;
            }

            return new PropertyAdapter(propName, realPropValue, element);
        }

		/// <summary>
		/// A null propName asks for every kind of entry. The named kinds are $Parameters,
		/// $generic_parameters and $attributesection, and any other name adds nothing locally.
		/// </summary>
		protected override PropertyEnumeration Properties(Element element, string propName)
		{
			PropertyEnumeration basePerformerEnum = base.Properties(element, propName);
			
			SciMethod method = SciUtils.FindCodeElement(element) as SciMethod;
			ArrayList buffer = new ArrayList();

			try
			{
				if (propName == null || propName == "$Parameters")
				{
					// Each parameter is wrapped in its own ParamsPropertyAdapter, in the order of
					// the parameter list.
					IEnumerator paramsEnum = method.ParameterList.Parameters.GetEnumerator();
					while (paramsEnum.MoveNext())
					{
						buffer.Add(new ParamsPropertyAdapter((paramsEnum.Current) as SciParameter, element));
					}
				}
				
				if ((propName == null && method is SciTemplate) || propName == "$generic_parameters") {
					// A non-generic method is skipped when propName is null, so the attribute
					// section that comes later in the same try is still gathered.
					retrieveGenericParameters((SciTemplate)method, buffer);
				}
				
				if (propName == null || propName == "$attributesection")
				{
					// Each attribute becomes a separate $attributesection entry, and a null
					// collection adds none.
					StringCollection attributes = SciUtils.GetAllAttributes(method);
					if (attributes != null)
					{
						foreach (string atr in attributes)
						{
							buffer.Add(new PropertyAdapter("$attributesection", atr, element));
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Entries gathered before an exception are kept, so a failure partway through
				// gives a partial local list.
				GlobalLog.Instance.TraceException("ModelPerformers", this, ex);
			}

			PropertyEnumeration localEnum = EnumerationConverter.CreatePropertyEnumeration(buffer);

			if (basePerformerEnum != null)
			{
				// The base entries come first and the local ones follow.
				return PropertyEnumerationMerger.createMerged(new PropertyEnumeration[] { basePerformerEnum, localEnum });
			}
			return localEnum;
		}

		private void retrieveGenericParameters(SciTemplate method, ArrayList buffer)
		{
		   	// The work is done by the shared generic helper, which appends entries to the caller's
		   	// buffer.
		   	Elrevia.Together.ModelPerformers.Basics.SciUtils.Generics.retrieveGenericParameters(method, buffer);
		}

		protected override ICollection PropertyNames(Element element)
		{
			ArrayList arr = new ArrayList();
			arr.AddRange(ourPropertyNames);
			arr.AddRange(getTagPropertyNames(element));
			return arr;
		}

		/// <summary>
		/// Gets the text of the block containing the body of the specified method.
		/// </summary>
		/// <param name="method">
		/// A non-null instance of {@link SciMethod}.
		/// </param>
		protected string GetBody(SciMethod method)
		{
			// A method with no code block gives null rather than an empty string.
			SciCodeBlock body = ((SciRoutine)method).Body;
			if (body == null) return null;
			return body.GetText();
		}
	}
}
