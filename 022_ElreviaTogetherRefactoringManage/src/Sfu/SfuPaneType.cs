/*
 * Describes a message pane type whose name comes from the localized string table and whose
 * identity is a fixed GUID, sharing one lazily created instance.
 */
namespace Elrevia.Together.Refactoring.Manager.Sfu
{
    using com.elrevia.refactoring.service;

    internal class SfuPaneType : OpenAPI3.IDECore.MessagePane.IMessagePaneType
    {
        //Make singleton
        private static SfuPaneType instance;
        public SfuPaneType() { }


        /// <summary>
        /// Looked up on every read, not cached.
        /// </summary>
        public string Name { get { return I18n.getInstance().loadString("sfu.pane.title"); } }

        public System.Guid Guid { get { return new System.Guid("7650209C-A6FC-4C29-8725-E08C1101B589"); } }

        public static SfuPaneType Instance
        {
            get {
                // Created on first read; the public constructor still allows separate instances.
                if (SfuPaneType.instance == null)
                {
                    SfuPaneType.instance = new SfuPaneType();
                }
                return SfuPaneType.instance;
            }
        }
    }
}
