using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
    /// <summary>
    /// Sets the registration class of the Operation20 metaclass: a constructor (the "constructor"
    /// stereotype, which an interface's operations don't take) or an operation.
    /// </summary>
    internal class Operation20RegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        protected override string GetRegistrationClassForElement(Element element)
        {
            if (!ProjectUtils.IsDesignProject(element))
                return null;
            Entity entity = ModelSearchHelper.GetEntity(element);
            IDSElement dsElement = DMPerformerUtil.FindDSElement(entity);
            if (dsElement != null && MetaInfoUtils.GetMetaType(entity.getParent()) != "mt:design:Interface")
            {
                PropertyEnumeration stereotypes = DSUtils.GenerateDSProperties("@stereotype", entity, dsElement);
                while (stereotypes.hasMoreElements())
                    if (stereotypes.next().getValue() == "constructor")
                        return "rc:design:Constructor20";
            }
            return "rc:design:Operation20";
        }

        protected override string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent)
        {
            if (!ProjectUtils.IsDesignProject(parent))
                return null;
            Hashset stereotypes = GetStereotypes(template);
            return stereotypes != null && stereotypes.Contains("constructor") ? "rc:design:Constructor20" : "rc:design:Operation20";
        }
    }
}
