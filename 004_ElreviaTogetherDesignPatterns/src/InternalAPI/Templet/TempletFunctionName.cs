/*
 * Names the functions a templet can call: container, client and supplier; then the container's
 * parent, role and parameter; a get; and an element's parameter list.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal static class TempletFunctionName
    {
        internal const string CONTEXT = "Container";
        internal const string CLIENT = "Client";
        internal const string SUPPLIER = "Supplier";

        internal const string CONTEXT_PARENT           = "Container.Parent";
		internal const string CONTEXT_ROLE             = "Container.Role(0)";
		internal const string CONTEXT_PARAMETER        = "Container.Parameter(0)";
		
		internal const string GET_RESULT               = "Get(0,1)";
		
		internal const string ELEMENT_PARAMETER_LIST   = "Element.ParameterList";
    }
}
