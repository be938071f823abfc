/*
 * Gives the source-code member registration class for association links from interfaces:
 * "rc:Property" for the "uml15" profile and null for any other profile.
 */
namespace Elrevia.Together.ModelPerformers.Create
{
    public class InterfaceCreateAssociationLinkPerformer : CreateAssociationLinkPerformer
    {
        protected override string GetSourceCodeMemberRegClass(string profile)
        {
            if ("uml15" == profile)
            {
                return "rc:Property";
            }
            else
            {
                return null;
            }
        }
    }
}
