/*
 * Wraps renaming a method to a new signature as a command. The old method, the signature and the
 * link are captured at construction. Execute delegates to SignatureProcessor.RenameMethod, and
 * GetRenamedMethod exposes the entity that call returns.
 */
using System;
using System.Text;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.DiagramInteraction.Signature
{
    class RenameMethodCommand : BaseCommand
    {
        private Entity myOldMethod;
        private Entity myMethod;
        private String mySignature;

        private String myDescription;

        public RenameMethodCommand(String signature, Entity oldMethod, Entity link) : base(link)
        {

            mySignature = signature;
            myOldMethod = oldMethod;
            // Read from resources once, so Description always returns this same string.
            myDescription = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("Command.RenameMethod.Text"); ;

        }



        public override String Description
        {
            get { return myDescription; }
        }

        public override void Execute()
        {
            myMethod = SignatureProcessor.Instance.RenameMethod(myOldMethod, mySignature);
        }

        /// <summary>
        /// Null until Execute has run; it is kept apart from the method given to the constructor.
        /// </summary>
        public Entity GetRenamedMethod()
        {
            return myMethod;
        }
    }
}
