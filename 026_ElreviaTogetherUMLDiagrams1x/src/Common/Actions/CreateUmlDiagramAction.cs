/*
 * Creates UML diagrams but offers the action only when the base check passes and the context's
 * parent lies inside a Project. That project's design status and $profile must match the values
 * given at construction. The two static arrays list diagram kind names as plain strings, some of
 * them with an rc: prefix.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.InternalAPI.UI.Properties;
using Elrevia.Together.InternalAPI.IDEInterop;

using IntAPI = Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
    public class CreateUmlDiagramAction : BaseCreateDiagramAction
    {
        public static string[] SUBJECTS_CREATE_DIAGRAM =
          {
            "Activity Diagram",
            "Class Diagram",
            "Package Diagram",
            "rc:Collaboration Diagram",
            "Component Diagram",
            "Deployment Diagram",
            "rc:Design Class Diagram",
            "rc:Design Package Diagram",
            "rc:Sequence Diagram",
            "State Diagram",
            "Use Case Diagram",
          };

        public static string[] SUBJECTS_CREATE_DIAGRAM_20 =
          {
            "ActivityDiagram20",
            "CommunicationDiagram20",
            "ComponentDiagram20",
            "CompositeStructureDiagram20",
            "DeploymentDiagram20",
            "rc:Design Class Diagram 20",
            "rc:Design Package Diagram 20",
            "SequenceDiagram20",
            "StateDiagram20",
            "UseCaseDiagram20",
          };

        /// <summary>
        /// Profile name that the project's $profile property must equal; null accepts any profile.
        /// </summary>
        private string myProfile;
        /// <summary>
        /// Must equal ProjectUtils.IsDesignProject for the enclosing project, so design and
        /// non-design variants of the action are offered on different projects.
        /// </summary>
        private bool myIsDesign;
        
        public CreateUmlDiagramAction( ActionInitializer initializer, string regClass, string profile, bool isDesign )
            : base( initializer, regClass )
        {
            myIsDesign = isDesign;
            myProfile = profile;
        }

        public override bool IsApplicable( IActionContext context )
        {
            bool applicable = false;

            if( base.IsApplicable( context ) )
            {
                // Walks up from the context's parent to the nearest Project entity; when none is
                // found, the action stays not applicable.
                Entity project = ModelSearchHelper.FindParentByMetaclass( GetParent( context ), "Project", true );
                if( project != null && this.myIsDesign == ProjectUtils.IsDesignProject( project ) )
                {
                    // Profile matching is exact string equality: with myProfile null every
                    // matching project passes, otherwise the value must equal $profile character
                    // for character.
                    applicable = myProfile == null || myProfile == project.getPropertyValue( "$profile" );
                }
            }
            return applicable;
        }
    }
}
