/*
 * Property, creation, linking and deletion performers for sequence-diagram lifelines and messages.
 * The lifeline performers read a lifeline's represents, type and part values either from the
 * connectable element it is linked to or from its own stored text. When set, they first try to
 * link to a connectable element and fall back to stored text, then clear cached properties and
 * refresh constraints. The message performers take a message's endpoints from the shared
 * MessageStorageAccess.Storage cache and remove its entry on delete. After a message is deleted,
 * its source entity is deleted too, and message property reads and writes are routed to that
 * source entity.
 */
using System;
using System.Text;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers.MessageStorage;
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
	internal class LifelineRepresentsPropertyPerformer : Elrevia.Together.ModelBasics.DesignPerformers.PropertiesPerformer
	{
		/// <summary>
		/// Shows the qualified name of the linked connectable element once represents was set. With
		/// no link it returns null rather than falling back to stored text, unlike the type and
		/// part performers.
		/// </summary>
		protected override string GetValue( Elrevia.Together.OpenAPI3.Model.Elements.Element  element, string  propName )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  ent = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity( element );
			if ( Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.RepresentsWasSet( ent ) )
			{
				Elrevia.Together.OpenAPI3.Model.Elements.Entity  connectableElement =
					Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.GetConnectableElement( ent );
				return ( ( Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap )connectableElement ).getPropertyValue(
					"$qualified_name" );
			}
			return null;
		}
		/// <summary>
		/// Tries to resolve propValue to a connectable element and link the lifeline to it. Only a
		/// successful link clears the whole property cache (null name); constraints are refreshed
		/// either way. Returns null, so no stored property is produced for represents.
		/// </summary>
		protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue( 
			Elrevia.Together.OpenAPI3.Model.Elements.Element  element, string  propName, string  propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element  template )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  ent = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity( element );
			bool  res = 
				Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.SetLinkToConnectableElement( ent, propValue );
			if ( res )
			{
				((Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache)element).ClearPropertyCache(null, true);
			}

			Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.UpdateConstraints( ent );
			return null;
		}
	}
internal class LifelineTypePropertyPerformer : Elrevia.Together.ModelBasics.DesignPerformers.PropertiesPerformer
	{
		/// <summary>
		/// When the lifeline is typed or represents something, the type comes from the model and is
		/// shown by qualified name, or null if GetType finds none. Otherwise the stored text is
		/// normalised: surrounding spaces and single quotes are stripped and the rest is re-quoted,
		/// so " 'Order' " becomes "'Order'". Text that trims to nothing comes back as an empty
		/// string, not null.
		/// </summary>
		protected override string GetValue( Elrevia.Together.OpenAPI3.Model.Elements.Element  element, string  propName )
		{
			string  propValue = null;
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  ent = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity( element );

			if ( Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.TypeWasSet( ent ) || 
				Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.RepresentsWasSet( ent ) )
			{
				Elrevia.Together.OpenAPI3.Model.Elements.Entity  type = Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.
					InteractionModelHelper.GetType( ent );
				if ( type != null )
				{
					propValue = ( ( Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap )type ).getPropertyValue(
						"$qualified_name" );
				}
			}
			else
			{
				propValue = base.GetValue( element, propName );
				if ( propValue != null )
				{
					propValue = propValue.Trim( new char[]{' ', '\''} );
					if ( propValue.Length > 0 )
					{						
						StringBuilder sb = new StringBuilder();
						sb.Append( "'" ).Append( propValue ).Append( "'" );						
						propValue = sb.ToString();
					}
				}
			}
			return propValue;
		}

		/// <summary>
		/// Clearing the type (null or blank value) is refused unless connectableElementName has
		/// non-blank text. Any change is refused once represents was set, because GetValue then
		/// takes the type from the linked element.
		/// </summary>
		protected override bool CanSetValue( Elrevia.Together.OpenAPI3.Model.Elements.Element  element, string  propName, 
			string  propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element  template )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  ent = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity( element );
			if ( propValue == null || propValue.Trim().Length == 0 )
			{
				string  cet = ( ( Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap )ent ).getPropertyValue(
					"connectableElementName" );
				if ( cet == null || cet.Trim().Length == 0 )
				{
					return false;
				}
			}
			if ( Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.RepresentsWasSet( ent ) )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// If propValue names a connectable element, the lifeline is linked to it and the stored
		/// text is cleared by passing null, leaving the link as the only record. Otherwise the text
		/// is stored and that property returned. The cached _connectableElementType is dropped in
		/// both cases before constraints are updated.
		/// </summary>
		protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue( 
			Elrevia.Together.OpenAPI3.Model.Elements.Element  element, string  propName, 
			string  propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element  template )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Property  ret = null;
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  ent = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity( element );

			bool  res = Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.SetLinkToConnectableElement( 
				ent, propValue );
			if ( !res )
			{
				ret = base.SetValue( element, propName, propValue, template );
			}
			else
			{
				base.SetValue( element, propName, null, template );
			}
			((Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache)element).ClearPropertyCache("_connectableElementType", true);

			Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.UpdateConstraints( ent );
			return ret;
		}
	}
