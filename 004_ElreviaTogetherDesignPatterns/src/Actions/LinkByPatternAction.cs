/*
 * Adds a toolbox tool that links two model elements through a design pattern. While the user picks
 * the ends, CanAcceptSource and CanAcceptDestination check them against several rules. A source
 * must be a non-library, non-pattern entity whose meta info allows outgoing links, or a note or
 * image. The destination class must be a legal target of one of the subject's link kinds. The
 * pattern registry must also hold an enabled Link-category pattern for the diagram and shape
 * types. Enabling and applying the tool both require the pattern-apply license feature, and Apply
 * opens the pattern wizard for the Link category.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Actions.ToolBox;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry.Filters;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.DesignPatterns.Actions
{
   class LinkByPatternAction : BasePatternAction, IToolboxAction
   {
      internal LinkByPatternAction()
      {
         AbstractAction.ActionInitializer initializer = CreateInitializer();
         Initialize( initializer );
      }

      #region IToolboxAction Members

      public bool IsEnabled( IActionContext context )
      {
         return LicenseManagerAccess.LicenseManager.IsFeatureAllowed( "license.pattern.apply" );
      }

      #endregion

      /// <summary>
      /// Sources are rejected in this order: pattern objects themselves, library elements, entities
      /// whose meta info offers no outgoing link, and sources for which the registry has no enabled
      /// link pattern. Product is passed as null, so only the diagram and shape type narrow the
      /// registry lookup, and the language goes unused.
      /// </summary>
      public override bool CanAcceptSource(IActionContext context, Element participant)
      {
         string source = ModelSearchHelper.GetEntity( participant ).getPropertyValue("$registrationClass" );
         string diagram = context.DiagramRegistrationClass;
         if( "Pattern".Equals( source ) )
         {
            return false;
         }
         if( LibraryUtils.IsLibraryElement( participant ) )
         {
            return false;
         }
         if ( !checkSourceChild( ModelSearchHelper.GetEntity( participant ) ) )
         {
            return false;
         }
         if ( !checkContainer( diagram, source, null, ModelSearchHelper.GetEntity( participant ).getPropertyValue( "$language" ) ) )
         {
            return false;
         }
         return true;
      }

      public override bool CanAcceptDestination( IActionContext objContext, Element objParticipant )
      {
         // Without a subject, no destination is accepted.
         if( objContext.Subject != null )
         {
            // When the context carries a Destination reference, its entity supplies the target
            // class and the language. Otherwise the participant is the target and the language
            // comes from the subject's entity.
            Reference destReference = objContext.GetParameter( "Destination" ) as Reference;
            if( destReference != null && destReference.getEntity() != null )
            {
               string destination = destReference.getEntity().getPropertyValue( "$registrationClass" );
               string metaSource = objContext.SubjectRegistrationClass;
               if( checkDestinationChild( ModelSearchHelper.GetEntity( objContext.Subject ), destination ) && checkContainer( objContext.DiagramRegistrationClass, metaSource, destination, destReference.getEntity().getPropertyValue( "$language" ) ) )
               {
                  return true;
               }
            } 
            else if( objParticipant != null )
            {
               string product = objParticipant.getPropertyValue( "$registrationClass" );
               string destination = objContext.SubjectRegistrationClass;
               // In this branch the subject's class is passed as the source shape type and the
               // participant's class as the destination shape type.
               if( checkDestinationChild( ModelSearchHelper.GetEntity( objContext.Subject ), product ) && checkContainer( objContext.DiagramRegistrationClass, destination, product, ModelSearchHelper.GetEntity( objContext.Subject ).getPropertyValue( "$language" ) ) )
               {
                  return true;
               }
            }
         }
         return false;
      }

      public override bool CanApply(IActionContext context)
      {
         bool retVal = false;

         if( LicenseManagerAccess.LicenseManager.IsFeatureAllowed( "license.pattern.apply" )
             && base.CanApply( context ) )
         {
            Element subject = context.Subject;
            if( subject != null )
            {
               retVal = true;
            }
         }

         return retVal;
      }

      public override bool Apply(IActionContext context)
      {
	if( Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO )
            Tracer.Trace( Tracer.INFO, "CreateByPatternAction.DoApply", " Subj="+context.SubjectRegistrationClass );
         // CanApply is checked again here. On success the wizard runs for Link patterns and the
         // method returns true; nothing from the wizard is inspected.
         if ( CanApply(context) )
         {
            PatternManager.RunPatternWizard( context, PatternCategory.Link );
            return true;
         }
         else
         {
            return false;
         }
      }

      private AbstractAction.ActionInitializer CreateInitializer()
      {
         ActionUIDescriptor actionUiDescriptor
             = new ActionUIDescriptor( "$create", 986 );
         actionUiDescriptor.SetUIResourceImage( ActionUIResource.SmallImage, "tb_link_by_pattern16", ResProvider );
         actionUiDescriptor.SetUIResourceText( ActionUIResource.ToolboxTitle, "tb_text_link_by_pattern", ResProvider );
         actionUiDescriptor.SetUIResourceText( ActionUIResource.Description, "action_description_link_by_pattern", ResProvider );

         AbstractAction.ActionInitializer retVal
             = new AbstractAction.ActionInitializer( "$link_by_pattern", ActionKind.Link, actionUiDescriptor );
         retVal.UseAreas.Add( ActionUseArea.Toolbox );

         // Each diagram metaclass is added both as a diagram the tool appears on and as a subject,
         // so the tool applies on the diagram itself as well as on container nodes.
         foreach( string diagramType in MetaInfo.MetaInfoConverter.DiagramMetaclasses )
         {
            retVal.Diagrams.Add( diagramType );
            retVal.Subjects.Add( diagramType );
         }
         foreach ( string metaclass in MetaInfo.MetaInfoConverter.ContainerNodeMetaclasses )
         {
            retVal.Subjects.Add( metaclass );
         }

         return retVal;
      }

      /// <summary>
      /// Notes, image nodes and image points are accepted as sources outright. Any other entity
      /// needs at least one outgoing link kind in its meta info, and missing meta info means
      /// rejection.
      /// </summary>
      private bool checkSourceChild( Entity entity )
      {
         Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo info = ModelAccess.getInstance().getMetaInfo( entity );
         if ( info == null )
         {
            return false;
         }
         if( info.TheRegistrationClass == "Note")
         {
            return true;
         }
         if( info.TheRegistrationClass == "Image Node" || info.TheRegistrationClass == "Image Point" )
         {
            return true;
         }
         return info.OutgoingLinks != null && info.OutgoingLinks.Length > 0;
      }

      /// <summary>
      /// A note or image at either end is accepted before any link is examined. Example: if the
      /// subject's meta info lists an outgoing link kind whose destinations are {"Class",
      /// "Interface"}, a destination of "Interface" returns true on the inner match. A destination
      /// found under no link kind returns false.
      /// </summary>
      private bool checkDestinationChild( Entity entity, string destination )
      {
         Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo info = ModelAccess.getInstance().getMetaInfo( entity );
         if ( info == null )
         {
            return false;
         }
         if( info.TheRegistrationClass == "Note" || destination == "Note" )
         {
            return true;
         }
         if( info.TheRegistrationClass == "Image Node" || destination == "Image Node" || info.TheRegistrationClass == "Image Point" || destination == "Image Point" )
         {
            return true;
         }
         if ( info.OutgoingLinks == null || info.OutgoingLinks.Length == 0 )
         {
            return false;
         }
         for ( int i = 0; i < info.OutgoingLinks.Length; i++ )
         {
            string aLink = info.OutgoingLinks[i];
            string[] targets = info.getLinkDestinations( aLink );
            if ( targets != null && targets.Length > 0 )
            {
               for ( int j = 0; j < targets.Length; j++ )
               {
                  if( targets[j].Equals( destination ) )
                  {
                     return true;
                  }
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Builds a registry filter from whichever arguments are non-empty and asks whether any
      /// enabled Link pattern matches. The destination condition is added only when product is
      /// given, and it then carries meta, product and language together as one array.
      /// </summary>
      private bool checkContainer( string diagram, string meta, string product, string language )
      {
         PatternRegistryFilter filter = new PatternRegistryFilter();
         if ( diagram != null && diagram.Length > 0 )
         {
            filter.SetCondition( "diagram", diagram );
         }
         if ( meta != null && meta.Length > 0 )
         {
            filter.SetCondition( "shapetype", meta );
         }
         if ( product != null && product.Length > 0 )
         {
            filter.SetCondition( "destinationshapetype", new string[] { meta, product, language } );
         }
         filter.SetCondition( "enabled", true );
         filter.SetCondition( "category", PatternCategory.Link );
         return PatternRegistryAccess.PatternRegistry.HasItems( filter );
      }
   }
}
