/*
 * Declares model metadata for a "Constraint" node and a "SemanticLink" link. A constraint may have
 * outgoing "SemanticLink" links to the listed element types, which cover design-model classifiers
 * and members, their "20" variants, and C# element types.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.Ocl.Model.ModelPerformers
{
	internal class ConstraintData : NodeMetaData
	{
		public ConstraintData()
			: base("Constraint")
		{
			// The first argument is the link kind, matching SemanticLinkData below, and the
			// remaining strings list the allowed target types.
			addOutgoing(
				"SemanticLink", 
				"rc:design:Class",
				"rc:design:Interface",
				"rc:design:Operation",
				"rc:design:Constructor",
				"rc:design:Attribute",
				"rc:design:Namespace",
				"rc:design:AssociationLink",
				"rc:design:association_end",
				"rc:design:Class20",
				"rc:design:Interface20",
				"Enumeration",
				"DataType",
				"rc:design:Operation20",
				"rc:design:Constructor20",
				"rc:design:Attribute20",
				"rc:design:Namespace20",
				"KernelAssociation20",
				// C# element types
				"rc:Class",
				"rc:Interface",
				"rc:Struct",
				"rc:AssociationClass",
				"rc:Delegate",
				"rc:Enum",
				"rc:Module",
				"rc:Attribute",
				"rc:Constructor",
				"rc:Destructor",
				"rc:EnumValue",
				"rc:Event",
				"rc:Indexer",
				"rc:Operation",
				"rc:Property",
				"rc:association_end"
				);
		}
	}

	internal class SemanticLinkData : LinkMetaData
	{
		public SemanticLinkData() : base("SemanticLink", true)
		{
		}
	}
}