internal class LifelinePartPropertyPerformer : Elrevia.Together.ModelBasics.DesignPerformers.PropertiesPerformer
	{
		/// <summary>
		/// With represents set, the part shown is the linked element's simple $name, not its
		/// qualified name. Otherwise the stored text is returned unchanged.
		/// </summary>
		protected override string GetValue( Elrevia.Together.OpenAPI3.Model.Elements.Element  element, string  propName )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  ent = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity( element );
			if ( Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.RepresentsWasSet( ent ) )
			{
				Elrevia.Together.OpenAPI3.Model.Elements.Entity  connectableElement =
					Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.GetConnectableElement( ent );
				return ( ( Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap )connectableElement ).getPropertyValue(
					"$name");
			}
			return base.GetValue( element, propName );
		}

		/// <summary>
		/// Mirrors the type check with the roles swapped: clearing the part is refused unless
		/// _connectableElementType has non-blank text. Every change is refused once represents was
		/// set.
		/// </summary>
		protected override bool CanSetValue( Elrevia.Together.OpenAPI3.Model.Elements.Element  element, string  propName, 
			string  propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  ent = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity( element );
			if ( propValue == null || propValue.Trim().Length == 0 )
			{
				string  cet = ( ( Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap )ent ).getPropertyValue(
					"_connectableElementType" );
				if ( cet == null || cet.Trim().Length == 0 )
				{
					return false;
				}
			}
			if ( Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.RepresentsWasSet( ent ) )
			{
				return false;
			}
			return true;
		}
	}
public class LifelineReferenceCreatePerformer : Elrevia.Together.ModelBasics.DesignPerformers.ReferenceCreatePerformer
	{
		/// <summary>
		/// A lifeline reference may be created only when the base checks pass and the container is
		/// registered as SD20_Interaction. Its entity must also be the same object, compared by
		/// reference, that GetInteraction finds for refCollection.
		/// </summary>
		protected override bool CanCreate( Elrevia.Together.OpenAPI3.Model.Elements.Entity  origin, 
			Elrevia.Together.OpenAPI3.Model.Elements.Reference  container, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection  refCollection, 
			Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap  template )
		{
			if ( !base.CanCreate( origin, container, refCollection, template ) )
			{
				return false;
			}
			if ( ! "SD20_Interaction".Equals( container.getMetaInfo().TheRegistrationClass ) )
			{
				return false;
			}
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  interaction = 
				Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.GetInteraction( refCollection );
			if ( container.getEntity() != interaction ) 
			{
				return false;
			}
			return true;
		}
	}
public class MessageDeletePerformer : Elrevia.Together.ModelBasics.BasicPerformers.BasicDeletePerformer
	{
		/// <summary>
		/// Only drops the message's cached endpoints from the shared storage, keyed by the
		/// message's own uin. It does not call the base delete and always reports success.
		/// </summary>
		protected override bool Delete( Elrevia.Together.OpenAPI3.Model.Elements.Entity  message )
		{
			Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers.MessageStorage.MessageStorageAccess.Storage.
				delete( message.getUniqueName().getUin() );
			return true;
		}
	}
