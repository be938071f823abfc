/*
 * Wraps creating a method from a signature string as a command. The constructor stores the
 * signature, the target class, the link and a localized description. Execute asks the shared
 * SignatureProcessor to build the method in that class, and GetCreatedMethod returns the result
 * afterwards.
 */
using System;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Signature
{
    class CreateMethodCommand : BaseCommand
    {
        private Entity myClazz;
        private Entity myMethod;
        private String mySignature;

        private String myDescription;

        public CreateMethodCommand(String signature, Entity clazz, Entity link) : base(link)
        {

            mySignature = signature;
            myClazz = clazz;
            // The description is read from resources once, at construction.
            myDescription = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("Command.CreateMethod.Text"); ;

        }



        public override String Description
        {
            get { return myDescription; }
        }

        public override void Execute()
        {
            myMethod = (Elrevia.Together.DiagramInteraction.Signature.SignatureProcessor.Instance).CreateMethodBySignature(mySignature, myClazz);
        }

        /// <summary>
        /// Null until Execute has run.
        /// </summary>
        public Entity GetCreatedMethod()
        {
            return myMethod;
        }
    }
}
