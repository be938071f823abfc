/*
 * Maps the association-link properties of a model element onto its code counterpart. GetValue and
 * SetValue find the element's SciElement through SciHelper. They read or write most properties as
 * doc-comment tags on the link through SciUtils. Generic parameters are instead read from, or
 * rebuilt into, the template instantiation that the member's type refers to. Names not handled
 * here go to the SciPropertyPerformer base, and Properties merges the base enumeration with the
 * generic specialization parameters. Read failures are logged and give null; on set, VetoException
 * is rethrown and other failures are logged and give null.
 */
namespace Elrevia.Together.ModelPerformers.Properties
{
    using System;
    using System.Collections;
    using System.Text;

    using Elrevia.Together.OpenAPI3.Model;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
    using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
    using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
    using Elrevia.Together.ModelPerformers.Basics;
    using Elrevia.SCI;
    using Elrevia.Together.InternalAPI.Diagnostics;


    public class AssociationLinkPropertyPerformer : SciPropertyPerformer
    {
        /// <summary>
        /// Built once by the static constructor and handed out unchanged by PropertyNames, so every
        /// caller gets this same list object.
        /// </summary>
        private static IList ourPropertyNames;


        /// <summary>
        /// The order of the adds is the order in which names are reported. The four "$" literals at
        /// the end have no constant in AssociationLinkProperties.
        /// </summary>
        static AssociationLinkPropertyPerformer ()
        {

            ourPropertyNames = new ArrayList ();
            ourPropertyNames.Add (AssociationLinkProperties.DIRECTED);
            ourPropertyNames.Add (AssociationLinkProperties.NAME);
            ourPropertyNames.Add (AssociationLinkProperties.CLIENT);
            ourPropertyNames.Add (AssociationLinkProperties.SUPPLIER);
            ourPropertyNames.Add (AssociationLinkProperties.ASSOCIATION_LABEL);
            ourPropertyNames.Add (AssociationLinkProperties.ASSOCIATION_AS_CLASS);
            ourPropertyNames.Add (AssociationLinkProperties.CLIENT_ROLE);
            ourPropertyNames.Add (AssociationLinkProperties.CLIENT_QUALIFIER);
            ourPropertyNames.Add (AssociationLinkProperties.SUPPLIER_ROLE);
            ourPropertyNames.Add (AssociationLinkProperties.SUPPLIER_QUALIFIER);
            ourPropertyNames.Add (AssociationLinkProperties.CLIENT_CARDINALITY);
            ourPropertyNames.Add (AssociationLinkProperties.SUPPLIER_CARDINALITY);
            ourPropertyNames.Add (AssociationLinkProperties.ASSOCIATION_LINK_TYPE);
            ourPropertyNames.Add (AssociationLinkProperties.STEREOTYPE);
            ourPropertyNames.Add ("$ReadOnly");
            ourPropertyNames.Add ("$language");
            ourPropertyNames.Add ("$generic_parameters_text");
            ourPropertyNames.Add ("$generic_parameters");
        }


