/*
 * Gives interfaces a registration class only outside design projects, where it depends on the kind
 * of the matching code element; design projects always get null. Existing elements get
 * rc:Interface for IDL interfaces and rc:DispInterface for COM dispatch interfaces. They get null
 * for any other kind or when no code element is found. New elements get rc:Interface unless the
 * parent is in a design project, and no profile is consulted on either path.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.SCI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Registration
{
    class InterfaceRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        override protected string GetRegistrationClassForElement(Element element)
        {
            string registrationClass = null;
            Elrevia.Together.OpenAPI3.Model.Elements.Entity theEntity = ModelSearchHelper.GetEntity(element);
            if (ProjectUtils.IsDesignProject(theEntity))
            {
                // Design projects get no registration class, matching
                // GetRegistrationClassForMetaclass.
                registrationClass = null;
            }
            else
            {
                SciElement scElem = SciUtils.FindCodeElement(theEntity);
                if (scElem != null)
                {
                    // The switch has no default, so unlisted kinds leave the result null.
                    switch (scElem.Kind)
                    {
                        case SciElementKind.IDL_INTERFACE : 
                        registrationClass = /* NOI18N */"rc:Interface";
                        break;
                        case SciElementKind.COM_DISP_INTERFACE : 
                        registrationClass = /* NOI18N */"rc:DispInterface";
                        break;
                    }
                }
            }
            return registrationClass;
        }

        override protected string GetRegistrationClassForMetaclass(string metaClass, Element template, Elrevia.Together.OpenAPI3.Model.Elements.Entity parent)
        {
            if (ProjectUtils.IsDesignProject(parent))
            {
                return null;
            }
            else
            {
                return /* NOI18N */"rc:Interface";
            }
        }
    }
}
