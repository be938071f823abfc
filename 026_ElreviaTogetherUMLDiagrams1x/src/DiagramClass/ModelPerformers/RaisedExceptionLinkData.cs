/*
 * Registers raised exception link metadata from a single name; operations and constructors draw it
 * to classes and interfaces.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class RaisedExceptionLinkData : LinkMetaData
	{
        public RaisedExceptionLinkData()
            : base("RaisedExceptionLink")
        {
        }
    }
}
