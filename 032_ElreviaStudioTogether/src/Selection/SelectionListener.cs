/*
 * Keeps the object inspector in step with the model selection. Each instance subscribes to
 * selection notifications, and every Notify runs OnUpdateSelection, which does nothing when
 * updates are disabled or the selection matches the stored SelectedObjects snapshot. Otherwise it
 * hands one TypeAdapter sample object per selected element to ObjectInspectorHelper and stores a
 * new snapshot; this state is static and shared.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Studio.Together.Property;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Studio.Together.Property.Adapter;

namespace Elrevia.Studio.Together.Selection {
    internal class SelectionListener : global::Elrevia.Together.OpenAPI3.Notify.INotificationListener {

        private static bool _updateEnabled = true;

        public static bool UpdateEnabled {
            set { _updateEnabled = value; }
        }

        public SelectionListener() {
            NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.SELECTION, this);
        }

        private static SelectedObjects _prevSelection = null;
        
        public static void UpdateSelection() {            
            OnUpdateSelection();
        }

        /// <summary>
        /// With updates enabled and no earlier snapshot this is true; when the selection is
        /// missing, getSelectedIDs returns null and IsDiffrent reports a difference.
        /// </summary>
        public static bool ShouldUpdate() {            
            return _updateEnabled && (_prevSelection == null || _prevSelection.IsDiffrent(getSelectedIDs()));
        }

        protected static void OnUpdateSelection() {
            if (!ShouldUpdate()) {
                return;
            }            
            // A missing selection clears the inspector only when it currently shows TypeAdapter
            // objects, and the previous snapshot stays in place.
            if (SelectionManagerAccess.Manager.Selection == null || SelectionManagerAccess.Manager.Selection.SelectedElementIds == null) {
                object[] selected = ObjectInspectorHelper.Instance.SelectedObjects;
                if (selected.Length > 0 && selected[0] is TypeAdapter) {
                    ObjectInspectorHelper.Instance.SelectObjects(new object[0]);//nothing selected -> clear selection
                }
                return;
            }
            IIdEnumerator ids = SelectionManagerAccess.Manager.Selection.SelectedElementIds.IdEnumerator;
            ArrayList sampleObjs = new ArrayList();
            while( ids.MoveNext() ) {
                int currentID = ids.CurrentId;
                IInspectableObject inspObject = PropertyManagerAccess.PropertyManager.GetInspectableObject(currentID);
                // Elements without an inspectable object are skipped, so the inspector may get
                // fewer objects than there are selected ids.
                if( inspObject != null ) {
                    IProperty[] properties = inspObject.GetProperties();
                    sampleObjs.Add(TypeAdapter.GetSampleObject(null, properties));
                }
            }
            ObjectInspectorHelper.Instance.SelectObjects(sampleObjs.ToArray());
            // Asks the selection for its enumerator again instead of reusing ids, which the loop
            // above has already run to its end.
            _prevSelection = new SelectedObjects(getSelectedIDs());            
        }

        private static IIdEnumerator getSelectedIDs() {
            if (SelectionManagerAccess.Manager.Selection == null || SelectionManagerAccess.Manager.Selection.SelectedElementIds == null) {
                return null;
            }
            return SelectionManagerAccess.Manager.Selection.SelectedElementIds.IdEnumerator;
        }

        public string Id {
            get { return this.GetType().FullName; }
        }

        public void Notify(NotificationEventArgs Args) {
            OnUpdateSelection();
        }
    }
}
