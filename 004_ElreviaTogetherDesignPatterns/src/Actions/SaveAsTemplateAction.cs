/*
 * Adds a popup command that saves the selected model elements as a pattern template. CanApply
 * walks every subject and rejects pattern links, library elements, metaclasses that patterns
 * cannot create, and imported references the diagram cannot hold. It counts the remaining subjects
 * as nodes or links. Apply itself does nothing, and the template wizard opens afterwards in
 * PostApply.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.OpenAPI3.DesignPatterns.Templet;
using Elrevia.Together.DesignPatterns.MetaInfo;
using System.Collections.Specialized;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.DesignPatterns.Core.Templet.Compiler;

namespace Elrevia.Together.DesignPatterns.Actions
{
   class SaveAsTemplateAction : BasePatternAction
   {
      public SaveAsTemplateAction()
      {
         ActionInitializer initializer = CreateInitializer();
         Initialize( initializer );
      }

      /// <summary>
      /// Lets the command run on a multi-element selection; CanApply then enumerates every subject.
      /// </summary>
      public override bool CanProcessSeveralSubjects
      {
         get
         {
            return true;
         }
      }

      private AbstractAction.ActionInitializer CreateInitializer()
      {
         AbstractAction.ActionInitializer retVal
            = new AbstractAction.ActionInitializer();

         ActionUIDescriptor actionUiDescriptor 
            = new ActionUIDescriptor( "$patterns", 35 );
         actionUiDescriptor.SetUIResourceText( ActionUIResource.Title, "dcm_text_save_as_template", ResProvider );
         actionUiDescriptor.SetUIResourceImage( ActionUIResource.MenuImage, "mn_pattern_save", ResProvider );

         retVal.UIDescriptor = actionUiDescriptor;
         retVal.Id = "$save_as_template";
         retVal.Kind = ActionKind.Create;
         retVal.UseAreas.Add( ActionUseArea.Popup );

         // Diagram kinds and subject kinds both come from the pattern meta info. A metaclass
         // flagged as a diagram becomes an allowed diagram, one flagged as savable becomes an
         // allowed subject, and one can be both.
         foreach ( IPatternMetaMetaclass info in MetaInfoConverter.PatternMetaInfo )
         {
            if ( info.IsDiagram )
            {
               retVal.Diagrams.Add( info.Metaclass );
            }
            if ( info.MayBeSavedAsPattern )
            {
               retVal.Subjects.Add( info.Metaclass );
            }
         }

         return retVal;
      }

      /// <summary>
      /// Apply makes no change and reports success; the wizard is opened from PostApply.
      /// </summary>
      public override bool Apply( IActionContext context )
      {
         return true;
      }

      public override void PostApply( IActionContext context )
      {
	if( Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO )
            Tracer.Trace( Tracer.INFO, "SaveAsTemplateAction.PostApply", " Subj="+context.SubjectRegistrationClass );
          PatternManager.RunCreateTempletWizard( context );
      }

      public override bool IsApplicable(IActionContext context)
      {
         if ( !base.IsApplicable( context ) )
         {
            return false;
         }

         // Without a diagram this check is skipped. With one, the diagram's registration class
         // must appear among the diagram metaclasses, compared by exact string equality.
         if ( context.Diagram != null )
         {
            bool found = false;

            StringEnumerator enumerator = GetDiagramMetaclasses();
            while ( enumerator.MoveNext() )
            {
               if ( enumerator.Current.Equals( context.DiagramRegistrationClass ) )
               {
                  found = true;
                  break;
               }
            }
            if ( !found )
            {
               return false;
            }
         }

         return true;
      }

      public override bool CanApply(IActionContext context)
      {
        if ( !base.CanApply( context )
                || !LicenseManagerAccess.LicenseManager.IsFeatureAllowed( "license.pattern.save" ) )
        {
            return false;
        }

        int countNodes = 0;
        int countLinks = 0;
        IElementEnumerator enumerator = context.GetSubjects();
        while ( enumerator.MoveNext() )
        {
            Element element = enumerator.CurrentElement;
            Entity entity = ModelSearchHelper.GetEntity( element );
            // Subjects that resolve to no entity are skipped and counted neither way.
            if ( entity != null )
            {
                // An imported reference must name a metaclass that the current diagram may create
                // as a child. A VetoException from that query also counts as refusal.
                if ( element is Reference )
                {
                    Reference reference = element as Reference;
                    if ( bool.TrueString.Equals(reference.getPropertyValue( "$imported" ))) 
                    {
                        try
                        {
                            if ( !context.Diagram.canCreateChildEntity( entity.getPropertyValue( "$registrationClass" ), null ) )
                            {
                                return false;
                            }
                        }
                        catch ( VetoException )
                        {
                            return false;
                        }
                    }
                }

                string registrationClass = entity.getPropertyValue("$registrationClass") ;
                // Pattern objects can be saved only when debug tracing is on, and pattern links
                // never can.
                if ( "Pattern".Equals( registrationClass ) && !Tracer.Debug )
                {
                    return false;
                }
                if ( "DesignPatternLink".Equals( registrationClass ) )
                {
                    return false;
                }
	        // Each remaining subject must be a metaclass that patterns create, and not a library
	        // element, before it is counted.
	        if ( !MetaInfo.MetaInfoConverter.CreatedMetaclasses.Contains( registrationClass ) )
                {
                    return false;
                }
                if( Elrevia.Together.InternalAPI.Util.LibraryUtils.IsLibraryElement( entity ) )
                {
                       return false;
                }
                if ( CompilerTables.IsLinkMetaclass( registrationClass ) )
                {
                    countLinks++;
                }
                else
                {
                    countNodes++;
                }
            }
        }

        // Example: 0 nodes with 1 link passes, and 0 nodes with 2 links fails. 3 nodes pass with
        // any number of links. An empty selection gives 0 and 0 and fails.
        if ( countNodes == 0 && countLinks != 1 )
        {
            return false;
        }

        return true;
      }
   }
}
