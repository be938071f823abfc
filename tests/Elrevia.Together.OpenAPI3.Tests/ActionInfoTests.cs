using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using System.Collections.Specialized;
using Xunit;

namespace Elrevia.Together.OpenAPI3.Tests
{
    public class ActionInfoTests
    {
        private class CreateAction : AbstractAction
        {
            public CreateAction() : base(new ActionInitializer("$create_class", new ActionUIDescriptor(new ActionGroup("$create", 0), 10))) { }

            public override bool Apply(IActionContext objContext) { return true; }
        }

        private class Context : IActionContext
        {
            public ActionUseArea Area;
            public string DiagramClass;
            public object GetParameter(string key) { return null; }
            public bool HasParameter(string key) { return false; }
            public ActionUseArea UseArea { get { return Area; } }
            public string DiagramRegistrationClass { get { return DiagramClass; } }
            public string SubjectRegistrationClass { get { return null; } }
            public ReferenceCollection Diagram { get { return null; } }
            public Element Subject { get { return null; } }
            public Entity Template { get { return null; } }
            public StringEnumerator GetSubjectsRegistationClasses() { return null; }
            public IElementEnumerator GetSubjects() { return null; }
            public int SubjectCount { get { return 0; } }
        }

        [Fact]
        public void PriorityOnlyInfo_ClonesTheDefaultDescriptorWithItsPriority()
        {
            CreateAction action = new CreateAction();
            // 008 registers its palette entries this way (ContextMenu spelling, an int priority).
            action.AddActionInfo(new ActionInfo("$create_class",
                new UIDescriptorInfo(DescriptorInfoType.ContextMenu, ActionUseArea.DiagramElementsPalette, "Class Diagram", 50)));

            IActionUIDescriptor d = action.GetUIDescriptor(new Context { Area = ActionUseArea.InDiagramToolbox, DiagramClass = "Class Diagram" });

            Assert.Equal(50, d.Priority);
        }

        [Fact]
        public void DescriptorInfo_UsesTheGivenDescriptorForItsArea()
        {
            CreateAction action = new CreateAction();
            ActionUIDescriptor popup = new ActionUIDescriptor("$popup", 7);
            // 039 registers its popup entries this way (DIRECT_LINK spelling, a descriptor).
            action.AddActionInfo(new ActionInfo("$create_class",
                new UIDescriptorInfo(DescriptorInfoType.DIRECT_LINK, ActionUseArea.POPUP_MENU, "ComponentDiagram20", popup)));

            Assert.Same(popup, action.GetUIDescriptor(new Context { Area = ActionUseArea.PopupMenu, DiagramClass = "ComponentDiagram20" }));
        }

        [Fact]
        public void DescriptorInfo_DescriptorIsListedOnce()
        {
            CreateAction action = new CreateAction();
            ActionUIDescriptor popup = new ActionUIDescriptor("$popup", 7);
            action.AddActionInfo(new ActionInfo("$create_class",
                new UIDescriptorInfo(DescriptorInfoType.DIRECT_LINK, ActionUseArea.POPUP_MENU, "ComponentDiagram20", popup)));

            Assert.Equal(2, action.GetUIDescriptors().Length);
        }
    }
}
