/*
 * Adds generic-argument handling to inheritance properties. The template arguments of a
 * specialized base can be read as comma-separated text and written back to re-instantiate the
 * template, and they are also listed as separate properties. Each method looks up the code
 * inheritance behind the model element and the template instantiation it refers to; when either is
 * missing nothing is read or changed. Other names are read through the base performer, but no
 * other name can be set.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.SCI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using SciHelperAccess = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using SciInheritance = Elrevia.SCI.SciInheritance;
using SciProject     = Elrevia.SCI.SciProject;
using SciType        = Elrevia.SCI.SciType;
using SciElement     = Elrevia.SCI.SciElement;
using SciTemplateInstantiation = Elrevia.SCI.SciTemplateInstantiation;
using SciSpecializedParameter = Elrevia.SCI.SciTemplateSpecializedParameter;

namespace Elrevia.Together.ModelPerformers.Properties
{
    /// <summary>
    /// Base class for the InheritancePropertyPerformers.
    /// </summary>
    public abstract class InheritanceBasePropertyPerformer : SciPropertyPerformer
    {
        /// <summary>
        /// Non-entity elements yield null for every name before the base is consulted.
        /// </summary>
        protected override String GetValue( Element element, String propName )
        {
            String result = null;         
            
            Entity entity = element as Entity;
            if (entity == null)
                return result;

            switch (propName)
            {
                // Each argument is converted to language form by the project's language helper and
                // joined with ", ", so arguments int and string give "int, string"; a reference
                // that is not an instantiation leaves null, and an instantiation with no arguments
                // gives an empty string.
                case "$generic_parameters_text":
                {
                    SciInheritance inheritance = 
                        SciHelperAccess.SciHelper.FindSciElement(element) as SciInheritance;
                    if (inheritance != null)
                    {
                        SciTemplateInstantiation specializedTemplate =
                            inheritance.ReferencedElement as SciTemplateInstantiation;
                    
                        StringBuilder list = new StringBuilder();
                        if (specializedTemplate != null)
                        {
                            foreach (SciTemplateSpecializedParameter param in 
                                specializedTemplate.SpecializedParameters)
                            {
                                SciLanguageHelper helper = ((SciObject)inheritance).Project.GetLanguageHelper();
                                string parameterText =
                                    helper.ConvertToLanguageForm((SciType)param.Value, null);

                                if (list.Length > 0)
                                    list.Append(", ");
                                list.Append(parameterText);
                            }
                            result = list.ToString();
                        }
                    }
                    break;
                }
                default:
                    result = base.GetValue(element, propName);
                    break;
            }
            
            return result;
        }

        /// <summary>
        /// Only the generic-arguments text passes, for any value; every other name returns false
        /// without consulting the base.
        /// </summary>
        protected override bool CanSetValue(Element element, String propName, String propValue, Element template)
        {
            bool result = false;
            
            switch (propName)
            {
                case "$generic_parameters_text":
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// The change is made by pointing the inheritance at a new instantiation; the method itself
        /// returns null on every path.
        /// </summary>
        protected override  Elrevia.Together.OpenAPI3.Model.Elements.Property  SetValue(Element element, String propName, String propValue, Element aTemplate)
		{
            Elrevia.Together.OpenAPI3.Model.Elements.Property result = null;
            
            switch (propName)
            {
                case "$generic_parameters_text":
                {
                    SciInheritance inheritance = 
                        SciHelperAccess.SciHelper.FindSciElement(element) as SciInheritance;
                    if (inheritance != null)
                    {
                        SciTemplateInstantiation specializedTemplate =
                            inheritance.ReferencedElement as SciTemplateInstantiation;
                        
                        // Splitting on commas keeps surrounding spaces, so "int, string" gives
                        // "int" and " string", and those pieces go to the instantiation unchanged.
                        string [] actualParameters = propValue.Split(',');

                        if (specializedTemplate != null)
                        {
                            // The argument count must match the template's: with two specialized
                            // parameters, "int" alone gives one piece and the method returns
                            // without changing anything.
                            int requiredNumberOfParameters = 0;
                            int passedNumberOfParameters = actualParameters.Length;
                            foreach (SciTemplateSpecializedParameter parameter in
                                specializedTemplate.SpecializedParameters)
                            {
                                requiredNumberOfParameters ++;
                            }
                            
                            if (requiredNumberOfParameters != passedNumberOfParameters)
                                return null;

                            SciTemplateInstantiation newSpecialization = null;
                            newSpecialization = SciUtils.Generics.instantiateTemplate(
                                specializedTemplate.InstantiatedTemplate,
                                (SciTemplate)inheritance.Inheritor,
                                actualParameters);
                            // If instantiation yields null the inheritance keeps its previous
                            // reference.
                            if (newSpecialization != null)
                            {
                                inheritance.ReferencedElement = newSpecialization;
                            }
                        }
                    }
                    break;
                }
            }
			return result;
		}

        /// <summary>
        /// Base properties come first, followed by one entry per specialized parameter when all
        /// properties or only the generic parameters are requested.
        /// </summary>
        protected override Elrevia.Together.OpenAPI3.Model.Enums.PropertyEnumeration Properties(Element element, String propName)
		{
			Elrevia.Together.OpenAPI3.Model.Enums.PropertyEnumeration pe = base.Properties(element, propName);

            ArrayList buff = new ArrayList();

            if (propName == null || propName == SciProperties.PROP_GENERIC_PARAMETERS)
            {
                //get list of specialized parameters
                collectGenericParameters(element, buff);
            }

            return PropertyEnumerationMerger.createMerged(new PropertyEnumeration[]{pe,
                                               EnumerationConverter.CreatePropertyEnumeration(buff)});
        }

        /// <summary>
        /// Fills the buffer in place; the reference is passed on as cast, which is null when the
        /// inheritance does not refer to an instantiation.
        /// </summary>
        private void collectGenericParameters(Element element, ArrayList buffer)
        {
            SciInheritance inheritance = 
                SciHelperAccess.SciHelper.FindSciElement(element) as SciInheritance;
            if (inheritance != null)
            {
                SciTemplateInstantiation specializedTemplate =
                    inheritance.ReferencedElement as SciTemplateInstantiation;
                SciUtils.Generics.collectGenericSpecializationParameters(specializedTemplate, buffer);
            }
        }
    }
}
