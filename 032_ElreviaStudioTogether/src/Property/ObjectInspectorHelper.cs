/*
 * Forwards object selection to the IDE's object inspector service and guards against re-entrant
 * selection with a flag. While a SelectObjects call is passing objects to the service, nested
 * SelectObjects calls return at once and SelectedObjects reports an empty array. The service is
 * looked up from the IDE on every access.
 */
using System.ComponentModel.Design;

using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.Together.Property
{
    public class ObjectInspectorHelper
    {
        private static ObjectInspectorHelper _instance;
        private bool _isLocked;

        private ObjectInspectorHelper()
        {
        }

        private IOTADotNetObjectInspectorService Service
        {
            get
            {
                return ElreviaIDE.GetService(typeof(IOTADotNetObjectInspectorService)) as IOTADotNetObjectInspectorService;
            }
        }

        public static ObjectInspectorHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ObjectInspectorHelper();
                }
                return _instance;
            }
        }

        public void SelectObjects(object[] objects)
        {
            // A nested call made while the service is still selecting is dropped instead of being
            // forwarded.
            if (_isLocked)
            {
                return;
            }
            try
            {
                _isLocked = true;
                Service.SelectObjects(objects);
            }
            finally
            {
                // Runs even if the service throws, so the flag never stays set.
                _isLocked = false;
            }
        }

        public object[] SelectedObjects
        {
            get
            {
                if (_isLocked)
                {
                    // While a selection is in progress, callers see nothing selected instead of
                    // querying the service during the update.
                    return new object[0];
                }
                return Service.SelectedObjects;
            }
        }
    }
}
