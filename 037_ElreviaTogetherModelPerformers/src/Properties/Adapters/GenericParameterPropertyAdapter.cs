/*
 * Connects one non-specialized generic parameter and its optional constraint to the property
 * framework. It exposes the name, the constraint text and the constraint UIN as sub-properties,
 * and each of these reads and writes back through this adapter. Each setter has a matching canSet
 * check. A blank value means deleting the parameter or the constraint. When there is no
 * constraint, every constraint check returns false and every constraint write does nothing. The
 * parameter value is not editable here.
 */
using System;

using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.ModelBasics.DesignPerformers.Adapters;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Properties.Adapters
{
    class GenericParameterPropertyAdapter : BaseGenericParameterPropertyAdapter
    {
        private readonly SciTemplateNonSpecializedParameter templateParameter;
        /// <summary>
        /// May be null when the parameter has no constraint, so every constraint member tests it
        /// before use.
        /// </summary>
        private readonly SciTemplateConstraintItem parameterConstraint;

        public GenericParameterPropertyAdapter(SciTemplateNonSpecializedParameter templateParameter,
            SciTemplateConstraintItem parameterConstraint) : base(Names.GENERIC_PARAMETERS_PROPERTY, null, null)
        {
            this.templateParameter = templateParameter;
            this.parameterConstraint = parameterConstraint;
        }

        public override PropertyMap getSubproperties()
        {
            // Each sub-property holds this adapter and forwards reads and writes to the properties
            // below. The names array and the properties array are paired by index.
            Property nameMember = new GenericPropertyAdapter(Names.G_NAME_PROPERTY, this);
            Property refTextMember = new GenericPropertyAdapter(Names.G_CONSTRAINT_PROPERTY, this);
            Property refValueMember = new GenericPropertyAdapter(Names.G_CONSTRAINT_REFUIN_PROPERTY, this);

            string[] names = new string[3] { Names.G_NAME_PROPERTY, 
                Names.G_CONSTRAINT_PROPERTY, Names.G_CONSTRAINT_REFUIN_PROPERTY };
            Property[] customPropertyMembers = new Property[3] { nameMember, refTextMember, refValueMember };
            PropertyMap map = new PropertyMapAdapter(names, customPropertyMembers);

            return map;
        }

        public override bool canSetParameterName(string name)
        {
            SciElement sciElement = templateParameter as SciElement;
            // A null or whitespace-only name asks for the parameter's removal, so the answer is
            // whether it can be deleted. Any other name goes to the SCI element's rename check.
            if (name == null || name.Trim().Length == 0)
            {
                return templateParameter.CanDelete();
            }
            return sciElement.CanSetName(name);
        }

        public override bool canSetParameterValue(string uin)
        {
            // Parameter values are not editable on a non-specialized parameter, and ParameterValue
            // ignores writes to match.
            return false;
        }

        /// <summary>
        /// A blank text means the constraint will be deleted. A missing constraint cannot be
        /// edited, so the check returns false.
        /// </summary>
        public override bool canSetConstraintText(string text)
        {
            if (parameterConstraint == null)
            {
                return false;
            }
            if (text == null || text.Trim().Length == 0)
            {
                return parameterConstraint.CanDelete();
            }
            return parameterConstraint.CanSetReferenceText(text);
        }

        public override bool canSetConstraintUin(string uin)
        {
            if (parameterConstraint == null)
            {
                return false;
            }
            if (uin == null || uin.Trim().Length == 0)
            {
                return parameterConstraint.CanDelete();
            }

            // The UIN is resolved first to a model element and then to its SCI element. If either
            // lookup finds nothing, the answer is false.
            Element element = ModelAccess.getInstance().findElement(uin);
            if (element != null)
            {
                SciElement sciElement = 
                    SciHelperAccess.SciHelper.FindSciElement(element);
                if (sciElement != null)
                {
                    return parameterConstraint.CanSetReferencedElement(sciElement);
                }
            }

            return false;
        }

        public override string ParameterName
        {
            get
            {
                SciElement sciElement = templateParameter as SciElement;
                return sciElement.Name;
            }
            set
            {
                    // A blank name deletes the parameter. A nonblank name renames it, unless the
                    // SCI element is already marked deleted, in which case Delete is called
                    // instead of setting the name.
                    if (value == null || value.Trim() == string.Empty)
                    {
                        templateParameter.Delete();
                    }
                    else
                    {
                        SciElement sciElement = templateParameter as SciElement;

                        if (!sciElement.Deleted)
                        {
                            sciElement.Name = value;
                        }
                        else 
                        {
                            templateParameter.Delete();
                        }
                    }
            }
        }

        public override string ParameterValue
        {
            get{ return null; }
            set {  }
        }

        public override string ParameterConstraintText
        {
            get
            {
                if (parameterConstraint == null)
                {
                    return null;
                }
                return parameterConstraint.ReferenceText;
            }
            set
            {
                if (parameterConstraint != null)
                {
                    parameterConstraint.ReferenceText = value;
                }
            }
        }

        public override string ParameterConstraintUin
        {
            get
            {
                // Walks from the constraint to its referenced SCI element, then to the model node,
                // then to the UIN. A missing link at any step yields null.
                string result = null;

                if (parameterConstraint != null)
                {
                    SciElement constraint = parameterConstraint.ReferencedElement;
                    if (constraint != null)
                    {
                        Element entity = SciHelperAccess.SciHelper.FindModelNode(constraint);
                        if (entity != null)
                        {
                            result = entity.getUniqueName().getUin();
                        }
                    }
                }

                return result;
            }
            set
            {
                if (parameterConstraint != null)
                {
                    // A nonblank UIN is resolved to an SCI element and becomes the constraint's
                    // target. If it resolves to nothing, the constraint is left as it was. A blank
                    // value deletes the whole constraint.
                    if (value != null && value.Trim() != string.Empty)
                    {
                        Element refValue = ModelAccess.getInstance().findElement(value);
                        SciElement refElement = SciHelperAccess.SciHelper.FindSciElement(refValue);
                        if (refElement != null)
                        {
                            parameterConstraint.ReferencedElement = refElement;
                            return;
                        }
                    }
                    else
                    {
                        parameterConstraint.Delete();
                    }
                }
            }
        }
    }
}
