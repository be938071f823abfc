namespace Elrevia.Together.Refactoring.Manager.Preview
{
    using com.elrevia.refactoring.service;

    internal class RefactoringPaneType : OpenAPI3.IDECore.MessagePane.IMessagePaneType
    {
        private static RefactoringPaneType instance;

        public string Name { get { return I18n.getInstance().loadString("refactoring.pane.title"); } }

        public System.Guid Guid { get { return new System.Guid("9A4E2F61-0C7B-4D8E-B3A5-2F6D1E8C4B07"); } }

        public static RefactoringPaneType Instance
        {
            get {
                if (instance == null)
                {
                    instance = new RefactoringPaneType();
                }
                return instance;
            }
        }
    }
}
