namespace Elrevia.Together.Refactoring.Manager.Hierarchy
{
    using com.elrevia.refactoring.service;

    internal class HierarchyPaneType : OpenAPI3.IDECore.MessagePane.IMessagePaneType
    {
        private static HierarchyPaneType instance;

        public string Name { get { return I18n.getInstance().loadString("hierarchy.pane.title"); } }

        public System.Guid Guid { get { return new System.Guid("3C0B7E55-5D0A-4C53-9E0D-6A1F4B7C2E91"); } }

        public static HierarchyPaneType Instance
        {
            get {
                if (instance == null)
                {
                    instance = new HierarchyPaneType();
                }
                return instance;
            }
        }
    }
}
