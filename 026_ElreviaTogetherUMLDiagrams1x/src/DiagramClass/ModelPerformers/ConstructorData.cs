/*
 * Describes constructor nodes, which share the operation's family, type and metaclass and differ
 * only in registration class. A constructor holds parameters, may raise classes or interfaces, may
 * redefine operations or constructors, and types via TypeLink.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class ConstructorData : NodeMetaData
	{
        public ConstructorData()
            : base("mf::design:Operation", "mt:design:Operation", "Operation", "rc:design:Constructor")
        {
            addChild("Parameter");
            addOutgoing("RaisedExceptionLink", "rc:design:Class", "rc:design:Interface");
            addOutgoing("RedefinesLink20", "rc:design:Operation", "rc:design:Constructor");
            addOutgoing("TypeLink", Types.TYPES);
        }
    }
}