        /// <summary>
        /// Returns the value of the specified property name for given element.
        /// </summary>
        /// <param name="element">The element for which the property value is provided.</param>
        /// <param name="propName">The name of the requested property.</param>
        /// <returns>The value of the requested property.</returns>
        protected override string GetValue (Element element, string propName)
        {
            // propValue stays null when a case finds nothing and also when an exception is caught,
            // so callers cannot tell the two apart.
            string propValue = null;
            SciElement linkElement = null;
            // Looked up once for all cases. The doc-comment cases check it for null; the client,
            // supplier and generic-text cases pass it on as it is.
            SciElement sciElement = SciHelper.FindSciElement (element);

            try
            {
                switch (propName)
                {
                    case "$language":
                        // The language is read from the parent element, not from the link, so a
                        // link always reports its owner's language.
                        propValue = ((Element)element.getParent ()).getPropertyValue ("$language");
                        break;

                    case AssociationLinkProperties.DIRECTED:
                        linkElement = sciElement;
                        if (linkElement != null)
                        {
                            propValue = SciUtils.getLinkDocCommentProperty (linkElement, propName);
                        }
                        // The comparison is ordinal and case-sensitive: only these three exact tag
                        // values are treated as "not directed".
                        if (("Undirected" == propValue) || ("Automatic" == propValue) || ("False" == propValue))
                        {
                            propValue = null;
                        }

                        // Normalises the tag to a boolean string. For example, a tag of "True"
                        // gives "True", while a missing tag or "Automatic" gives "False".
                        propValue = (propValue == null) ? bool.FalseString : bool.TrueString;
                        break;

                    case AssociationLinkProperties.NAME:
                        // The name comes from the model element's unique name, not from the code
                        // element.
                        propValue = element.getUniqueName ().getName ();
                        break;

                    case AssociationLinkProperties.CLIENT:
                        // The client is the source end of the link; if no source is found, the
                        // value stays null.
                        SciElement client = SciUtils.AssociationLink.getLinkSource(sciElement);
                        if (client == null)
                        {
                            break;
                        }
                        propValue = client.Name;
                        break;

                    case AssociationLinkProperties.SUPPLIER:
                        // The supplier is the destination end of the link; if no destination is
                        // found, the value stays null.
                        SciElement supplier = SciUtils.AssociationLink.getLinkDestination (sciElement);
                        if (supplier == null)
                        {
                            break;
                        }
                        propValue = supplier.Name;
                        break;

                    // These eight properties are stored as doc-comment tags and returned without
                    // any conversion.
                    case AssociationLinkProperties.ASSOCIATION_LABEL:
                    case AssociationLinkProperties.ASSOCIATION_AS_CLASS:
                    case AssociationLinkProperties.CLIENT_ROLE:
                    case AssociationLinkProperties.CLIENT_QUALIFIER:
                    case AssociationLinkProperties.SUPPLIER_ROLE:
                    case AssociationLinkProperties.SUPPLIER_QUALIFIER:
                    case AssociationLinkProperties.CLIENT_CARDINALITY:
                    case AssociationLinkProperties.SUPPLIER_CARDINALITY:
                        linkElement = sciElement;
                        if (linkElement != null)
                        {
                            propValue = SciUtils.getLinkDocCommentProperty (linkElement, propName);
                        }
                        break;

                    case AssociationLinkProperties.ASSOCIATION_LINK_TYPE:
                        linkElement = sciElement;
                        if (linkElement != null)
                        {
                            propValue = SciUtils.getLinkDocCommentProperty (linkElement, propName);
                        }
                        // Both aggregation kinds are reported as "association", so a link stored
                        // as "aggregationByValue" reads back as "association". Any other value
                        // passes through unchanged.
                        if ((propValue == "aggregation") || (propValue == "aggregationByValue"))
                        {
                            propValue = "association";
                        }
                        break;

                    case AssociationLinkProperties.STEREOTYPE:
                        linkElement = sciElement;
                        if (linkElement != null)
                        {
                            propValue = SciUtils.getLinkDocCommentProperty (linkElement, propName);
                        }
                        break;

                    case "$ReadOnly":
                        // Computed by the base IsReadOnly check and rendered by bool.ToString as
                        // "True" or "False".
                        propValue = IsReadOnly(element).ToString();
                        break;
                    case "$generic_parameters_text":
                        // Only a field or association whose type references a template
                        // instantiation has generic text; any other element leaves the value null.
                        SciTemplateInstantiation linkTemplateInstantiation = this.getTemplateInstantiation(sciElement);
                        if (linkTemplateInstantiation == null)
                        {
                            break;
                        }
                        propValue = linkTemplateInstantiation.ToString();
                        StringBuilder parameters = new StringBuilder();
                        if (linkTemplateInstantiation != null)
                        {
                            // Builds a comma-separated list. A parameter whose value references an
                            // element is written as the language alias of that element's qualified
                            // name; otherwise the parameter's own name is used. For example, two
                            // parameters resolving to aliases A and B give "A, B".
                            foreach (SciTemplateSpecializedParameter parameter in linkTemplateInstantiation.SpecializedParameters)
                            {
                                string parameterValue = parameter.Name;
                                // The cast assumes every specialized parameter value is a
                                // SciReference.
                                SciElement value = ((SciReference)parameter.Value).ReferencedElement;
                                if (value != null)
                                {
                                    parameterValue = sciElement.Project.GetLanguageHelper().GetAliasByQN(value.QualifiedName);
                                }
                                if (parameters.Length > 0)
                                {
                                    parameters.Append(", ");
                                }
                                parameters.Append(parameterValue);
                            }
                        }
                        propValue = parameters.ToString();
                        break;
                    default:
                        // Every name not listed above, including NAME-like base properties, is
                        // resolved by SciPropertyPerformer.
                        propValue = base.GetValue (element, propName);
                        break;
                }
            }
            catch (Exception exception)
            {
                // The exception is logged under "ModelPerformers" and swallowed; the method then
                // returns whatever propValue held at that point.
                GlobalLog.Instance.TraceException ("ModelPerformers", this, exception);
            }
            return propValue;
        }


