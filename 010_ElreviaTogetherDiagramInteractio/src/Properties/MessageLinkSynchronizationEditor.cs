/*
 * Combo box editor for the message link synchronization property, registered under
 * $editor.messagelink.synchronization.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramInteraction.Properties
{
    public class MessageLinkSynchronizationEditor : ComboBoxEditor
    {
        public MessageLinkSynchronizationEditor() : base("$editor.messagelink.synchronization", true) {}

        protected override string[,] GetData()
        {
            // Each row pairs the stored value with the resource key for its label. The keys
            // resolve through the core resource provider that GetResourceProvider returns.
            string[,] comboBoxItems = new string[5, 2]
            {
                {"asynchronous", "Synchronization.asynchronous"},
                {"call", "Synchronization.call"},
                {"nowait", "Synchronization.nowait"},
                {"synchronous", "Synchronization.synchronous"},
                {"wait", "Synchronization.wait"}
            };
            return comboBoxItems;
        }

        protected override IResProvider GetResourceProvider()
        {
            return ResourcesAccess.ResManager.CoreResourceProvider();
        }
    }
}
