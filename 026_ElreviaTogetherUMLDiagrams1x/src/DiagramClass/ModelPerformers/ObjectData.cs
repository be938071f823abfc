/*
 * Describes object nodes, built from a single name: an object may depend on classes, interfaces,
 * association classes and namespaces and carry note and image links.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
    class ObjectData : NodeMetaData
    {
		public ObjectData()
            : base("Object")
        {
            addOutgoing("rc:design:DependencyLink",
                        "rc:design:Class",
                        "rc:design:Interface",
                        "rc:design:AssociationClass",
                        "rc:design:Namespace");
            addOutgoing("Note Link", "Note");
            addOutgoing("Image Link", "Image Point", "Image Node");
        }
    }
}
