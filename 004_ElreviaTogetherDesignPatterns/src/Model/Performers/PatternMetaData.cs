/*
 * Declares model metadata for patterns. Projects, plain packages, design packages and design 2.0
 * packages accept "Pattern" children. A pattern may have outgoing pattern, note and image links. A
 * list of diagram kinds also accepts patterns. PatternMDModelExtensionProvider registers all of
 * these in its constructor.
 */
using System;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.DesignPatterns.Model.Performers
{
    #region ProjectData

    internal class ProjectData: Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData
    {
      /// <summary>
      /// The five strings appear to be a category, meta family, meta type, metaclass and
      /// registration class.
      /// </summary>
      public ProjectData(): base(
        "Category_Project",
        "mf:Project",
        "mt:Project",
        "Project", 
        "Project")
      {
        // Lets a pattern be placed directly under the project.
        addChild("Pattern");
      }
    }
    #endregion

    #region PackageData

    internal class PackageData: NodeMetaData
    {
      public PackageData(): base(
        "mf:Namespace",
        "mt:Namespace",
        "Package",
        "rc:Namespace")
      {
        addChild("Pattern");
      }
    }

    #endregion

    #region Design 2.0 Package Data

    /// <summary>
    /// Shares the meta family and meta type of DesignPackageData. Only the registration class
    /// "rc:design:Namespace20" differs.
    /// </summary>
    internal class DesignPackage20Data: NodeMetaData
    {
      public DesignPackage20Data(): base(
        "mf:design:Namespace",
        "mt:design:Namespace",
        "Package",
        "rc:design:Namespace20")
      {
        addChild("Pattern");
      }
    }

    #endregion

    #region Design Package Data

    internal class DesignPackageData: NodeMetaData
    {
      public DesignPackageData(): base(
        "mf:design:Namespace",
        "mt:design:Namespace",
        "Package",
        "rc:design:Namespace")
      {
        addChild("Pattern");
      }
    }

    #endregion
  
    #region PatternDiagramData

    internal class PatternDiagramData: DiagramMetaData
    {
      /// <summary>
      /// One instance is made per row of the diagram table in the provider. Null family or type
      /// values are passed through unchanged.
      /// </summary>
      public PatternDiagramData(string metaFamily, string metaType, string metaClass, string regClass):
        base(metaFamily, metaType, metaClass, regClass)
      {
        addChild("Pattern");
      }
    }
    #endregion

    #region PatternInfo

    internal class PatternInfo: NodeMetaData
    {
      public PatternInfo():
        base(
          "Pattern",
          "Pattern")
      {
        // Pattern links may target classes, modules, association classes, interfaces, attributes
        // and operations, in their source, design and design 2.0 forms. Modules are listed only in
        // the source form, and constructors are not listed.
        addOutgoing("DesignPatternLink", 
          new string[] {
            "rc:Class",
            "rc:Module",
            "rc:AssociationClass",
            "rc:Interface",
            "rc:Attribute",
            "rc:Operation",

            "rc:design:Class20",
            "rc:design:AssociationClass20",
            "rc:design:Interface20",
            "rc:design:Attribute20",
            "rc:design:Operation20",

            "rc:design:Class",
            "rc:design:AssociationClass",
            "rc:design:Interface",
            "rc:design:Attribute",
            "rc:design:Operation",
        });

        // Patterns may also link to notes, and to image points or image nodes.
        addOutgoing("Note Link",
          new string[] {
            "Note"
          });

        addOutgoing("Image Link",
          new string[] {
            "Image Point",
            "Image Node"
          });
      }
    }
    #endregion

    #region PatternLinkInfo

    internal class PatternLinkInfo: LinkMetaData
    {
      public PatternLinkInfo():
        base(
          "DesignPatternLink",
          "DesignPatternLink")
      {
      }
    }
    #endregion

    #region PatternMDModelExtensionProvider
    /// <summary>
    /// PatternMDModelExtensionProvider provide necessary metadata information for
    /// describing Pattern Plugin. This metadata information is used in GUI operations.
    /// </summary>
    public class PatternMDModelExtensionProvider: ModelExtensionProvider
    {
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="group">
      /// PatternMDModelExtensionProvider extension group.
      /// </param>
      public PatternMDModelExtensionProvider(
        string group):
        base(group)
      {
        // The pattern node and its link kind are registered before the diagrams.
        addMetaData(new PatternInfo());
        addMetaData(new PatternLinkInfo());

        // Each row holds the meta family, meta type, metaclass and registration class, in that
        // order. The three rows with "mf:defaultDiagram" carry the same registration classes that
        // SourceMetaclasses treats as default class diagrams.
        string[,] data = {
          {"mf:defaultDiagram", "mt:DefaultClassDiagram",                 "Package Diagram",                    "Package Diagram"},
          {null,                "mt:ClassDiagram",                        "Class Diagram",                      "Class Diagram"},
          {null,                null,                                     "Use Case Diagram",                   "Use Case Diagram"},
          {null,                "mt:DiagramInteraction",                  "Interaction Diagram",                "rc:Sequence Diagram"},
          {null,                "mt:DiagramInteraction",                  "Interaction Diagram",                "rc:Collaboration Diagram"},
          {null,                null,                                     "State Diagram",                      "State Diagram"},
          {null,                null,                                     "Activity Diagram",                   "Activity Diagram"},
          {null,                null,                                     "Component Diagram",                  "Component Diagram"},
          {null,                null,                                     "Deployment Diagram",                 "Deployment Diagram"},
          {null,                null,                                     "StateDiagram20",                     "StateDiagram20"}, // StateDiagram20
          {null,                null,                                     "ActivityDiagram20",                  "ActivityDiagram20"}, // ActivityDiagram20
          {null,                null,                                     "ComponentDiagram20",                 "ComponentDiagram20"}, // ComponentDiagram20
          {null,                null,                                     "DeploymentDiagram20",                "DeploymentDiagram20"}, // DeploymentDiagram20
          {null,                null,                                     "UseCaseDiagram20",                   "UseCaseDiagram20"}, // UseCaseDiagram20
          {null,                "mt:DesignClassDiagram",                  "ClassDiagram20",                     "rc:Design Class Diagram 20"}, // design 2.0 class diagram
          {"mf:defaultDiagram", "mt:DefaultDesignClassDiagram",           "ClassDiagram20",                     "rc:Design Package Diagram 20"}, // design 2.0 package diagram
          {null,                "mt:DesignClassDiagram",                  "Class Diagram",                      "rc:Design Class Diagram"}, // design class diagram
          {"mf:defaultDiagram", "mt:DefaultDesignClassDiagram",           "Class Diagram",                      "rc:Design Package Diagram"}, // design package diagram
          {null,                null,                                     "CompositeStructureDiagram20",        "CompositeStructureDiagram20"}, // CompositeStructureDiagram20
        };

        // GetLength(0) is the row count, so each of the 19 rows becomes one PatternDiagramData.
        for (int i = 0; i < data.GetLength(0); i++)
          addMetaData(new PatternDiagramData(data[i, 0], data[i, 1], data[i, 2], data[i, 3]));

        // Registers the containers that accept "Pattern" children: project, package, design
        // package and design 2.0 package.
        addMetaData(new ProjectData());
        addMetaData(new PackageData());
        addMetaData(new DesignPackageData());
        addMetaData(new DesignPackage20Data());
      }
    }
    #endregion

}
