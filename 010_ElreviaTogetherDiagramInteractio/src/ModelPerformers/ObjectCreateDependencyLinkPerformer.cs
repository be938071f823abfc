/*
 * Guards and finishes the creation of dependency links under an interaction object. CanCreate
 * refuses a second non-deleted "Dependency Link" with the same source and destination ids, unless
 * the template carries "ElementProperties". BeforeCommit, for a link that ActionUtil recognizes as
 * an instantiates link, deletes the parent's other instantiates links and records the instantiated
 * class on the template and on the parent.
 */
using System;

using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	internal class ObjectCreateDependencyLinkPerformer : DMCreateLinkPerformer
	{
		protected override bool CanCreate ( Entity parent, string childMetaclass, Entity template, Entity source, Entity destination )
		{
			bool result = base.CanCreate( parent, childMetaclass, template, source, destination );

			// Templates carrying "ElementProperties" skip the duplicate check and keep the base
			// result.
			if ( template != null && template.getObjectPropertyValue( "ElementProperties" ) != null )
				return result;

			if (result && destination != null)
			{
				EntityEnumeration enumChild = parent.children();
				while ( enumChild.hasMoreElements() )
				{
					Entity child = enumChild.next();
					if ( !child.isDeleted() && "Dependency Link".Equals(child.getUniqueName().getMetaclass()))
					{
						int sourceId = -1;
						int destinationId = -1;
						// ResolveParticipants fills both ids by ref, and an existing link whose
						// ids equal the requested source and destination makes this creation a
						// duplicate.
						ActionUtil.ResolveParticipants( child, ref sourceId, ref destinationId );
						if (sourceId == source.getUniqueName().getID() &&
							destinationId == destination.getUniqueName().getID())
						{
							result = false;
							break;
						}
					}
				}
			}

			return result;
		}

		protected override void BeforeCommit ( Entity newEntity, Entity template )
		{
			base.BeforeCommit( newEntity, template );
			Entity parent = newEntity.getParent();
			//handling instantiates link
			if ( ActionUtil.CheckInstantiatesLink( newEntity ) )
			{
				Element instClass = newEntity.Destination;
				// The new link's own id is passed so that it survives the sweep, which leaves the
				// object with a single instantiates link.
				DeleteOldDependencyLinks(parent, newEntity.getUniqueName().getID());
				// A DONT_SET_INSTANTIATE marker on the template suppresses recording; otherwise
				// the class goes into DEP_LINK_SUPPLIER and its qualified name into the parent's
				// "$Instantiates", and a veto is swallowed.
				if ( template != null && template.getObjectPropertyValue( ObjectPropertyPerformer.DONT_SET_INSTANTIATE ) == null)
				{
					try
					{
						template.setObjectPropertyValue( ObjectPropertyPerformer.DEP_LINK_SUPPLIER, instClass );

						((OpenAPI3.Model.Elements.PropertyMap) parent).setPropertyValue("$Instantiates",instClass.getPropertyValue("$qualified_name"));
					}
					catch ( VetoException ) {}
				}
			}
		}

		private void DeleteOldDependencyLinks( Entity entity, int nNewLinkId )
		{
			if (entity == null)
				return;
			
			EntityEnumeration enumEntityChildThis = entity.children();
			while (enumEntityChildThis.hasMoreElements())
			{
				Entity child = enumEntityChildThis.next();
				if (!child.isDeleted() && child.getUniqueName().getID() != nNewLinkId &&
					"Dependency Link".Equals(child.getUniqueName().getMetaclass()) &&
					ActionUtil.CheckInstantiatesLink( child ) )
				{
					child.delete();
				}
			}
		}
	}
}
