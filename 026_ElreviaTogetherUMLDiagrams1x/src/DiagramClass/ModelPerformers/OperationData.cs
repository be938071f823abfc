/*
 * Describes operation nodes: an operation holds parameters and constraints, may raise classes or
 * interfaces, may redefine operations or constructors, and types via TypeLink.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class OperationData : NodeMetaData
	{
        public OperationData()
            : base("mf::design:Operation", "mt:design:Operation", "Operation", "rc:design:Operation")
        {
            addChild("Parameter");
            // Constraints are a child of operations only; ConstructorData does not add them.
            addChild("Constraint");
            addOutgoing("RaisedExceptionLink", "rc:design:Class", "rc:design:Interface");
            addOutgoing("RedefinesLink20", "rc:design:Operation", "rc:design:Constructor");
            addOutgoing("TypeLink", Types.TYPES);
        }
    }
}
