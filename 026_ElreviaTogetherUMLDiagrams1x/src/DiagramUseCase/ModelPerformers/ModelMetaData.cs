/*
 * Declares the element kinds of the use case diagram, the children each container accepts and, for
 * each node kind, the outgoing link kinds it may start and the kinds those links may end at.
 * DiagramModule loads all these classes together during preload.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.ModelPerformers
{
   /// <summary>
   /// Project, Namespace and design Namespace each accept the same four children: Actor, Use Case,
   /// System Boundary and Note.
   /// </summary>
   class ProjectData : MetaData
   {
      public ProjectData() : base("Category_Project","mf:Project","mt:Project","Project", "Project")
      {
         addChild("Actor");
         addChild("Use Case");
         addChild("System Boundary");
         addChild("Note");
      }
   }

   class PackageData : NodeMetaData
   {
      public PackageData() : base("mf:Namespace","mt:Namespace","Package", "rc:Namespace")
      {
         addChild("Actor");
         addChild("Use Case");
         addChild("System Boundary");
         addChild("Note");
      }
   }

   class DesignPackageData : NodeMetaData
   {
      public DesignPackageData() : base("mf:design:Namespace","mt:design:Namespace","Package", "rc:design:Namespace")
      {
         addChild("Actor");
         addChild("Use Case");
         addChild("System Boundary");
         addChild("Note");
      }
   }

   /// <summary>
   /// Association links from an Actor end only at a Use Case, and generalization links only at
   /// another Actor. Use Case mirrors this, so association works in both directions.
   /// </summary>
   public class ActorData : NodeMetaData
   {
      public ActorData() : base("Actor", "Actor") {
         addOutgoing("rc:design:AssociationLink", new String[]{"Use Case"});
         addOutgoing("rc:design:GeneralizationLink", new String[]{"Actor"});
         addOutgoing("Note Link", new String[]{"Note"});
         addOutgoing("Image Link", new String[]{"Image Point", "Image Node"});
      }
   }

   /// <summary>
   /// Use Case holds Extension Points and is the only kind here that starts Extends and Includes
   /// links, both of which end at a Use Case.
   /// </summary>
   public class UseCaseData : NodeMetaData
   {
      public UseCaseData() : base("Use Case", "Use Case") {
         addChild("Extension Point");
         addOutgoing("rc:design:AssociationLink", new String[]{"Actor"});
         addOutgoing("rc:design:GeneralizationLink", new String[]{"Use Case"});
         addOutgoing("Extends Link", new String[]{"Use Case"});
         addOutgoing("Includes Link", new String[]{"Use Case"});
         addOutgoing("Note Link", new String[]{"Note"});
         addOutgoing("Image Link", new String[]{"Image Point", "Image Node"});
      }
   }

   /// <summary>
   /// No children or outgoing links are declared.
   /// </summary>
   public class ExtensionPointData : NodeMetaData
   {
      public ExtensionPointData() : base("Extension Point", "Extension Point") {
      }
   }
   /// <summary>
   /// System Boundary can hold Use Case and Note but not Actor.
   /// </summary>
   public class SystemBoundaryData : NodeMetaData
   {
      public SystemBoundaryData() : base("System Boundary", "System Boundary") {
         addOutgoing("Note Link", new String[]{"Note"});
         addOutgoing("Image Link", new String[]{"Image Point", "Image Node"});
         addChild("Use Case");
         addChild("Note");
      }
   }

   public class DiagramUseCaseData : DiagramMetaData
   {
      public DiagramUseCaseData() : base("Use Case Diagram", "Use Case Diagram") {
      }
   }

   public class ExtendsLinkData : LinkMetaData
   {
      public ExtendsLinkData() : base("Extends Link", "Extends Link") {
      }
   }
   public class IncludesLinkData : LinkMetaData
   {
      public IncludesLinkData() : base("Includes Link", "Includes Link") {
      }
   }

   public class GeneralizationLinkData : LinkMetaData
   {
      /// <summary>
      /// Unlike the other link entries, the second argument here is the design generalization kind
      /// used in the outgoing lists above.
      /// </summary>
      public GeneralizationLinkData() : base("Generalization Link", "rc:design:GeneralizationLink") {
      }
   }
}
