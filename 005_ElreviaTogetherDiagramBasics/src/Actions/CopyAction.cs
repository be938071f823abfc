/*
 * Copies the selected diagram or tree elements to the model clipboard. GetSubjects turns the
 * context's selection into an element array, dropping links and mapping each remaining element
 * through DesignPropUtil.getReferenceOnPackageDefaultDiagram. CanApply asks the clipboard whether
 * that array can be copied, PostApply performs the copy, and Apply itself only returns true.
 * CutAction derives from this class and reuses GetSubjects.
 */
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using System.Collections;

namespace Elrevia.Together.Diagram.Basics.Actions {
    internal class CopyAction : BaseDiagramAction {
        public CopyAction(ActionInitializer initializer) : base(initializer, true) {}

        public override bool IsApplicable(IActionContext context) {
            Entity entity = ModelSearchHelper.GetEntity(context.Subject);
            // A library element is refused when its $ReadOnly value equals bool.TrueString.
            if (IsLibraryElement(context, entity) && bool.TrueString.Equals(entity.getPropertyValue("$ReadOnly")))
                return false;
            return base.IsApplicable(context);
        }

        public override bool CanApply(IActionContext context) {
            bool canApply = false;

            Element[] elements = GetSubjects(context);
            try {
                // A VetoException from the clipboard check leaves canApply false.
                canApply = ModelAccess.getInstance().getModelClipboard().CanCopy(elements);
            } catch (VetoException) {
            }

            return canApply;
        }

        public override bool Apply(IActionContext context) {
            return true;
        }

        public override void PostApply(IActionContext context) {
            Element[] elements = GetSubjects(context);
            ModelAccess.getInstance().getModelClipboard().Copy(elements);
        }

        protected Element[] GetSubjects(IActionContext context) {
            ArrayList arrayList = new ArrayList();
            IElementEnumerator iterator = context.GetSubjects();
            while (iterator.MoveNext()) {
                Element subject = iterator.CurrentElement;
                if (subject != null) {
                    MetaInfo info = subject.getMetaInfo();
                    // Subjects without meta info and subjects in the link category are dropped, so
                    // a selection made only of links yields an empty array.
                    if ((info != null) && (info.TheMetaCategory != "Category_Link")) 
                        arrayList.Add(DesignPropUtil.getReferenceOnPackageDefaultDiagram(subject));
                }
            }

            Element[] returnedValue = new Element[arrayList.Count];
            arrayList.CopyTo(returnedValue);
            return returnedValue;
        }
    }
}
