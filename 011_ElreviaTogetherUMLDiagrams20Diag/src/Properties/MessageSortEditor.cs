/*
 * Lists the allowed message sorts as a combo box of fixed choices whose labels come from the
 * resource provider.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //editor for the metaattribute sort, wich contains the 3 possible values for messages
    internal class MessageSortEditor : ComboBoxEditor
    {
        internal MessageSortEditor() : base("$interaction20.editor.message.sort", true)
        {
        }

        protected override string[,] GetData()
        {
            // Each row pairs a value with a label key; adding a sort means adding one row here.
            return new string[,]{
                {"asynchCall", "Message.Sort.AsynchCall"},
                {"asynchSignal", "Message.Sort.AsynchSignal"},
                {"synchCall", "Message.Sort.SynchCall"},
            };
        }

        protected override IResProvider GetResourceProvider()
        {
            // Labels resolve through the caller's resource provider, the same one the choosers use
            // for their titles.
            return ResourcesAccess.ResManager.CallerResourceProvider();
        }
    }
}
