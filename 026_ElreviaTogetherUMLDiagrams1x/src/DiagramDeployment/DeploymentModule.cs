/*
 * Wires the deployment diagram into the host. OnPreload registers metadata saying which element
 * kinds each container may hold and which links each kind may start. OnLoad then registers, once,
 * the create, link, paste and property performers, the viewmaps, the actions, the property lists
 * and the icons. Every provider shares one group key. The nested ModelPerformers classes narrow
 * the component diagram's association rules, so that some aggregation pairings between nodes,
 * components, objects and interface components cannot be created or set.
 */
using System;
using System.Reflection;

using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

using Elrevia.Together.UMLDiagrams1x.DiagramDeployment.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Properties;
using Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

using Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers;
using ComponentData = Elrevia.Together.UMLDiagrams1x.DiagramDeployment.ModelPerformers.ComponentData;
using ProjectData = Elrevia.Together.UMLDiagrams1x.DiagramDeployment.ModelPerformers.ProjectData;
using PackageData = Elrevia.Together.UMLDiagrams1x.DiagramDeployment.ModelPerformers.PackageData;
using DesignPackageData = Elrevia.Together.UMLDiagrams1x.DiagramDeployment.ModelPerformers.DesignPackageData;
using Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Actions;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment
{
  public class DiagramModule : TogetherPlugin
  {
    /// <summary>
    /// Group key passed to every provider this module creates, so their registrations belong to one
    /// module.
    /// </summary>
    private const string GROUP = "Module.Diagram.Deployment";

    public override void OnPreload()
    {
      // Metadata is loaded during preload, ahead of OnLoad, so the element kinds named here
      // already exist when OnLoad registers performers and viewmaps keyed by the same metaclass
      // names.
      LoadMetadata();
      base.OnPreload();
    }

    public override void OnLoad()
    {
      // Repeated OnLoad calls return here, so performers, viewmaps and resources are never
      // registered twice.
      if (Loaded)
          return;
      Loaded = true;
      LoadResources();
      // Collects every model performer below; nothing takes effect until the provider is handed to
      // the manager at the end of the method.
      var topis = new ModelExtensionProvider(GROUP);

      // create some performers
      topis.addPerformer("Create", "rc:design:AssociationLink", "Node", new ModelPerformers.AssociationLinkCreatePerformer());
        // Create performers are keyed by action, link metaclass and owning element kind. The
        // association creator above is written fully qualified to pick this file's subclass rather
        // than the DiagramComponent class of the same name brought in by a using.
        topis.addPerformer("Create", "rc:design:DependencyLink", "Node", new DependencyLinkCreatePerformer());
      // Link performers handle reconnecting existing dependency and association links on nodes.
      topis.addPerformer("Link", "rc:design:DependencyLink", "Node", new DependencyLinkPerformer());
      topis.addPerformer("Link", "rc:design:AssociationLink", "Node", new AssociationLinkPerformer());
      // Paste performers let copied dependency and association links be pasted onto nodes.
      topis.addPerformer("PasteElement", "rc:design:DependencyLink", "Node", new DependencyLinkPastePerformer());
      topis.addPerformer("PasteElement", "rc:design:AssociationLink", "Node", new AssociationLinkPastePerformer());

      // register property performers
      topis.addPerformer("CProperty", null, "rc:design:AssociationLink", "Node", new ModelPerformers.AssociationLinkPropertyPerformer());
      // Separate instances of the same association property performer are registered for links
      // held under Node and under Component.
      topis.addPerformer("CProperty", null, "rc:design:AssociationLink", "Component", new ModelPerformers.AssociationLinkPropertyPerformer());

      // A single instance is shared by both $name registrations, for nodes and for association
      // links.
      var performer = new NotEmptyElementNamePropertyPerformer();
      topis.addPerformer("CProperty", "$name", "Node", performer);
      topis.addPerformer("CProperty", "$name", "rc:design:AssociationLink", performer);

      // register diagram viewmap to show and layout shapes
      var topis_diags = new DiagramExtensionProvider(GROUP);
      // The diagram itself and Node shapes get their own viewmaps; Node uses DeployNodeViewmap,
      // which draws a cube with a stereotype line and an explanation area.
      topis_diags.addViewmap("Deployment Diagram", new DiagramViewmap());
      topis_diags.addViewmap("Node", new DeployNodeViewmap());
      // Dependency links reuse the component diagram's supports-link viewmap, registered only for
      // the Deployment Diagram.
      topis_diags.addViewmap("rc:design:DependencyLink", "Deployment Diagram", new DiagramComponent.Shapes.SupportsLinkViewmap());
      // The satellite viewmaps belonging to that link viewmap must be registered as well.
      Elrevia.Together.Diagram.Basics.Diagram.Util.ViewmapRegistrationUtil.addSatelliteViewmaps(topis_diags, "rc:design:DependencyLink", DiagramComponent.Shapes.SupportsLinkViewmap.getSatelliteViewmaps());
        // Performers, actions, property lists and viewmaps are loaded in one call after everything
        // has been added to them.
        ExtensionManagerAccess.Manager.Load(
            topis,
            new DeploymentDiagramActionsExtensionProvider(GROUP),
            new Properties.DeploymentPropertyProvider(GROUP),
            topis_diags);
    }

    public override void OnInstall()
    {
      // Install only needs the actions provider loaded.
      ExtensionManagerAccess.Manager.Load(new DeploymentDiagramActionsExtensionProvider(GROUP));
    }

    private void LoadResources()
    {
      // Images are resolved from this assembly; each call maps an image slot and an element kind
      // to a resource name.
      var res = new ResourceExtensionProvider(GROUP, Assembly.GetExecutingAssembly());
      res.addImageResource("TransparentLarge", "Node", "node32");
      res.addImageResource("GreenSmall", "Node", "tb_node16");
      res.addImageResource("TransparentSmall", "Node", "tran_node16");

      res.addImageResource("TransparentLarge", "Deployment Diagram", "deployment_diagram32");
      res.addImageResource("GreenSmall", "Deployment Diagram", "deployment_diagram16");
      res.addImageResource("TransparentSmall", "Deployment Diagram", "tran_deployment_diagram16");

        ExtensionManagerAccess.Manager.Load(res);
    }

    private void LoadMetadata()
    {
      // A provider separate from the one in OnLoad, holding only metadata.
      var topis = new ModelExtensionProvider(GROUP);

      topis.addMetaData(new DiagramDeploymentData());
      topis.addMetaData(new NodeData());
      topis.addMetaData(new ComponentData());
      topis.addMetaData(new ObjectData());
      topis.addMetaData(new ProjectData());
      topis.addMetaData(new PackageData());
      topis.addMetaData(new DesignPackageData());

        ExtensionManagerAccess.Manager.Load(topis);
    }
  }

  namespace ModelPerformers
  {
    /// <summary>
    /// Association creator for deployment diagrams. It starts from the component diagram's rules
    /// and adds Node as a link owner that may aggregate Node, Component and Object.
    /// </summary>
    public class AssociationLinkCreatePerformer : DiagramComponent.ModelPerformers.AssociationLinkCreatePerformer
    {
      public AssociationLinkCreatePerformer()
      {
        AddAggregationLinkInfo("Node", new string[] { "Node", "Component", "Object" });
      }

      /// <summary>
      /// Keeps every base refusal, and additionally refuses an aggregation template that would link
      /// a node to a distinct interface component.
      /// </summary>
      protected override bool CanCreate(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
      {
        var result = base.CanCreate(parent, childMetaclass, template, source, destination);

        if (!result)
        {
          return false;
        }

        // Reads the link kind the template would produce; the extra check runs only for the two
        // aggregation kinds.
        var who = getTemplateElementProperty(template, "@link");
        // check the case, when template elemmnet is by-value aggregation with interface
        if ("aggregationByValue".Equals(who) || "aggregation".Equals(who))
        {
          var s = ModelSearchHelper.GetEntity(parent);
          var d = ModelSearchHelper.GetEntity(destination);
          // With no resolvable destination the base result stands.
          if (d != null)
          {
            var sMetaclass = s.getUniqueName().getMetaclass();
            var sStereotype = (s as PropertyMap).getPropertyValue("@stereotype");
            var dMetaclass = d.getUniqueName().getMetaclass();
            var dStereotype = (d as PropertyMap).getPropertyValue("@stereotype");

            // For example, a Node aggregating a Component stereotyped interface is refused; a node
            // aggregating itself is not caught by this check.
            if (s != d && "Node".Equals(sMetaclass) && "Component".Equals(dMetaclass) && "interface".Equals(dStereotype))
            {
              result = false;
            }
          }
        }
        return result;
      }
    }
    /// <summary>
    /// Property performer for association links, which normalises the link kind and direction it
    /// reports and vetoes some aggregation kinds when they are set.
    /// </summary>
    public class AssociationLinkPropertyPerformer : DMLinkPropertyPerformer
    {
      protected override string GetValue(Element objElement, string sPropertyName)
      {

        var ent = objElement as Entity;
        // Elements that are not entities report an empty string for every property.
        if (ent == null) return "";

        string sValue = "";
        switch (sPropertyName)
        {
          case ("@link"):
            sValue = base.GetValue(objElement, sPropertyName);
            // A missing or blank link kind is reported as association.
            if ((sValue == null) || (sValue.Trim().Length == 0)) sValue = "association"; break;
          case ("@directed"):
            sValue = base.GetValue(objElement, sPropertyName);
            // Collapses direction to the strings "True" or "False": null, "False", "Undirected"
            // and "Automatic" give "False", and any other value, such as "Directed", gives "True".
            sValue = ((sValue == null) || (sValue == false.ToString()) || (sValue == "Undirected") || (sValue == "Automatic")) ? false.ToString() : true.ToString(); break;
          default:
            sValue = base.GetValue(objElement, sPropertyName);
            break;
        }


        return sValue;
      }
      protected override bool CanSetValue(Element objElement, string sPropertyName, string sPropValue, Element template)
      {
        // A base refusal ends the check, so the rules below only narrow what the base already
        // allows.
        if (!base.CanSetValue(objElement, sPropertyName, sPropValue, template)) return false;

        Link link = objElement as Link;
        bool bReturnValue = true;
        switch (sPropertyName)
        {
          case ("@link"):
            // check the case, when template element is an aggregation with interface or an aggregation by value with node, object, or component or an aggregation by value with itself
            if ("aggregationByValue".Equals(sPropValue) || "aggregation".Equals(sPropValue))
            {
              var by = link.Source;
              var who = link.Destination;
              var byMetaclass = by.getUniqueName().getMetaclass();
              var whoMetaclass = who.getUniqueName().getMetaclass();
              var byStereotype = (by as PropertyMap).getPropertyValue("@stereotype");
              var whoStereotype = (who as PropertyMap).getPropertyValue("@stereotype");
              // Self-aggregation is refused only by value, and only for components, nodes and
              // objects; plain self-aggregation passes.
              if (by == who) // aggregation by itself
              {
                if (("Component".Equals(byMetaclass) || "Node".Equals(byMetaclass) || "Object".Equals(byMetaclass)) && "aggregationByValue".Equals(sPropValue))
                {
                  bReturnValue = false;
                }
              }
              else if ("Component".Equals(byMetaclass))
              {
                // Traced for a Component source: an interface component is refused with any
                // distinct target, either here or in the last branch; a plain component is refused
                // for a Node or an interface component target and allowed for a plain component or
                // an object.
                if ("interface".Equals(byStereotype) && !("Component".Equals(whoMetaclass) && "interface".Equals(whoStereotype)))
                {
                  bReturnValue = false;
                }
                else if ("Node".Equals(whoMetaclass))
                {
                  bReturnValue = false;
                }
                else if ("Component".Equals(whoMetaclass) && "interface".Equals(whoStereotype))
                {
                  bReturnValue = false;
                }
              }
              else if ("Node".Equals(byMetaclass))
              {
                // A Node source may aggregate anything except an interface component.
                if ("Component".Equals(whoMetaclass) && "interface".Equals(whoStereotype))
                {
                  bReturnValue = false;
                }
              }
              else if ("Object".Equals(byMetaclass))
              {
                // An Object source may aggregate only other objects.
                if ("Component".Equals(whoMetaclass) || "Node".Equals(whoMetaclass))
                {
                  bReturnValue = false;
                }
              }
            }
            break;
        }
        return bReturnValue;
      }
    }
  }

  namespace ModelPerformers
  {
    /// <summary>
    /// Project-level metadata that lets projects hold nodes, components, objects and notes.
    /// </summary>
    class ProjectData : MetaData
    {
      public ProjectData()
        : base("Category_Project", "mf:Project", "mt:Project", "Project", "Project")
      {
        addChild("Node");
        addChild("Component");
        addChild("Object");
        addChild("Note");
      }
    }
    /// <summary>
    /// Package metadata granting the same four child kinds as a project.
    /// </summary>
    class PackageData : NodeMetaData
    {
      public PackageData()
        : base("mf:Namespace", "mt:Namespace", "Package", "rc:Namespace")
      {
        addChild("Node");
        addChild("Component");
        addChild("Object");
        addChild("Note");
      }
    }
    /// <summary>
    /// Design-package metadata granting the same four child kinds.
    /// </summary>
    class DesignPackageData : NodeMetaData
    {
      public DesignPackageData()
        : base("mf:design:Namespace", "mt:design:Namespace", "Package", "rc:design:Namespace")
      {
        addChild("Node");
        addChild("Component");
        addChild("Object");
        addChild("Note");
      }
    }

    /// <summary>
    /// Node metadata: nodes nest nodes, objects and components. They may start association and
    /// dependency links to the three deployment kinds, note and image links, and both link kinds
    /// back to themselves.
    /// </summary>
    public class NodeData : NodeMetaData
    {
      public NodeData()
        : base("Node", "Node")
      {
        addChild("Node");
        addChild("Object");
        addChild("Component");

        addOutgoing("rc:design:AssociationLink", new String[] { "Node", "Component", "Object" });
        addOutgoing("rc:design:DependencyLink", new String[] { "Node", "Component", "Object" });
        addOutgoing("Note Link", new String[] { "Note" });
        addOutgoing("Image Link", new String[] { "Image Point", "Image Node" });

        addSelfLink("rc:design:AssociationLink");
        addSelfLink("rc:design:DependencyLink");
      }
    }

    /// <summary>
    /// Component metadata with the same outgoing and self-link rules as Node, but children limited
    /// to components and objects.
    /// </summary>
    public class ComponentData : NodeMetaData
    {
      public ComponentData()
        : base("Component", "Component")
      {
        addOutgoing("rc:design:AssociationLink", new String[] { "Node", "Component", "Object" });
        addOutgoing("rc:design:DependencyLink", new String[] { "Node", "Component", "Object" });
        addOutgoing("Note Link", new String[] { "Note" });
        addOutgoing("Image Link", new String[] { "Image Point", "Image Node" });

        addSelfLink("rc:design:AssociationLink");
        addSelfLink("rc:design:DependencyLink");

        addChild("Component");
        addChild("Object");
      }
    }

    /// <summary>
    /// Object metadata: association and dependency links to the three deployment kinds, no note or
    /// image links, no children, and only association allowed as a self-link.
    /// </summary>
    public class ObjectData : NodeMetaData
    {
      public ObjectData()
        : base("Object", "Object")
      {
        addOutgoing("rc:design:AssociationLink", new String[] { "Node", "Component", "Object" });
        addOutgoing("rc:design:DependencyLink", new String[] { "Node", "Component", "Object" });
        addSelfLink("rc:design:AssociationLink");
      }
    }

    /// <summary>
    /// Diagram metadata that only names the Deployment Diagram kind, with no extra rules.
    /// </summary>
    public class DiagramDeploymentData : DiagramMetaData
    {
      public DiagramDeploymentData()
        : base("Deployment Diagram", "Deployment Diagram")
      {
      }
    }
  }
}
