/*
 * Describes attribute nodes: an attribute may redefine or subset another attribute and may point
 * by TypeLink to any type in Types.TYPES.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class AttributeData : NodeMetaData
	{
		public AttributeData() : base("mf:design:Attribute", "mt:design:Attribute", "Attribute", "rc:design:Attribute")
		{
            addOutgoing("RedefinesLink20", "rc:design:Attribute");
            addOutgoing("SubsetsLink20", "rc:design:Attribute");
            addOutgoing("TypeLink", Types.TYPES);
		}
	}
}
