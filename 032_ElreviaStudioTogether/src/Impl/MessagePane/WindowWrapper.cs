/*
 * Holds a dockable window's identifier and forwards close and activate requests for it to the
 * shared interop host.
 */
using Branetec.Studio.Modeling.Interop;

namespace Elrevia.Studio.Together.Impl.MessagePane
{
    public class WindowWrapper
    {
        /// <summary>
        /// Set once by the constructor and passed unchanged to each host call.
        /// </summary>
        private string id;

        public WindowWrapper(string id)
        {
            this.id = id;
        }

        public void Close()
        {
            TogetherInterop2.Instance.Host.CloseDockable(id);
        }

        public void Activate()
        {
            TogetherInterop2.Instance.Host.ActivateDockable(id);
        }
    }
}
