/*
 * Shows and edits the formal type parameters of a parameterized type as inplace text. GetValue
 * lists the current parameter names joined by "; ". CanSetValue and SetValue both pass the edited
 * text through GenerateNewParamText, which rebuilds a parameter list string and checks it by
 * having the project's generic factory parse it. A parameter whose name is kept reuses its
 * existing declaration text, while a new name is passed as typed. SetValue writes the checked text
 * to the template's parameter list and then reads the value back, so the returned property shows
 * what was actually stored.
 */
using System.Collections.Generic;
using System.Text;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Properties.Inplace;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties.Inplace {
    /// <summary>
    /// Inplace performer for parameterized types' formal parameters.
    /// </summary>
    class DelphiParameterizedTypeParametersInplacePropertyPerformer : BasicSCInplacePropertyPerformer {
        /// <summary>
        /// Returns an empty string when the element's code element is not a SciTemplate.
        /// </summary>
        protected override string GetValue(Element element, string propName) {
            SciTemplate template = GetCorrespondingSciElement(element);
            if (template == null) {
                return string.Empty;
            }

            var sb = new StringBuilder();
            // there can be only SciTemplateNonSpecializedParameters as a parameter of a parameterized type
            foreach (SciTemplateNonSpecializedParameter p in template.TemplateParameterList.Parameters) {
                if (sb.Length > 0) {
                    sb.Append("; ");
                }
                sb.Append(p.Name);
            }
            return sb.ToString();
        }

        protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
            SciTemplate sciTemplateType = GetCorrespondingSciElement(element);
            if (sciTemplateType == null) {
                return false;
            }
            // Empty text is accepted here without being parsed.
            if (string.IsNullOrEmpty(propValue)) {
                return true;
            }
            string templateParamList = GenerateNewParamText(sciTemplateType, propValue);
            return templateParamList != null;
        }

        protected override Property SetValue(Element element, string propName, string propValue, Element template) {
            SciTemplate sciTemplateType = GetCorrespondingSciElement(element);
            if (sciTemplateType == null) {
                return null;
            }
            if (CanSetValue(element, propName, propValue, template)) {
                string templateParamList = GenerateNewParamText(sciTemplateType, propValue);
                if (templateParamList != null)
                    sciTemplateType.TemplateParameterList.Text = templateParamList;
            }
            // The value is read back rather than echoing propValue, so the result matches the
            // stored list even when nothing was written.
            return new PropertyAdapter(propName, GetValue(element, propName), element);
        }

        private string GenerateNewParamText(SciTemplate sciTemplateType, string propValue) {
            // Whitespace-only input gives an empty but non-null list, which callers treat as valid
            // and which SetValue writes as the new list text.
            if (propValue.Trim() == string.Empty) {
                return string.Empty;
            }
            // Existing parameters are indexed by name so that a kept name can reuse its full
            // declaration text.
            Dictionary<string, SciTemplateNonSpecializedParameter> oldParams = new Dictionary<string, SciTemplateNonSpecializedParameter>();
            foreach (SciTemplateNonSpecializedParameter p in sciTemplateType.TemplateParameterList.Parameters) {
                oldParams.Add(p.Name, p);
            }
            // at first we try to apply params by ';', so in case if we have single param
            // like 'IList<T1; T2>', we do not break it at the ','. If next attempt will fail - then
            // we will break our param string by ','. 
            string[] newParamNames = propValue.Split(';');
            string params_ = tryToApplyNewParams(sciTemplateType, newParamNames, oldParams);
            // An empty result means the factory rejected the text split on ';'. The retry also
            // splits on ',', so "T, U" becomes the two entries "T" and " U".
            if (params_ == string.Empty) {// probably user used ',' == ';'
                newParamNames = propValue.Split(',', ';');
                params_ = tryToApplyNewParams(sciTemplateType, newParamNames, oldParams);
            }
            // Failure is reported to callers as null, not as an empty string.
            return params_ == string.Empty ? null : params_;
        }

        /// <summary>
        /// Builds the candidate list for one way of splitting the input. For example, entries "T"
        /// and " V" where only T already exists give T's DeclarationText followed by "; V".
        /// </summary>
        private string tryToApplyNewParams(SciTemplate sciTemplateType, string[] newParamNames, Dictionary<string, SciTemplateNonSpecializedParameter> oldParams) {
            StringBuilder sbParams = new StringBuilder();
            foreach (string paramName in newParamNames) {
                if (sbParams.Length > 0) {
                    sbParams.Append("; ");
                }
                // previously unknown param
                if (oldParams.ContainsKey(paramName.Trim())) {
                    sbParams.Append(oldParams[paramName.Trim()].DeclarationText);
                } else {
                    sbParams.Append(paramName.Trim());
                }
            }

            // Having the factory parse the list is the validity test. A null list counts as
            // failure, and on success the factory's own Text is returned.
            SciGenericFactory obarIntf = sciTemplateType.Project.GetGenericFactory();
            SciTemplateNonSpecializedParameterList sciTemplateParamList =
                                            obarIntf.NewTemplateParameterList(sbParams.ToString());
            if (sciTemplateParamList != null) {
                return sciTemplateParamList.Text;
            }
            return string.Empty;
        }

        /// <summary>
        /// The result is null when the code element found for the element is not a SciTemplate. The
        /// entity lookup's result is not used.
        /// </summary>
        private static SciTemplate GetCorrespondingSciElement(Element element) {
            ModelSearchHelper.GetEntity(element);
            SciTemplate sciTemplateType = SciUtils.FindCodeElement(element) as SciTemplate;
            return sciTemplateType;
        }
    }
}
