/*
 * Runs the commit stages of a ModelTransaction. Process reports each modified reference collection
 * to the model's launcher and then sets IsChangesFinished. Finish deletes the registry item of
 * each deleted element the transaction holds.
 */
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.Model3.Elements;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using System;

namespace Elrevia.Together.Model3.Elements.Transaction
{
	internal class TransactionProcessor
	{
		#region Fields

		const int MaxWeight = 8;
		IModelEx myModel;

		#endregion Fields

		#region Constructors

		public TransactionProcessor( IModelEx model )
		{
			myModel = model;
		}
		#endregion Constructors

		#region Methods

		public void Process( ModelTransaction transaction )
		{
			try
			{
				// An exception is logged and rethrown, so IsChangesFinished stays unset.
				processModifiedReferenceCollections( transaction );
			}
			catch ( Exception ex )
			{
				GlobalLog.Instance.TraceException( "Model", this, ex );
				throw ex;
			}
			transaction.IsChangesFinished = true;
		}

		public void Finish( ModelTransaction transaction,  Elrevia.Together.Model3.Uniquename.IUINRegistry objRegistry)
		{
			// remove marked deleted elements from registry
			IElementEnumerator elementERum = transaction.GetDeletedElements();
			while ( elementERum.MoveNext() )
			{
				ElementImpl element = elementERum.CurrentElement as ElementImpl;
				// Elements that are not ElementImpl are skipped.
				if ( element != null )
					element.RegistryItem.Delete();
			}
		}

		#endregion

		#region Helpers

		void processModifiedReferenceCollections( ModelTransaction transaction )
		{
			IIdEnumerator refCollIdEnumerator = transaction.getModifiedReferenceCollections();
			while ( refCollIdEnumerator.MoveNext() )
			{
				try
				{
					int id = refCollIdEnumerator.CurrentId;
					ReferenceCollectionDelta deltaInfo = transaction.getReferenceCollectionDelta( id ) as ReferenceCollectionDelta;
					// Collections with a zero special count are skipped.
					if ( deltaInfo.getSpecialCount() == 0 )
						continue;
					ReferenceCollectionImpl refColl = deltaInfo.getReferenceCollection() as ReferenceCollectionImpl;

					if ( refColl != null && refColl.IsInitialized && !refColl.isDeleted() )
					{
						// A collection not yet loaded is reported only if it changed after
						// initialization; either way it is then marked loaded, so later changes
						// are reported.
						if ( refColl.IsLoaded || deltaInfo.getSpecialAfterInitCount() > 0 )
						{
							myModel.Launcher.RefCollectionModified( refColl, deltaInfo );
						}

						if ( !refColl.IsLoaded )
						{
							refColl.IsLoaded = true;
						}
					}
				}
				catch (Exception ex)
				{
					// A failure for one collection is logged and the loop goes on.
					GlobalLog.Instance.TraceException ( "Model", this, ex );
				}
				
			}
		}

		#endregion
	}
}
