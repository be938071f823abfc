/*
 * Connects one specialized parameter of a template instantiation (an argument bound to a type) to
 * the property framework, exposing its name and the UIN of the type it refers to. Only the value
 * can change: the name and constraint checks return false, and their setters discard input. Value
 * checks and writes follow the same chain, from UIN to model Entity to SCI element, and then to
 * the parameter's SciType.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.ModelBasics.DesignPerformers.Adapters;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Properties.Adapters
{
    class GenericSpecializedParameterPropertyAdapter : BaseGenericParameterPropertyAdapter
    {
        private readonly SciTemplateSpecializedParameter parameter;

        internal GenericSpecializedParameterPropertyAdapter(SciTemplateSpecializedParameter parameter) :
            base(Names.GENERIC_PARAMETERS_PROPERTY, null, null)
        {
            this.parameter = parameter;
        }

        public override PropertyMap getSubproperties()
        {
            // Two sub-properties that forward to this adapter. The names array and the properties
            // array are paired by position, with the name first and the specialization second.
            Property nameMember = new GenericPropertyAdapter(Names.G_NAME_PROPERTY, this);
            Property refValueMember = new GenericPropertyAdapter(Names.G_SPEC_PROPERTY, this);

            string[] names = new string[2] { Names.G_NAME_PROPERTY, Names.G_SPEC_PROPERTY };
            Property[] customPropertyMembers = new Property[2] { nameMember, refValueMember };
            PropertyMap map = new PropertyMapAdapter(names, customPropertyMembers);

            return map;
        }

        public override bool canSetConstraintText(string text)
        {
            return false;
        }

        public override bool canSetConstraintUin(string uin)
        {
            return false;
        }

        public override bool canSetParameterName(string name)
        {
            return false;
        }

        /// <summary>
        /// Returns true only when four conditions hold: the UIN names an Entity, that Entity has an
        /// SCI element, the parameter's value is a SciType, and that type accepts the element as
        /// its target. An unknown UIN, or one naming a non-Entity element, gives false.
        /// </summary>
        public override bool canSetParameterValue(string uin)
        {
            bool result = false;

            Entity entity = ModelAccess.getInstance().findElement(uin) as Entity;
            if (entity != null)
            {
                SciElement sciElement = SciHelperAccess.SciHelper.FindSciElement(entity);
                if (sciElement != null)
                {
                    SciType type = parameter.Value as SciType;
                    if (type != null && type.CanSetReferencedElement(sciElement))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        public override string ParameterConstraintText
        {
            get { return null; }
            set { }
        }

        public override string ParameterConstraintUin
        {
            get { return null; }
            set {  }
        }

        public override string ParameterName
        {
            get
            {
                SciElement sciElement = parameter as SciElement;
                return sciElement.Name;
            }
            set {  }
        }

        public override string ParameterValue
        {
            get
            {
                string result = null;

                // Maps the type's referenced SCI element back to its model node. If that node is
                // not an Entity, the result stays null.
                SciType type = parameter.Value as SciType;
                SciElement sciElement = type.ReferencedElement;
                Entity entity = SciHelperAccess.SciHelper.FindModelNode(sciElement) as Entity;
                if (entity != null)
                {
                    result = entity.getUniqueName().getUin();
                }

                return result;
            }
            set
            {
                // Repeats the lookups of canSetParameterValue and runs the same target check
                // itself. A value that fails any step is ignored without an error.
                Entity refNode = ModelAccess.getInstance().findElement(value) as Entity;
                if (refNode != null)
                {
                    SciElement refElement = SciHelperAccess.SciHelper.FindSciElement(refNode);
                    if (refElement != null)
                    {
                        SciType refValue = parameter.Value as SciType;
                        if (refValue != null)
                        {
                            if(refValue.CanSetReferencedElement(refElement))
                                refValue.ReferencedElement = refElement;
                        }
                    }
                }
            }
        }
    }
}
