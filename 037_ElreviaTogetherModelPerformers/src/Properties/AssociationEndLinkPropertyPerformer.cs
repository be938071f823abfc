/*
 * Serves the properties of an association-end link: name, destination, qualifier, multiplicity,
 * read-only, language, and generic parameters both as text and as sub-properties. GetValue and
 * SetValue find the link's SCI element, a field whose type may be a template instantiation.
 * Qualifier and multiplicity are read from and written to the link's doc comment. Names without a
 * case go to the base performer. Properties merges the base enumeration with one entry per
 * specialized template parameter. Exceptions other than vetoes are logged, and the call then
 * returns null.
 */
using System;
using System.Collections;
using System.Text;

using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.ModelPerformers.Properties
{
    public class AssociationEndLinkPropertyPerformer : SciPropertyPerformer
    {
        /// <summary>
        /// Filled once by the static constructor and shared by all elements. Callers see the names
        /// in the order they are added.
        /// </summary>
        private static IList ourPropertyNames;

        static AssociationEndLinkPropertyPerformer()
        {
            ourPropertyNames = new ArrayList();
            ourPropertyNames.Add(Names.NAME_PROPERTY);
            ourPropertyNames.Add(Names.LINK_DESTINATION_PROPERTY);
            ourPropertyNames.Add(Names.QUALIFIER_PROPERTY);
            ourPropertyNames.Add(Names.MULTIPLICITY_PROPERTY);
            ourPropertyNames.Add(Names.READONLY_PROPERTY);
            ourPropertyNames.Add(Names.LANGUAGE_PROPERTY);
            ourPropertyNames.Add(Names.GENERIC_PARAMETERS_TEXT_PROPERTY);
            ourPropertyNames.Add(Names.GENERIC_PARAMETERS_PROPERTY);
        }

        protected override string GetValue(Element element, string propName)
        {
            string result = null;
            SciElement sciElement = SciHelperAccess.SciHelper.FindSciElement(element);
            try
            {
                switch(propName)
                {
                    case Names.LANGUAGE_PROPERTY:
                        // The language is taken from the parent element rather than from the link.
                        result = element.getParent().getPropertyValue(Names.LANGUAGE_PROPERTY);
                        break;
				
                    case Names.NAME_PROPERTY:
                        // The name comes from the model element's unique name, not from the SCI
                        // element.
                        result = element.getUniqueName().getName();
                        break;
                
                    case Names.LINK_DESTINATION_PROPERTY:
                        SciElement destRole = SciUtils.AssociationLink.getLinkDestination(sciElement);
                        if (destRole != null)
                        {
                            result = destRole.Name;
                        }
                        break;

                    case Names.QUALIFIER_PROPERTY:
                    case Names.MULTIPLICITY_PROPERTY:
                        // Qualifier and multiplicity are kept in the link's doc comment and are
                        // looked up by property name.
                        result = SciUtils.getLinkDocCommentProperty(sciElement, propName);
                        break;

                    case Names.READONLY_PROPERTY:
                        result = IsReadOnly(element).ToString();
                        break;

                    case Names.GENERIC_PARAMETERS_TEXT_PROPERTY:
                        // Applies only when the field's type refers to a template instantiation.
                        // Otherwise the result stays null.
                        SciTemplateInstantiation template = 
                            (sciElement as SciField).Type.ReferencedElement as SciTemplateInstantiation;
                        if (template != null)
                        {
                            result = template.ToString();

                            StringBuilder genParams = new StringBuilder();

                            if (template != null)
                            {
                                // Joins the specialized parameters with ", ". Each parameter is
                                // shown by its own name, or, when it refers to an element, by the
                                // language helper's alias for that element's qualified name. Two
                                // parameters aliased int and string give "int, string".
                                foreach (SciTemplateSpecializedParameter specParam in template.SpecializedParameters)
                                {
                                    string paramName = specParam.Name;
                                    SciElement referencedElement = ((SciType)specParam.Value).ReferencedElement;
                                    if (referencedElement != null)
                                    {
                                        paramName = sciElement.Project.GetLanguageHelper().GetAliasByQN(
                                            referencedElement.QualifiedName);
                                    }
                                    if (genParams.Length > 0)
                                    {
                                        genParams.Append(", ");
                                    }
                                    genParams.Append(paramName);
                                }
                            }
                            result = genParams.ToString();
                        }
                        break;
				
                    default:
                        result = base.GetValue(element, propName);
                        break;
                }
            }
            catch (Exception e)
            {
                GlobalLog.Instance.TraceException(DiagnosticLogNames.ModelPerformers, this, e);
            }
            return result;
        }

        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            // Returns a PropertyAdapter carrying the new value on success. It returns null when
            // the link has no SCI element or when nothing was updated.
            bool updated = false;

            // All properties are stripped of leading / trailing blanks since blanks are invalid
            // in language model element names and that is what consumes the values later on.
            string newPropValue = propValue.Trim();

            SciElement sciElement = SciHelperAccess.SciHelper.FindSciElement(element);
            if (sciElement == null)
            {
                return null;
            }

            try
            {
                switch (propName)
                {
                    case Names.QUALIFIER_PROPERTY:
                    case Names.MULTIPLICITY_PROPERTY:
                        // Success is whatever the doc comment write reports.
                        updated = SciUtils.SetLinkDocCommentProperty(sciElement, propName, newPropValue);
				
                        break;

                    case Names.GENERIC_PARAMETERS_TEXT_PROPERTY:
                        SciField field = sciElement as SciField;
                        SciTemplateInstantiation linkType = field.Type.ReferencedElement as SciTemplateInstantiation;
                        if (linkType == null)
                        {
                            break;
                        }
                        
                        // The text is split on commas, and the number of pieces must equal the
                        // number of specialized parameters, or nothing changes and null is
                        // returned. For example, "int, string" gives two pieces and passes for a
                        // link with two parameters.
                        string[] genParams = propValue.Split((new char[1] { ',' }));

                        // first - check parameters count
                        if (linkType != null)
                        {
                            int linkParamsCount = 0;
                            foreach (SciTemplateSpecializedParameter modelParam in linkType.SpecializedParameters)
                            {
                                ++linkParamsCount;
                            }
                            int paramsCount = genParams.Length;

                            if (linkParamsCount != paramsCount)
                            {
                                return null;
                            }
                        }

                        SciTemplateInstantiation instantiation = null;
                        // Builds a new instantiation of the same generic template, inside the
                        // field's containing class, with the given arguments. A null result leaves
                        // the field type unchanged and reports no update.
                        instantiation = SciUtils.Generics.instantiateTemplate(linkType.InstantiatedTemplate, field.ContainingClass, genParams);

                        if (instantiation == null)
                        {
                            break;
                        }

                        // Set new template instantiation
                        field.Type.ReferencedElement = instantiation;
                        updated = true;
                        break;

                    default:
                        // Other properties are written by the base performer using the trimmed
                        // value.
                        Property updatedProperty = base.SetValue(element, propName, newPropValue, template);
                        
                        if (updatedProperty != null)
                        {
                            // If a custom implementation of the inherited method did not alter the
                            // updated value, the propertyValue will match the changed value
                            newPropValue = updatedProperty.getValue();
                            updated = true;
                        }
                        else
                        {
                            updated = false;
                        }

                        break;
                }
            }
            catch (VetoException ve)
            {
                // A veto is passed up so the caller sees the refusal. Other exceptions are logged
                // below and count as not updated.
                throw ve;
            }
            catch(Exception e)
            {
                GlobalLog.Instance.TraceException(DiagnosticLogNames.ModelPerformers, this, e);
            }

            if (!updated)
            {
                return null;
            }
            else
            {
                return new PropertyAdapter(propName, newPropValue, element);
            }
        }

        protected override PropertyEnumeration Properties(Element element, string propName)
        {
            PropertyEnumeration enumeration = base.Properties(element, propName);

            ArrayList genAssocParams = new ArrayList();
            // Parameters are collected only when all properties are requested or when the
            // generic-parameters property is asked for. Otherwise the list stays empty and the
            // merge adds nothing to the base enumeration.
            if (propName == null || propName == (Names.GENERIC_PARAMETERS_PROPERTY))
            {
                SciElement sciElement = SciHelperAccess.SciHelper.FindSciElement(element) as SciMember;
                SciTemplateInstantiation templateInst = null;
                // Both fields and compound members can carry a type that is a template
                // instantiation. Other members leave templateInst null.
                if (sciElement is SciField)
                {
                    templateInst = (sciElement as SciField).Type.ReferencedElement as SciTemplateInstantiation;
                }
                else if (sciElement is SciCompoundMember)
                {
                    templateInst = (sciElement as SciCompoundMember).Type.ReferencedElement
                                                        as SciTemplateInstantiation;
                }

                if (templateInst != null)
                {
                    SciUtils.Generics.collectGenericSpecializationParameters(templateInst, genAssocParams);
                }
            }
            // The merged enumeration yields the base properties first and then one property per
            // specialized parameter.
            PropertyEnumeration merger = PropertyEnumerationMerger.createMerged(new PropertyEnumeration[2] { 
                enumeration, EnumerationConverter.CreatePropertyEnumeration(genAssocParams) });

            return merger;
        }		
        
        protected override ICollection PropertyNames(Element element)
        {
            return ourPropertyNames;
        }
    }
}
