/*
 * A default-initialized value is 0, which is both TVT_Unknown and TVT_Undefined.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    public enum TempletVariableType
    {
        TVT_Unknown,
        TVT_String,
        TVT_ModelElement,
        TVT_Undefined = TVT_Unknown
    }
}
