/*
 * Offers a popup and model-search action on class-like nodes that applies one design pattern to
 * the selected class, using the caption, description, id and pattern id given to the constructor.
 * IsApplicable admits only non-library entities that extend or implement something. CanApply and
 * Apply each call canApplyPattern, which looks up the pattern, points its $container property at
 * the subject's entity, prepares it and checks that it can apply. Apply then runs the pattern and,
 * in debug mode, shows any template errors.
 */
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.DesignPatterns;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using System.Text;
using Elrevia.Together.DesignPatterns.Core.Pattern;
using Elrevia.Together.DesignPatterns.InternalAPI;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;

namespace Elrevia.Together.DesignPatterns.Actions
{
   internal class InvokeCreateNodeByPattern : BasePatternAction
   {
      /// <summary>
      /// Set once by the constructor. CreateInitializer reads myCaption, myDescription and myId,
      /// and canApplyPattern uses myUpid to pick the pattern.
      /// </summary>
      private string myCaption,
                     myDescription,
                     myId,
                     myUpid;

      public InvokeCreateNodeByPattern(  string caption,
                                         string description,
                                         string id, 
                                         string upid )
      {
         myCaption = caption;
         myDescription = description;
         myId = id;
         myUpid = upid;

         // The fields must be assigned first, because CreateInitializer copies the caption,
         // description and id into the initializer.
         ActionInitializer initializer = CreateInitializer();
         Initialize( initializer );
      }

      private AbstractAction.ActionInitializer CreateInitializer()
      {
         AbstractAction.ActionInitializer retVal
            = new AbstractAction.ActionInitializer();

         ActionUIDescriptor actionUiDescriptor
            = new ActionUIDescriptor( "$patterns", 55 );
         actionUiDescriptor.SetUIResourceText( ActionUIResource.Title, myCaption, null );
         actionUiDescriptor.SetUIResourceText( ActionUIResource.Description, myDescription, null );

         retVal.UIDescriptor = actionUiDescriptor;
         retVal.Id = myId;
         retVal.Kind = ActionKind.Create;
         retVal.UseAreas.Add( ActionUseArea.Popup );
         retVal.UseAreas.Add( ActionUseArea.ModelSearch );
         // The action appears only on these diagram types and, below, only for these subject
         // metaclasses.
         retVal.Diagrams.Add( "Class Diagram" );
         retVal.Diagrams.Add( "Package Diagram" );
         retVal.Diagrams.Add( "rc:Design Class Diagram" );
         retVal.Diagrams.Add( "rc:Design Package Diagram" );
         retVal.Diagrams.Add( "rc:Design Class Diagram 20" );
         retVal.Diagrams.Add( "rc:Design Package Diagram 20" );
         retVal.Subjects.Add( "rc:Class" );
         retVal.Subjects.Add( "rc:AssociationClass" );
         retVal.Subjects.Add( "rc:design:Class" );
         retVal.Subjects.Add( "rc:design:AssociationClass" );
         retVal.Subjects.Add( "rc:design:Class20" );
         retVal.Subjects.Add( "rc:design:AssociationClass20" );
         retVal.Subjects.Add( "rc:Struct" );

         return retVal;
      }

      public override bool IsApplicable( IActionContext context )
      {
         if ( !base.IsApplicable( context ) )
         {
            return false;
         }
         return checkContainer( ModelSearchHelper.GetEntity( context.Subject ) );
      }

      private bool checkContainer( Entity cls )
      {
         if( cls == null )
            return false;
         if( Elrevia.Together.InternalAPI.Util.LibraryUtils.IsLibraryElement( cls ) )
            return false;
         // This parses as (extends non-empty) or (implements non-empty), and a class with neither
         // is rejected. A null string and an empty string both count as absent.
         return cls.getPropertyValue( "$ExtendsText" ) != null && cls.getPropertyValue( "$ExtendsText" ).Length > 0
            || cls.getPropertyValue( "$ImplementsText" ) != null && cls.getPropertyValue( "$ImplementsText" ).Length > 0;
      }

      public override bool CanApply(IActionContext context)
      {
         bool retVal = false;

         if( LicenseManagerAccess.LicenseManager.IsFeatureAllowed( "license.pattern.apply" )
             && base.CanApply( context ) )
         {
            Element subject = context.Subject;
            if( subject != null && canApplyPattern( context ) != null )
            {
               retVal = true;
            }
         }

         return retVal;
      }

      private IPattern canApplyPattern( IActionContext context )
      {
         IPattern pattern = null;
         // A pattern is looked up only when myUpid is "Create stub"; for any other value pattern
         // stays null and the method returns null. Design-class subjects such as rc:design:Class20
         // get the design-node stub pattern, and other subjects get the pattern registered under
         // myUpid itself.
         if( "Create stub".Equals( myUpid ) )
         {
            string registrationClass = context.Subject.getPropertyValue( "$registrationClass" );
            if( "rc:design:Class".Equals( registrationClass ) || "rc:design:AssociationClass".Equals( registrationClass ) ||
                "rc:design:Class20".Equals( registrationClass ) || "rc:design:AssociationClass20".Equals( registrationClass ) )
                pattern = PatternManagerAccess.Manager.GetPattern( "design-node-Stub Implementation" );
            else
                pattern = PatternManagerAccess.Manager.GetPattern( myUpid );
         }
         if( pattern == null )
            return null;
         // $container is set to the subject entity's unique id before Prepare, so preparation
         // works against that container. It is set again afterwards, so CanApply and the later
         // Apply see that id whatever Prepare left in the property.
         pattern.GetProperties()[ "$container" ] = ModelSearchHelper.GetEntity( context.Subject ).getUniqueName().getID();
         if( !pattern.Prepare() )
            return null;
         pattern.GetProperties()[ "$container" ] = ModelSearchHelper.GetEntity( context.Subject ).getUniqueName().getID();
             if( !pattern.CanApply() )
         {
            return null;
         }
         return pattern;
      }

      public override bool Apply(IActionContext context)
      {
         // The pattern is looked up and prepared afresh here instead of being reused from
         // CanApply, so the same checks run again right before applying.
         IPattern pattern = canApplyPattern( context );
         if( pattern == null )
            return false;
         // On failure the method returns false in every case. The error dialog appears only in
         // debug mode, only for PatternBase implementations and only when at least one
         // TempletError was recorded, with one message per line.
         if( !pattern.Apply() )
         {
	    if( Tracer.Debug )
            {
               PatternBase patternImpl = pattern as PatternBase;
               if( patternImpl != null )
               {
                  StringBuilder sb = new StringBuilder();
                  foreach( TempletError err in patternImpl.Errors )
                  {
                    sb.Append( err.Message );
                    sb.Append( '\n' );
                  }
                  string caption;
                  if( sb.Length > 0 )
                  {
                    caption = DPResources.GetString("$action_error");
                    MessageBox.Show( sb.ToString(), caption, MessageBoxButtons.OK, MessageBoxIcon.Error );
                  }
               }
            }
            return false;
         }
         return true;
      }
   }
}
