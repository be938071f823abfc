/*
 * Describes the node for an association class's link part, built with a trailing true flag. It can
 * carry note and image links and draws association ends to classes, interfaces and association
 * classes.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class AssociationClassLinkAspectData : NodeMetaData
    {
		public AssociationClassLinkAspectData()
            : base("mf:design:Classifier", "mt:design:AssociationClassLinkAspect", "AssociationClassLinkAspect", "rc:design:AssociationClassLinkAspect", true)
		{
            addOutgoing("Note Link", "Note");
            addOutgoing("Image Link", "Image Point", "Image Node");
			addOutgoing("rc:design:association_end", "rc:design:Class", "rc:design:Interface", "rc:design:AssociationClass");
        }
    }
}
