using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Sdr.Actions
{
    /// <summary>
    /// The registration classes the sequence diagram actions are offered on.
    /// </summary>
    internal class MetaClasses
    {
        internal const string RC_OPERATION = RegistrationClass.SC_OPERATION;
        internal const string RC_OPERATOR = RegistrationClass.SC_OPERATOR;
        internal const string RC_CONSTRUCTOR = RegistrationClass.SC_CONSTRUCTOR;
        internal const string RC_DESTRUCTOR = RegistrationClass.SC_DESTRUCTOR;
        internal const string ACTIVATION = RegistrationClass.ACTIVATION;
        internal const string PROJECT = RegistrationClass.PROJECT;
    }
}
