/*
 * Exposes a code field's modifiers, type, initial value, nullability and attribute sections as
 * named model properties. Each method finds the SciField for the element through
 * SciUtils.FindCodeElement, switches on the property name, and passes unknown names to
 * SciPropertyPerformer. CanSetValue checks a proposed change with trial values and throws
 * VetoException when it would be refused. SetValue applies the change and clears cached type
 * properties so that later reads are recomputed. Errors other than vetoes are logged and give null
 * or false.
 */
namespace Elrevia.Together.ModelPerformers.Properties
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
	
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Enums;
	using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
	using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
	using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
	using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
	using Elrevia.Together.OpenAPI3.Model;
    using Elrevia.SCI;
	using Elrevia.Together.ModelPerformers.Basics;
	using Elrevia.Together.InternalAPI.Diagnostics;

	public class AttributePropertyPerformer : SciPropertyPerformer
    {
    	/// <summary>
    	/// Shared by every instance. PropertyNames copies it into a new list on each call, so this
    	/// list itself is never extended.
    	/// </summary>
    	private static ArrayList ourPropertyNames;
    	
    	static AttributePropertyPerformer()
    	{
    		ourPropertyNames = new ArrayList ();
    		ourPropertyNames.Add ("$Const");
    		ourPropertyNames.Add ("@docComment");
    		ourPropertyNames.Add ("$name");
    		ourPropertyNames.Add ("$ReadOnlyModifier");
    		ourPropertyNames.Add ("@Static");
    		ourPropertyNames.Add ("@New");
    		ourPropertyNames.Add ("$typeName");
    		ourPropertyNames.Add ("$shortType");
    		ourPropertyNames.Add ("@visibility");
    		ourPropertyNames.Add ("$InitialValue");
    		ourPropertyNames.Add ("Alias");
    		ourPropertyNames.Add ("@stereotype");
    		ourPropertyNames.Add ("@Associates");
    		ourPropertyNames.Add ("$TypeRefElement");
    		ourPropertyNames.Add ("$Body");
    		ourPropertyNames.Add ("$ReadOnly");
    		ourPropertyNames.Add ("$language");
    		ourPropertyNames.Add ("$volatile");
    		ourPropertyNames.Add ("$attributesectionText");
    		ourPropertyNames.Add ("@Since");
    		ourPropertyNames.Add("$nullable");
    	}
    	
        /// <summary>
        /// Returns the value of the specified property name for given element.
        /// </summary>
        /// <param name="element">The element for which the property value is provided.</param>
        /// <param name="propName">The name of the requested property.</param>
        /// <returns>The value of the requested property.</returns>
        protected override string GetValue (Element element, string propName)
        {
        	string propValue = null;
        	// A non-field element gives null here. Any case below that dereferences it then ends
        	// in the catch, and the method returns null.
        	SciField sciField = SciUtils.FindCodeElement (element) as SciField;

		    try
		    {
				switch (propName)
				{
					case "$Const":
						propValue = sciField.SciProperties[SciProperty.CONST].ToString ();
						break;
						
					case "$ReadOnlyModifier":
						propValue = sciField.SciProperties[SciProperty.READ_ONLY_MODIFIER].ToString();
						break;

					case "$typeName":
						// When the type resolves, its qualified name is returned; otherwise the
						// raw reference text is. For example, an unresolved "Foo" gives "Foo".
						SciElement refElement = ((SciReference)sciField.Type).ReferencedElement;
						if (refElement == null)
						{
							propValue = ((SciReference)sciField.Type).ReferenceText;
						}
						else
						{
							propValue = refElement.QualifiedName;
						}
						break;
						
					case "$shortType":
						// Unlike $typeName, this is the type text exactly as written in the code.
						propValue = sciField.Type.GetText ();
						break;
						
					case "$InitialValue":
						SciExpression initialValue = sciField.InitialValue;
						// A field without an initializer reports null rather than an empty string.
						propValue = (initialValue == null) ? null : initialValue.GetText ();
						break;

					case "$TypeRefElement":
						propValue = SciUtils.GetTypeReferencedElement (sciField.Type);
						break;

					case "$volatile":
						propValue = sciField.SciProperties[SciProperty.VOLATILE].ToString();
						break;

					case "$nullable":
						SciElement typeElement = ((SciReference)sciField.Type).ReferencedElement;
						// Only System.Nullable with one type parameter counts as nullable. An
						// empty string means "present" and null means "absent". A type that is not
						// an instantiation gives null, so a "T?" written as text reads as not
						// nullable unless it resolves to Nullable.
						propValue = (IsNullableInstantiation(typeElement) ? string.Empty : null);
						break;

					default:
						propValue = base.GetValue (element, propName);
						break;
				}
            }
            catch (Exception exception)
            {
                GlobalLog.Instance.TraceException ("ModelPerformers", this, exception);
            }
            return propValue;
        }


        protected override bool CanSetValue (Element element, string propName, string propValue, Element template)
        {
            bool result = false;
            SciField sciField = SciUtils.FindCodeElement(element, template) as SciField;
            // The owner is the code element of the parent model element, against which modifier
            // changes are checked.
            SciElement codeOwner = SciHelper.FindSciElement((Element)element.getParent());
            try
            {
                switch (propName)
                {
                    case "$Const":
                        // Only the exact string "True" is checked as turning the modifier on; any
                        // other value is checked as turning it off.
                        result = SciUtils.CanSetSciProperty(sciField, codeOwner, SciProperty.CONST, bool.TrueString.Equals(propValue));
                        break;
                    case "$ReadOnlyModifier":
                        result = SciUtils.CanSetSciProperty(sciField, codeOwner, SciProperty.READ_ONLY_MODIFIER, bool.TrueString.Equals(propValue));
                        break;
                    case "$InitialValue":
                        SciGenericFactory factory = SciUtils.GetSciGenericFactory(sciField);
                        // A null value is checked as an empty expression, the same expression
                        // SetValue would build for it.
                        string value = propValue == null ? string.Empty : propValue;
                        SciExpression initialValue = factory.NewExpression(value);
                        result = sciField.CanSetInitialValue(initialValue);
                        break;
                    case "$typeName":
                    case "$shortType":
                        // The value is first tried as plain type text. If that is refused, it is
                        // tried as the name of a generic template class, checking whether a fresh
                        // instantiation could be referenced instead.
                        result = sciField.Type.CanSetText(propValue);
                        if (!result)
                        {
                            SciTemplateInstantiation instantiatedTemplate = this.getInstantiatedTemplate(sciField, propValue);
                            if (instantiatedTemplate != null)
                            {
                                result = ((SciReference)sciField.Type).CanSetReferencedElement(instantiatedTemplate);
                            }
                        }
                        break;

                    case "$TypeRefElement":
                        result = SciUtils.CanSetTypeReferencedElement(sciField.Type, propValue);
                        break;

					case "$volatile":
						result = SciUtils.CanSetSciProperty(sciField, codeOwner, SciProperty.VOLATILE, bool.TrueString.Equals(propValue));
						break;

                    default:
                        result = base.CanSetValue(element, propName, propValue, template);
                        break;
                }
            }
            catch (VetoException vetoException)
            {
                throw vetoException;
            }
            catch (Exception exception)
            {
                // A logged failure counts as a refusal, so it also ends in the VetoException
                // below.
                result = false;
                GlobalLog.Instance.TraceException("ModelPerformers", this, exception);
            }
            if (!result)
            {
                // The method therefore either returns true or throws; callers never receive false.
                throw new VetoException(GetErrorMessage(element, propName, propValue));
            }
            return result;
		}


        /// <summary>
        /// Sets the value of the specified property name for given element.
        /// </summary>
        /// <param name="element">The element for which the property value is provided.</param>
        /// <param name="propName">The name of the requested property.</param>
        /// <param name="propValue">The value of the property.</param>
        /// <returns>The value of the requested property.</returns>
        protected override Property SetValue (Element element, string propName, string propValue, Element template)
        {
        	bool successfullySet = false;
        	// Null is kept as null rather than becoming empty, because the $nullable case uses
        	// null to mean "remove".
        	string value = propValue == null ? null : propValue.Trim ();

        	SciField sciField = SciUtils.FindCodeElement(element, template) as SciField;

		    try
		    {
				switch (propName)
				{
					case "$Const":
						successfullySet = SciUtils.SetSciProperty(sciField, SciProperty.CONST, bool.TrueString.Equals(value));
						break;

					case "$ReadOnlyModifier":
						successfullySet = SciUtils.SetSciProperty(sciField, SciProperty.READ_ONLY_MODIFIER, bool.TrueString.Equals(value));
						break;

					case "$InitialValue":											
						// An empty initial value also turns Const off and drops the cached $Const,
						// so the next read of $Const is recomputed.
						if (value == null || ((String)value).Trim().Length == 0)
						{						
							SciUtils.SetSciProperty(sciField, SciProperty.CONST, false);
							((PropertyCache)element).ClearPropertyCache("$Const", true);
						}
						sciField.InitialValue = SciUtils.GetSciGenericFactory(sciField).NewExpression(value == null ? string.Empty : value);
						successfullySet = true;						
						break;
						
					case "$typeName":
					case "$shortType":						
						// Uses the untrimmed propValue. A known template class name becomes a new
						// instantiation that the type references; any other text is set as the
						// type. Both paths count as success.
						SciTemplateInstantiation instantiatedTemplate = getInstantiatedTemplate(sciField, propValue);
						if (instantiatedTemplate != null)
						{
							((SciReference)sciField.Type).ReferencedElement = instantiatedTemplate;						
						}
						else
						{	
							SciUtils.SetType(sciField, propValue, sciField.Type);
						}
						successfullySet = true;
						// Clears the cached type-related properties of the element so that the
						// next reads reflect the new type.
						ClearTypePropertiesCache(element);
						break;

					case "$TypeRefElement":						
						successfullySet = SciUtils.SetTypeReferencedElement (sciField.Type, value);
						ClearTypePropertiesCache(element);
						break;

					case "$volatile":
						successfullySet = SciUtils.SetSciProperty(sciField, SciProperty.VOLATILE, bool.TrueString.Equals(value));
						break;

					case "$nullable":
						// Null removes nullability: a Nullable instantiation is replaced by the
						// text of its first type argument. For example, Nullable<int> becomes
						// "int". Any other type is left alone, and the set returns null.
						if (value == null)
						{
							SciElement typeElement = ((SciReference)sciField.Type).ReferencedElement;
							if (IsNullableInstantiation(typeElement))
							{								
								IEnumerator paramsIt = SciModelAccess.Model.GetLanguageHelper(sciField.Language).GetParametrizedReferenceParamets((SciReference) sciField.Type).GetEnumerator();		
								paramsIt.MoveNext();
								SciType typeParam = (SciType)paramsIt.Current;
								SciUtils.SetType(sciField, typeParam.GetText (), sciField.Type);
								successfullySet = true;
								ClearTypePropertiesCache(element);
							}
							
						}
						else
						{
							// Any non-null value, even an empty one, adds nullability by appending
							// "?" to the type text, so "int" becomes "int?". This is skipped when
							// the type already references an instantiation.
							SciElement typeElement = ((SciReference)sciField.Type).ReferencedElement;
							if (!(typeElement is SciTemplateInstantiation))
							{
								string typeText = sciField.Type.GetText ().TrimEnd () + "?";
								sciField.Type.SetText (typeText);
								successfullySet = true;
								ClearTypePropertiesCache(element);
							}
						}
						break;

					default:
						// Names not handled above go to the base. Its stored value is then echoed
						// back in the returned adapter.
						Property ret = base.SetValue (element, propName, value, template);
						if(ret != null)
						{
							value = ret.getValue();
							successfullySet = true;
						}
						break;
				}
            }
            catch (VetoException vetoException)
            {
                throw vetoException;
            }
            catch (Exception exception)
            {
                GlobalLog.Instance.TraceException ("ModelPerformers", this, exception);
            }
            if (!successfullySet)
            {
            	return null;
            }
            return new PropertyAdapter (propName, value, element);
        }
        

		
        /// <summary>
        /// Builds a new list on each call: the fixed names followed by the tag property names for
        /// this element.
        /// </summary>
        protected override ICollection PropertyNames (Element element)
        {
			ArrayList propNames = new ArrayList ();
			propNames.AddRange (ourPropertyNames);
			propNames.AddRange (getTagPropertyNames (element));
			return propNames;
		}
		

    	/// <summary>
    	/// Looks up the name among the known classes of the field's project. Only a template class
    	/// yields an instantiation, built with null parameters. A null or empty name, or a class
    	/// that is not a template, gives null, and callers then fall back to treating the value as
    	/// text.
    	/// </summary>
    	protected SciTemplateInstantiation getInstantiatedTemplate(SciElement field, string genericQualifiedName)
    	{
    		SciTemplateInstantiation instantiatedTemplate = null;
    		if (genericQualifiedName != null && genericQualifiedName != string.Empty)
    		{
    			SciClass sciClass = ((SciObject)field).Project.FindKnownClass(genericQualifiedName);
    			if (sciClass != null && SciUtils.Generics.isTemplateClass(sciClass))
    			{    				
    				instantiatedTemplate = SciUtils.Generics.instantiateTemplate((SciTemplate) sciClass, field, null);
    			}
			}
			return instantiatedTemplate;
    	}
		
		
		protected override PropertyEnumeration Properties (Element element, string propName)
		{
            PropertyEnumeration basePropEnumeration = base.Properties(element, propName);
			SciField sciField = SciUtils.FindCodeElement (element) as SciField;
			System.Collections.ArrayList propValues = new System.Collections.ArrayList ();
			try
			{
				// attributes
				if ((propName == null)	|| (propName == "$attributesection"))
				{
					StringCollection attributes = SciUtils.GetAllAttributes (sciField);
					if (attributes != null)
					{
						foreach (string attribute in attributes)
						{
							propValues.Add (new PropertyAdapter ("$attributesection", attribute, element));
						}
					}
				}
				
			}
		    catch (Exception exception)
		    {
                GlobalLog.Instance.TraceException ("ModelPerformers", this, exception);
            }

			PropertyEnumeration enumeration = EnumerationConverter.CreatePropertyEnumeration (propValues);
            // When the base gives no enumeration, only the attribute enumeration is returned.
            if (basePropEnumeration != null)
            {
                return PropertyEnumerationMerger.createMerged(new PropertyEnumeration[] { basePropEnumeration, enumeration});
            }
            return enumeration;
		}
	}
}
