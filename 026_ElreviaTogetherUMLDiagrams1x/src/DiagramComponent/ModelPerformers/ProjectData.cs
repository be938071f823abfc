/*
 * Lets a project hold Component, Subsystem and Note children; it derives from MetaData rather than
 * NodeMetaData and also passes a category key.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Inspector;


namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{
    class ProjectData : MetaData
    {
        public ProjectData() : base("Category_Project", "mf:Project", "mt:Project", "Project", "Project")
        {
            addChild("Component");
            addChild("Subsystem");
            addChild("Note");
        }
    }
}
