/*
 * Provides a modal property-grid editor that lets the user pick a model element for a templet
 * input parameter and turns the pick into the value the parameter expects. EditValue opens a
 * SingleElementChooser filtered by the parameter's validation string and anchored at the
 * container, and it unwraps references. It then returns the element itself for model-element
 * parameters, or, for string and undefined ones, a type name built by GetEntityString.
 * GetEntityString resolves the entity to its SCI class, rejects non-type elements and inner
 * classes of generics, and fills generic parameters with object.
 */
#region System Usings

using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

#endregion

#region Elrevia Usings

using Elrevia.Together.DesignPatterns.Core.Code;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.OpenAPI3.Model.Elements;

#endregion

using SciClass = Elrevia.SCI.SciClass;
using SciTemplate = Elrevia.SCI.SciTemplate;

namespace Elrevia.Together.DesignPatterns.Core.Templet.UI
{
    internal class ElementEditor : UITypeEditor
    {
        /// <summary>
        /// container is the element id handed to the chooser as its anchor; zero means no
        /// preselection.
        /// </summary>
        public ElementEditor(ITempletInputParameter objParameter, int container)
        {
            m_objParameter = objParameter;
            containerID = container;
        }

        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object val)
        {
            // Starting from the incoming value means a cancelled dialog, a null selection or a
            // parameter of any other type leaves the property unchanged.
            object res = val;
            string title = DPResources.GetString("$element_choose_title", m_objParameter.DisplayName);
            // Passed to the chooser as its help keyword.
            int keyWord = 15038;
            try
            {
                using (ElementChooser chooser = new SingleElementChooser(m_objParameter.Validation, title, keyWord, containerID))
                {
                    if (chooser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        Element element = chooser.SelectedElement;
                        // A reference is replaced by the entity it points to, so later steps only
                        // deal with entities.
                        if (element is Reference)
                        {
                            element = ((Reference) element).getEntity();
                        }
                        if (element != null)
                        {
                            if (m_objParameter.Type == TempletVariableType.TVT_String ||
                                TempletVariableType.TVT_Undefined == m_objParameter.Type)
                            {
                                res = this.GetEntityString(element);
                            }
                            else if (TempletVariableType.TVT_ModelElement.Equals(m_objParameter.Type))
                            {
                                res = element;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // The error is traced only when the tracer admits the error level, and it is then
                // rethrown to the caller.
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, e);
                }

                throw e;
            }
            return res;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Returns the entity's "$name" property when it has no SCI counterpart. Otherwise it
        /// requires an SCI class whose kind is class, generic, template, interface, enum or struct,
        /// and throws ArgumentException for anything else.
        /// </summary>
        protected string GetEntityString(Element element)
        {
            if (!(element is Entity))
            {
                throw new System.ArgumentException("The chosen element is not an entity.");
            }

            Entity entity = (Entity)element;
            SciClass sciClass = null;
            SCI.SciElement sciElement = SciModelBridge.FindSciElement(entity);
            if (sciElement == null)
            {
                return entity.getPropertyValue("$name");
            }

            if (sciElement is SciClass)
            {
                sciClass = (SciClass)sciElement;
            }
            if (sciClass == null || (sciElement.Kind != SCI.SciElementKind.SciElementKindClass &&
                                     sciElement.Kind != SCI.SciElementKind.SciElementKindGeneric &&
                                     sciElement.Kind != SCI.SciElementKind.SciElementKindTemplate &&
                                     sciElement.Kind != SCI.SciElementKind.SciElementKindInterface &&
                                     sciElement.Kind != SCI.SciElementKind.SciElementKindEnum &&
                                     sciElement.Kind != SCI.SciElementKind.SciElementKindStruct))
            {
                throw new System.ArgumentException(string.Format("The {0} elements cannot be selected.", sciElement.Kind));
            }

            SciTemplate sciTemplate = sciClass as SciTemplate;
            // A type counts as generic only when it is a template with at least one
            // non-specialized parameter.
            bool generic = sciTemplate != null && EnumerableToArray<SCI.SciTemplateNonSpecializedParameter>(sciTemplate.TemplateParameterList.Parameters).Count > 0;

            SciClass containingClass = sciClass.ContainingClass;
            // Walks every enclosing class outward and rejects the choice if any of them has
            // non-specialized template parameters.
            while (containingClass != null)
            {
                SciTemplate containingTemplate = containingClass as SciTemplate;
                if (containingTemplate != null &&
                    EnumerableToArray<SCI.SciTemplateNonSpecializedParameter>(containingTemplate.TemplateParameterList.Parameters).Count > 0)
                {
                    throw new System.ArgumentException("Choosing an inner class of a generic class is not supported.");
                }

                containingClass = containingClass.ContainingClass;
            }

            string qName = sciClass.QualifiedName;

            if (generic)
            {
                // We must fill the type parameters with a default value...
                Match m = Regex.Match(qName, @"^(?<PureName>.+)\<(?<Count>\d+)\>$");
                // The qualified name must end in an angle-bracketed parameter count; for example,
                // "Ns.Map<2>" gives PureName "Ns.Map" and Count 2, and any other shape throws.
                if (!m.Success)
                {
                    throw new System.InvalidOperationException("The suggested string value has an invalid format.");
                }

                int count = int.Parse(m.Groups["Count"].Value);
                StringBuilder sb = new StringBuilder();
                sb.Append(m.Groups["PureName"].Value);
                sb.Append('<');
                bool first = true;
                // Emits one "object" per parameter with commas between them, so "Ns.Map<2>"
                // becomes "Ns.Map<object,object>".
                for (int i = 0; i < count; i++)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.Append(',');
                    }

                    sb.Append("object");
                }
                sb.Append('>');
                qName = sb.ToString();
            }

            return qName;
        }

        /// <summary>
        /// Copies a non-generic sequence into a new List&lt;T&gt;. Each item is cast to T, so an
        /// item of another type throws InvalidCastException, and a null sequence throws
        /// ArgumentNullException.
        /// </summary>
        protected static IList<T> EnumerableToArray<T>(System.Collections.IEnumerable list)
        {
            if(list == null)
            {
                throw new System.ArgumentNullException("list");
            }

            IList<T> res = new List<T>();
            foreach (T item in list)
            {
                res.Add(item);
            }

            return res;
        }

        private ITempletInputParameter m_objParameter;
        int containerID;
    }
}