        /// <summary>
        /// A field reads its declared type, and a single or multiple association reads its
        /// compound-member type. In both cases the type is cast to SciReference, and the "as" gives
        /// null when the reference is not a template instantiation. Any other element kind returns
        /// null.
        /// </summary>
        private SciTemplateInstantiation getTemplateInstantiation (SciElement linkElement)
        {
            SciTemplateInstantiation linkTemplateInstantiation = null;
            switch (linkElement.Kind)
            {
                case SciElementKind.SCI_FIELD:
                    {
						linkTemplateInstantiation = ((SciReference) ((SciField) linkElement).Type).ReferencedElement as SciTemplateInstantiation;
                        break;
                    }
                case SciElementKind.SCI_MULTIPLE_ASSOCIATION:
                case SciElementKind.SCI_ASSOCIATION:
                    {
						linkTemplateInstantiation = ((SciReference)((SciCompoundMember)linkElement).Type).ReferencedElement as SciTemplateInstantiation;
                        break;
                    }
            }
            return linkTemplateInstantiation;
        }


        /// <summary>
        /// Only the link type is restricted: a blank or whitespace-only value is refused. Every
        /// other name is accepted whatever its value. propValue must be non-null because it is
        /// trimmed first.
        /// </summary>
        protected override bool CanSetValue (Element element, string propName, string propValue, Element template)
        {
            bool result = true;
            int length = propValue.Trim().Length;
            if (AssociationLinkProperties.ASSOCIATION_LINK_TYPE.Equals(propName))
            {
                result = length > 0;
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

            // The trimmed value is what gets stored and echoed back in the returned
            // PropertyAdapter. The generic-parameters case splits the untrimmed propValue instead.
            string value = propValue.Trim ();

            SciElement sciElement = SciHelper.FindSciElement(element);
            // Without a code element there is nothing to write, so the set fails with null before
            // the switch runs.
            if (sciElement == null)
            {
                return null;
            }

            try
            {
                switch (propName)
                {
                    case AssociationLinkProperties.DIRECTED:
                        string assocDir = null;
                        // Only the exact string "True" writes a tag value of "True". Anything
                        // else, such as "False" or "true", passes null as the tag value.
                        if (bool.TrueString.Equals (value))
                        {
                            assocDir = "True";
                        }
                        successfullySet = SciUtils.SetLinkDocCommentProperty (sciElement, propName, assocDir);
                        break;

                    case AssociationLinkProperties.ASSOCIATION_LABEL:
                    case AssociationLinkProperties.ASSOCIATION_AS_CLASS:
                    case AssociationLinkProperties.CLIENT_ROLE:
                    case AssociationLinkProperties.CLIENT_QUALIFIER:
                    case AssociationLinkProperties.SUPPLIER_ROLE:
                    case AssociationLinkProperties.SUPPLIER_QUALIFIER:
                    case AssociationLinkProperties.CLIENT_CARDINALITY:
                    case AssociationLinkProperties.SUPPLIER_CARDINALITY:
                        // Each of these tags is written verbatim after trimming.
                        successfullySet = SciUtils.SetLinkDocCommentProperty (sciElement, propName, value);
                        break;

                    case AssociationLinkProperties.ASSOCIATION_LINK_TYPE:
                        successfullySet = SciUtils.SetLinkDocCommentProperty (sciElement, propName, value);
                        break;

                    case AssociationLinkProperties.STEREOTYPE:
                        successfullySet = SciUtils.SetLinkDocCommentProperty(sciElement, propName, value);
                        break;
                    case "$generic_parameters_text":
                        SciTemplateInstantiation linkTemplateInstantiation = this.getTemplateInstantiation(sciElement);
                        if (linkTemplateInstantiation == null)
                        {
                            break;
                        }
                        // The split is on commas only, so surrounding spaces stay in the names.
                        // For example, "A, B" gives "A" and " B".
                        string[] parameters = propValue.Split(new Char[] { ',' });
                        if (linkTemplateInstantiation == null)
                        {
                            break;
                        }
                        // The existing parameters are counted by enumerating them, because only an
                        // enumerable is available.
                        int numberOfParameters = 0;
                        int lenthOfParameters = parameters.Length;
                        foreach (SciTemplateSpecializedParameter parameter in linkTemplateInstantiation.SpecializedParameters)
                        {
                            numberOfParameters++;
                        }
                        // The new list must match the current arity. For example, a two-parameter
                        // instantiation given "A" compares 1 with 2 and returns null without any
                        // change.
                        if (numberOfParameters != lenthOfParameters)
                        {
                            // cannot set the parameteres at this moment
                            return null;
                        }
                        // A new instantiation is built from the same template, in the context of
                        // the member's containing class, with the new names. It then replaces the
                        // element that the member's type references.
                        SciTemplateInstantiation instantiatedTemplate = null;
                        switch (sciElement.Kind)
                        {
                            case SciElementKind.SCI_FIELD:
                                SciField sciField = (SciField)sciElement;
                                instantiatedTemplate = SciUtils.Generics.instantiateTemplate(linkTemplateInstantiation.InstantiatedTemplate, sciField.ContainingClass, parameters);
                                if (instantiatedTemplate != null)
                                {
                                    ((SciReference)sciField.Type).ReferencedElement = instantiatedTemplate;
                                }
                                break;
                            case SciElementKind.SCI_MULTIPLE_ASSOCIATION:
                            case SciElementKind.SCI_ASSOCIATION:
                                SciCompoundMember sciCompoundMember = (SciCompoundMember)sciElement;
                                instantiatedTemplate = SciUtils.Generics.instantiateTemplate(linkTemplateInstantiation.InstantiatedTemplate, sciCompoundMember.ContainingClass, parameters);
                                if (instantiatedTemplate != null)
                                {
                                    ((SciReference)sciCompoundMember.Type).ReferencedElement = instantiatedTemplate;
                                }
                                break;
                        }
                        // A completed replacement counts as set; otherwise the method returns null.
                        successfullySet = instantiatedTemplate != null;
                        break;
                    default:
                        // On success, value is replaced by what the base reports, so the returned
                        // adapter echoes the value actually stored.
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
                // A veto is rethrown so the caller sees the rejection; any other exception is
                // logged below and makes the method return null.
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
            // The adapter carries the trimmed value, or the value reported by the base for
            // delegated names.
            return new PropertyAdapter (propName, value, element);
        }

        /// <summary>
        /// Every name, link type and directed included, is added as a doc-comment tag with the
        /// untrimmed value. The result is null when there is no code element or the add fails.
        /// </summary>
        protected override Property AddProperty(Element element, string propertyName, string propertyValue)
        {
            bool successfullySet = false;
            SciElement sciElement = SciHelper.FindSciElement(element);
            if (sciElement != null)
            {
                switch (propertyName)
                {
                    case AssociationLinkProperties.ASSOCIATION_LINK_TYPE:
                    case AssociationLinkProperties.DIRECTED:
                        successfullySet = SciUtils.AddLinkDocCommentProperty(sciElement, propertyName, propertyValue);
                        break;
                    default:
                        successfullySet = SciUtils.AddLinkDocCommentProperty(sciElement, propertyName, propertyValue);
                        break;
                }
            }
            if (!successfullySet)
            {
                return null;
            }
            return new PropertyAdapter (propertyName, propertyValue, element);
        }


        /// <summary>
        /// Returns the same static list for every element; no per-element names are added.
        /// </summary>
        protected override ICollection PropertyNames (Element element)
        {
            return ourPropertyNames;
        }


        /// <summary>
        /// Generic parameters are collected only when all properties are asked for (propName null)
        /// or "$generic_parameters" is asked for.
        /// </summary>
        protected override PropertyEnumeration Properties (Element element, string propName)
        {
            PropertyEnumeration basePropEnumeration = base.Properties(element, propName);
            System.Collections.ArrayList propValues = new System.Collections.ArrayList();
            // generics
            if ((propName == null) || (propName == "$generic_parameters"))
            {
                // A non-member element becomes null here, and getTemplateInstantiation is then
                // skipped.
                SciMember sciElement = SciHelper.FindSciElement(element) as SciMember;
                SciTemplateInstantiation linkInstantiatedTemplate = null;
                linkInstantiatedTemplate = (sciElement == null) ? null : this.getTemplateInstantiation(sciElement);
                if (linkInstantiatedTemplate != null)
                {
                    SciUtils.Generics.collectGenericSpecializationParameters(linkInstantiatedTemplate, propValues);
                }
            }
            // The base enumeration comes first, followed by the generic specialization values.
            return PropertyEnumerationMerger.createMerged(new PropertyEnumeration[] { basePropEnumeration, EnumerationConverter.CreatePropertyEnumeration(propValues) });
            
        }



        /// <summary>
        /// Class providing names of SCI supported properties of Association Link Element.
        /// </summary>
        private static class AssociationLinkProperties
        {
            /// <summary>
            /// In GetValue, every name starting with "@" is read from a doc-comment tag on the
            /// link, while the names starting with "$" alone are computed from the model.
            /// </summary>
            public const string DIRECTED = "@directed";
            public const string NAME = "$name";
            public const string CLIENT = "$Client";
            public const string SUPPLIER = "$Supplier";
            public const string ASSOCIATION_LABEL = "@label";
            public const string ASSOCIATION_AS_CLASS = "@associationAsClass";
            public const string CLIENT_ROLE = "@clientRole";
            public const string CLIENT_QUALIFIER = "@$clientQualifier";
            public const string SUPPLIER_ROLE = "@supplierRole";
            public const string SUPPLIER_QUALIFIER = "@$supplierQualifier";
            public const string CLIENT_CARDINALITY = "@clientCardinality";
            public const string SUPPLIER_CARDINALITY = "@supplierCardinality";
            public const string ASSOCIATION_LINK_TYPE = "@link";
            public const string STEREOTYPE = "@stereotype";
        }

    }
}