public class MessageLinkPerformer : Elrevia.Together.ModelBasics.BasicPerformers.BasicLinkPerformer
	{
		/// <summary>
		/// Endpoints come from the storage entry rather than the model, so a message whose uin has
		/// no entry yields null here and in GetDestination.
		/// </summary>
		protected override string GetSource( Elrevia.Together.OpenAPI3.Model.Elements.Element  link )
		{
			MSElement element = 
				Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers.MessageStorage.MessageStorageAccess.Storage.getByUIN( 
				link.getUniqueName().getUin() );
			if ( element != null )
			{
				return element.getSource();
			}
			return null;
		}

		protected override string GetDestination( Elrevia.Together.OpenAPI3.Model.Elements.Element  link )
		{
			MSElement element = 
				Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers.MessageStorage.MessageStorageAccess.Storage.getByUIN( 
				link.getUniqueName().getUin() );
			if ( element != null )
			{
				return element.getDestination();
			}
			return null;
		}

		/// <summary>
		/// Always false: a message's source and destination cannot be changed through this
		/// performer.
		/// </summary>
		protected override bool CanSetParticipants( Elrevia.Together.OpenAPI3.Model.Elements.Entity  link, 
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  newSource, Elrevia.Together.OpenAPI3.Model.Elements.Entity  newDest )
		{
			return false;
		}
	}
public class MessagePostDeletePerformer : Elrevia.Together.ModelBasics.BasicPerformers.BasicPostDeletePerformer
	{
		/// <summary>
		/// Runs after a message is deleted and also deletes the entity at its source end, unless
		/// that entity is missing or already deleted. The deleted_by_message flag is set first, so
		/// it is already present when delete() runs.
		/// </summary>
		protected override void PostDelete( Elrevia.Together.OpenAPI3.Model.Elements.Entity  message )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  ent = ( ( Elrevia.Together.OpenAPI3.Model.Elements.Link )message ).Source as 
				Elrevia.Together.OpenAPI3.Model.Elements.Entity ;
			if ( ent != null && !ent.isDeleted() )
			{
				ent.setObjectPropertyValue( "deleted_by_message", true );
				ent.delete();
			}
		}
	}
internal class MessagePropertyPerformer : Elrevia.Together.ModelBasics.DesignPerformers.PropertiesPerformer
	{
		/// <summary>
		/// Message properties live on the source entity. Reads return the source's value for the
		/// same name, without the trimming applied on writes.
		/// </summary>
		protected override string GetValue( Elrevia.Together.OpenAPI3.Model.Elements.Element  element, string  propName )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  ent =
				Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity( element );
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  source =
				( ( Elrevia.Together.OpenAPI3.Model.Elements.Link )ent ).Source as Elrevia.Together.OpenAPI3.Model.Elements.Entity ;
			return ( ( Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap )source ).getPropertyValue( propName );
		}

		/// <summary>
		/// Asks the source entity, passing the value in the same corrected form that SetValue will
		/// write.
		/// </summary>
		protected override bool CanSetValue( Elrevia.Together.OpenAPI3.Model.Elements.Element  element, string  sPropertyName, 
			string  propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  ent = 
				Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity( element );
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  source = 
				( ( Elrevia.Together.OpenAPI3.Model.Elements.Link )ent ).Source as Elrevia.Together.OpenAPI3.Model.Elements.Entity ;
			return source.canSetPropertyValue( sPropertyName, correctValue( propValue ), template );
		}

		/// <summary>
		/// Writes the corrected value onto the source, then drops the message element's cached
		/// entry for that one property.
		/// </summary>
		protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue( Elrevia.Together.OpenAPI3.Model.Elements.Element  element, 
			string  propName, string  propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element  template )
		{
			propValue = correctValue( propValue );
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  ent = 
				Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity( element );
			Elrevia.Together.OpenAPI3.Model.Elements.Entity  source =
				( ( Elrevia.Together.OpenAPI3.Model.Elements.Link )ent ).Source as Elrevia.Together.OpenAPI3.Model.Elements.Entity ;
			Elrevia.Together.OpenAPI3.Model.Elements.Property  prop = source.setPropertyValue( propName, propValue, template );
			((Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache)element).ClearPropertyCache(propName, true);
			return prop;
		}

		/// <summary>
		/// Blank or whitespace-only input becomes null and anything else is trimmed: "  foo " gives
		/// "foo", while "   " gives null.
		/// </summary>
		private string correctValue( string  value )
		{
			if ( value == null || value.Trim().Length == 0 )
			{
				return null;
			}
			return value.Trim();
		}
	}
}
