using System.Linq;
using Elrevia.Together.OpenAPI3.Resources;
using Xunit;

namespace Elrevia.Together.Core.Tests
{
    /// <summary>
    /// The keys the parts read through ResManager.CoreResourceProvider(): the literal keys of its
    /// GetString/GetBitmap calls and of the action texts and images set with it, the titles and
    /// choices of the property editors that read it, the diagram detail names, the default
    /// constructor captions, and the property names 026 registers against the core assembly.
    /// </summary>
    [Collection("Core")]
    public class CoreResourcesTests
    {
        private static readonly string[] Strings = {
            "ActionDescription.Prefix", "Alert.NotUndoabeOperation.Caption", "Alert.NotUndoabeOperation.Text",
            "CannotSetPropertyValue.Error.Caption", "CannotSetPropertyValue.Error.Text", "Command.Copy.Text",
            "Command.DragLink.Text", "Command.Move.Text", "Command.PasteShortcut.Text", "Command.Rename.Text1",
            "Command.Rename.Text2", "Command.Reroute.Text", "Command.Resize.Text", "Command.SetProperty.Text1",
            "Command.SetProperty.Text2", "Command.Synchronization.Description", "DefaultDiagramDisplayName",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.Analysis",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.AttributesAndOperations",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.COMPLETE_DETAIL",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.DETAIL_ALL",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.DETAIL_NORMAL",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.DETAIL_SHORT",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.DIAGRAM_DETAIL_MAXIMUM",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.DIAGRAM_DETAIL_MEDIUM",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.DIAGRAM_DETAIL_MINIMUM",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.Design",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.Details",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.High",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.Implementation",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.Medium",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.NAME_ONLY",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.Names",
            "Elrevia.Together.OpenAPI3.Config.DiagramDetail.PARTIAL_DETAIL", "GradientArea.Caption",
            "GradientArea.CaptionAndCompartments", "GradientArea.WholeShape", "GradientMode.Horizontal",
            "GradientMode.Vertical", "ModelTree.Loading", "PI.Layout", "PI.Loading", "Persistence.persistence",
            "Persistence.static", "Persistence.transient", "PropertiesImpl.Error.Caption",
            "PropertiesImpl.Error.Text", "Property.AFlow", "Property.Abstract", "Property.Abstract.VB.Class",
            "Property.Abstract.VB.Filed", "Property.ActionExpression", "Property.Active", "Property.Alias",
            "Property.Arguments", "Property.Associated", "Property.Associates", "Property.Attributes",
            "Property.Author", "Property.Background", "Property.CCardinality", "Property.CQualifier",
            "Property.CRole", "Property.Client", "Property.Concurrent", "Property.Condition", "Property.Const",
            "Property.Constraint", "Property.Creation", "Property.Deep.History", "Property.Delivery",
            "Property.Destruction", "Property.EventArg", "Property.ExecutionTime", "Property.Explanation",
            "Property.Extends", "Property.Extern", "Property.Foreground", "Property.Guard", "Property.Implements",
            "Property.Initial", "Property.Input", "Property.Instantiates", "Property.Iteration", "Property.Label",
            "Property.Link.SQualifier", "Property.Multiple", "Property.NFlow", "Property.Name", "Property.New",
            "Property.New.VB", "Property.Output", "Property.Overloads.VB", "Property.Override",
            "Property.Overrides.VB", "Property.Params", "Property.Path", "Property.Persistent",
            "Property.PostConditions", "Property.Postcondition", "Property.PreConditions", "Property.Precondition",
            "Property.PropertyGetter", "Property.PropertySetter", "Property.Rank", "Property.Readonly",
            "Property.ReceiveTime", "Property.Return", "Property.ReturnArrow", "Property.Returns",
            "Property.SCardinality", "Property.SRole", "Property.Sealed.Class", "Property.Sealed.VB.Class",
            "Property.Sealed.VB.Field", "Property.Semantics", "Property.SendClause", "Property.SendTime",
            "Property.Sequence", "Property.Since", "Property.StatBlockExpression", "Property.StatBlockStatement",
            "Property.State", "Property.Static", "Property.Static.VB", "Property.Stereotype", "Property.Supplier",
            "Property.Sync.Fork", "Property.Synchronization", "Property.Text", "Property.TextOnly", "Property.Time",
            "Property.Type", "Property.Version", "Property.Virtual", "Property.Virtual.VB", "Property.Visibility",
            "SDA.DefaultConstructor.anylang", "SDA.DefaultConstructor.cpp", "SDA.DefaultConstructor.csharp",
            "SDA.DefaultConstructor.delphi", "SDA.DefaultConstructor.java", "SDA.DefaultConstructor.vb",
            "Stereotype.IDL", "Stereotype.abstractfactory", "Stereotype.access", "Stereotype.actor",
            "Stereotype.application", "Stereotype.becomes", "Stereotype.bind", "Stereotype.boundary",
            "Stereotype.call", "Stereotype.caseworker", "Stereotype.communicate", "Stereotype.compilation",
            "Stereotype.constructor", "Stereotype.container", "Stereotype.control", "Stereotype.dataManagement",
            "Stereotype.database", "Stereotype.derive", "Stereotype.description", "Stereotype.destructor",
            "Stereotype.document", "Stereotype.entity", "Stereotype.enumeration", "Stereotype.event",
            "Stereotype.executable", "Stereotype.external", "Stereotype.facade", "Stereotype.factory",
            "Stereotype.file", "Stereotype.framework", "Stereotype.friend", "Stereotype.humanInteraction",
            "Stereotype.implementationClass", "Stereotype.import", "Stereotype.include", "Stereotype.information",
            "Stereotype.instanceOf", "Stereotype.instantiate", "Stereotype.interface", "Stereotype.internalworker",
            "Stereotype.library", "Stereotype.manager", "Stereotype.merge", "Stereotype.metaclass",
            "Stereotype.mi-detail", "Stereotype.moment-interval", "Stereotype.page", "Stereotype.party",
            "Stereotype.place", "Stereotype.plug-in-point", "Stereotype.powertype", "Stereotype.problemDomain",
            "Stereotype.process", "Stereotype.property", "Stereotype.query", "Stereotype.refine", "Stereotype.role",
            "Stereotype.runTime", "Stereotype.send", "Stereotype.stereotype", "Stereotype.struct",
            "Stereotype.subsystem", "Stereotype.supports", "Stereotype.system", "Stereotype.systemInteraction",
            "Stereotype.table", "Stereotype.testComponent", "Stereotype.thing", "Stereotype.thread",
            "Stereotype.trace", "Stereotype.type", "Stereotype.union", "Stereotype.update", "Stereotype.use",
            "Stereotype.utility", "Stereotype.visitor", "Stereotype.worker", "cannot_set_property_format",
            "cannot_set_returntype_format", "cannot_set_type_format", "cannot_set_visibility_format",
            "default_constructor_already_exists", "explore_node", "menu_text_copy", "menu_text_cut",
            "menu_text_delete", "menu_text_paste", "mv_menu_text_add_as_shortcut", "mv_menu_text_open_diagram",
            "mv_menu_text_show_element_on_diagram", "mv_menu_text_show_link_destination_on_diagram",
            "mv_toolbar_text_refresh_model_view", "package.defaultName", "property.editor.associates.title",
            "property.editor.chooseclassdlg.title", "property.editor.implementsdlg.title",
            "property.editor.instantiatesdlg.title", "static_constructor_already_exists",
            "static_constructor_cant_have_params", "text_references"
        };

        private static readonly string[] Images = {
            "blue_plus_shorter", "dei_lock", "dei_ocl_error", "dei_ocl_normal", "dei_shortcut", "empty_icon16",
            "female-2", "male-2", "mn_copy", "mn_cut", "mn_delete", "mn_paste", "mv_toolbar_refresh_model_view",
            "noicon16", "tb_references16"
        };

        [Fact]
        public void CoreProviderHoldsEveryKeyThePartsRead()
        {
            IResProvider core = ResourcesAccess.ResManager.CoreResourceProvider();
            Assert.Empty(Strings.Where(k => core.GetString(k).StartsWith(core.ErrorString)));
            Assert.Empty(Images.Where(k => core.GetBitmap(k) == null));
        }
    }
}
