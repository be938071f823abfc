/*
 * Maps a pseudostate's kind to the registration class string that keys its performers, both for
 * existing elements and for elements about to be created from a template. Both methods read the
 * "@$kind" property, either from the element found by DMPerformerUtil.FindDSElement or from the
 * template. They then run the same ten-case switch over it. Kind names are camelCase while the
 * history rc strings are lower case: for example, "deepHistory" gives
 * "rc:pseudostate:deephistory", whereas "entryPoint" keeps its case in
 * "rc:pseudostate:entryPoint". An unknown kind, a null kind or a missing element leaves the result
 * null.
 */
namespace  Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers {
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

/**
 * <p>Contains specialized logic and behavior for model (UML 2.5) elements.</p>
 */
internal class PseudoStateRegPropertyPerformer : Elrevia.Together.ModelBasics.BasicPerformers.RegistrationClassPropertyPerformer
{
    public PseudoStateRegPropertyPerformer()
    {
    }

    override protected string GetRegistrationClassForElement(Element element)
    {
        string rc = null;

        // If no element is found, the switch is skipped and null is returned.
        var ps = Elrevia.Together.ModelBasics.DesignPerformers.DMPerformerUtil.FindDSElement(element);
        if (ps != null)
        {
            var kind = ps.getProperty("@$kind");
            switch (kind)
            {
                case "initial":
                    rc = "rc:pseudostate:initial";
                    break;
                case "deepHistory":
                    rc = "rc:pseudostate:deephistory";
                    break;
                case "shallowHistory":
                    rc = "rc:pseudostate:shallowhistory";
                    break;
                case "join":
                    rc = "rc:pseudostate:join";
                    break;
                case "fork":
                    rc = "rc:pseudostate:fork";
                    break;
                case "junction":
                    rc = "rc:pseudostate:junction";
                    break;
                case "choice":
                    rc = "rc:pseudostate:choice";
                    break;
                case "entryPoint":
                    rc = "rc:pseudostate:entryPoint";
                    break;
                case "exitPoint":
                    rc = "rc:pseudostate:exitPoint";
                    break;
                case "terminate":
                    rc = "rc:pseudostate:terminate";
                    break;
            }
        }
        // Null means no registration class could be derived. A new kind has to be added to both
        // switches for existing and new elements to agree.
        return rc;
    }

	override protected string GetRegistrationClassForMetaclass( string metaClass, Element template, Entity parent)
	{
	    string rc = null;
	
        // Only the template's kind decides the class; the metaClass and parent arguments are not
        // consulted.
        var kind = GetTemplateProperty(template, "@$kind");
        switch (kind)
        {
            case "initial" :
                rc = "rc:pseudostate:initial";
                break;
            case "deepHistory" :
                rc = "rc:pseudostate:deephistory";
                break;
            case "shallowHistory": 
                rc = "rc:pseudostate:shallowhistory";
                break;
            case "join":
                rc = "rc:pseudostate:join";
                break;
            case "fork":
                rc = "rc:pseudostate:fork";
                break;
            case "junction": 
                rc = "rc:pseudostate:junction";
                break;
            case "choice":
                rc = "rc:pseudostate:choice";
                break;
            case "entryPoint":
                rc = "rc:pseudostate:entryPoint";
                break;
            case "exitPoint":
                rc = "rc:pseudostate:exitPoint";
                break;
            case "terminate":
                rc = "rc:pseudostate:terminate";
                break;
	    }
	    return rc;
	}
}
}
