/*
 * Shared base for classifier property performers, with helpers that list generic parameters, read
 * template parameter and constraint text, list the files holding a class, and wrap inheritance
 * entries as properties. Its SetValue override runs the base write first. When that write succeeds
 * and sets $abstract to "False" on an element whose language is not "delphi", it also clears the
 * pure-virtual flag on every member of the class.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Properties.Adapters;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util.Persistence;
namespace Elrevia.Together.ModelPerformers.Properties {
    /// <summary>
    /// Base Property Performer for classifiers.
    /// </summary>
    public abstract class ClassifierBasePropertyPerformer : SciPropertyPerformer {
        #region Generics
        protected void retrieveGenericParameters(SciTemplate template, ArrayList buffer) {
            SciUtils.Generics.retrieveGenericParameters(template, buffer);
        }
        #endregion
        #region Abstractness
        protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue(Element element, string propName, string propValue, Element template) {
            Elrevia.Together.OpenAPI3.Model.Elements.Property retVal = base.SetValue(element, propName, propValue, template);
            if (retVal != null) {
                switch (propName) {
                    case "$abstract" :
                        if (! (((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)element).getPropertyValue("$language") == "delphi")) {
                            // FalseString is "False", and this comparison is case-sensitive, so a
                            // value such as "false" leaves the members unchanged.
                            if (System.Boolean.FalseString.Equals(propValue)) {
                                SciClass sciClass = SciUtils.FindCodeElement(element) as SciClass;
                                if (sciClass != null) {
                                    foreach (SciMember mem in sciClass.Members)
                                        SciUtils.SetSciProperty(mem, SciProperty.Pure_virtual, false);
                                }
                            }
                        }
                        break;
                }
            }
            return retVal;
        }
        protected virtual string retrieveTemplateParametersText(SciTemplate template) {
            return template.TemplateParameterList.Text;
        }
        protected virtual string retrieveTemplateConstraintsText(SciTemplate template) {
            // Returns null when the template has no constraints object, rather than reading Text
            // from it.
            if (template.Constraints == null){
                return null;
            }
            return template.Constraints.Text;
        }
        #endregion
        #region File
        /// <summary>
        /// A single-part class adds one "$file" entry; a class in several parts adds one entry for
        /// each part, using the file that contains that part.
        /// </summary>
        protected void retrieveFiles(SciClass partialClass, ArrayList buffer) {
            if (partialClass.IsSingleParted) {
                buffer.Add(new PropertyAdapter("$file", ((SciObject) partialClass).ContainingFile.QualifiedName, null));
            } else {
                string sciPath;
                foreach (SciClassPart sciObj in partialClass.Parts) {
                    sciPath = ((SciObject) sciObj).ContainingFile.QualifiedName;

                    buffer.Add(new PropertyAdapter("$file", sciPath, null));
                }
            }
        }
        #endregion
        #region Inheritance
        /// <summary>
        /// The ID defaults to "-1" and the name to the reference text when the referenced element
        /// is not a class or has no model node. For a template instantiation, the ID comes from the
        /// node of the instantiated template, but the name is the qualified name of the
        /// instantiation itself.
        /// </summary>
        protected virtual Elrevia.Together.OpenAPI3.Model.Elements.Property wrapInheritance(string propertyName, SciInheritance sciInheritance) {
            string baseId = "-1";
            string baseName = null;
            SciClass sc = null;
            sc = sciInheritance.ReferencedElement as SciClass;
            if (sc != null) {
                Element baseNode = null;
                if (sc is SciTemplateInstantiation) {
                    baseNode = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindModelNode(((SciTemplateInstantiation)sc).InstantiatedTemplate);
                }
                else {
                    baseNode = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindModelNode(sc);
                }
                if (baseNode != null) {
                    baseId = baseNode.getUniqueName().getID().ToString();
                    baseName = ((SciElement)sc).QualifiedName;
                }
            }
            if (baseName == null) {
                baseName = sciInheritance.ReferenceText;
            }
            return new ExtendsImplementsPropertyAdapter(propertyName, baseId, baseName);
        }   
        #endregion
    }
}
