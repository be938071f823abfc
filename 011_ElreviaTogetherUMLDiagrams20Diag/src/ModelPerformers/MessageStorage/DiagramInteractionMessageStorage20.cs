/*
 * Keeps an in-memory cache of message endpoints shared through a lazily created static MStorage.
 * getMessage and getReturn build a key for a source entity with MStorageHelper, then return the
 * cached MSElement for that key or create one holding the source's uin and its destination uin.
 * The link performers read entries back with getByUIN and the delete performer removes them. A
 * separate list records bound uins.
 */
using System;
using System.Collections;
using System.Text;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Utils;
using static Elrevia.Together.DesignModel.DSModel.DSUtils;
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers.MessageStorage
{
	public class MessageStorageAccess
	{
		static MStorage myMStorage;
		public static MStorage Storage
		{
			get
			{
				// Created on first access; later callers get the same instance.
				if ( myMStorage == null )
				{
					myMStorage = new MStorage();
				}
				return myMStorage;
			}
		}
	}

	public class MSElement
	{
		private string mySource, myDestination;
		public MSElement( string sourceUIN, string destinationUIN )
		{
			mySource = sourceUIN;
			myDestination = destinationUIN;
		}

		public string getSource()
		{
			return mySource;
		}
		public string getDestination()
		{
			return myDestination;
		}
	}
	
	public class MStorage
	{
		Hashtable byUIN = new Hashtable();
		ArrayList binded = new ArrayList();
		
		/// <summary>
		/// Returns the cached element for the call key when present, so the destination is looked
		/// up once per key and later calls get the stored value.
		/// </summary>
		public MSElement getMessage( Entity source )
		{
			string uin = MStorageHelper.GetMessageUIN( source.getUniqueName().getUin(), "sd20_message" );
			if ( byUIN.Contains( uin ) )
			{
				return byUIN[uin] as MSElement;
			}
			string destinationUIN = InteractionModelHelper.GetMessageDestinationUIN( source );

			MSElement element = new MSElement( source.getUniqueName().getUin(), destinationUIN );
			byUIN[uin] = element;
			return element;
		}

		/// <summary>
		/// Same as getMessage but under the reply key; the destination still comes from
		/// GetMessageDestinationUIN.
		/// </summary>
		public MSElement getReturn( Entity source )
		{
			string uin = MStorageHelper.GetReturnUIN( source.getUniqueName().getUin(), "sd20_message" );
			if ( byUIN.Contains( uin ) )
			{
				return byUIN[uin] as MSElement;
			}
			string destinationUIN = InteractionModelHelper.GetMessageDestinationUIN( source );

			MSElement element = new MSElement( source.getUniqueName().getUin(), destinationUIN );
			byUIN[uin] = element;
			return element;
		}

		/// <summary>
		/// Duplicates are kept, and wasBinded only tests membership with a linear search of the
		/// list.
		/// </summary>
		public void bind(string uin)
		{
			binded.Add( uin );
		}

		public bool wasMessageBinded( string parentUIN )
		{
			return wasBinded( MStorageHelper.GetMessageUIN( parentUIN, "sd20_message" ) );
		}

		public bool wasReturnBinded( string parentUIN )
		{
			return wasBinded( MStorageHelper.GetReturnUIN( parentUIN, "sd20_message" ) );
		}

		public bool wasBinded( string uin )
		{
			return binded.Contains( uin );
		}

		/// <summary>
		/// Removing an absent key does nothing, and the binded list is left untouched.
		/// </summary>
		public void delete(string uin)
		{
			byUIN.Remove(uin);
		}

		/// <summary>
		/// Returns null when the uin has no entry, because the Hashtable indexer yields null for a
		/// missing key.
		/// </summary>
		public MSElement getByUIN( string uin )
		{
			return byUIN[uin] as MSElement;
		}
	}

	public class MStorageHelper
	{
		public static string GetMessageUIN( string parentUIN, string UIN_PREFIX)
		{
			return GetUIN( parentUIN, UIN_PREFIX, false );
		}

		public static string GetReturnUIN( string parentUIN, string UIN_PREFIX)
		{
			return GetUIN( parentUIN, UIN_PREFIX, true );
		}

		/// <summary>
		/// Builds the prefix, a call or reply marker, the length of the parenthesised externalized
		/// uin, and then that uin in parentheses. Prefix "sd20_message" with externalized uin "abc"
		/// gives "sd20_message|1|call|5(abc)", where 5 is 3 characters plus the two parentheses.
		/// </summary>
		public static string GetUIN( string parentUIN, 
			string UIN_PREFIX, bool forRet )
		{
			StringBuilder sb = new StringBuilder();
			IDSElement dsParent = 
				Elrevia.Together.DesignModel.DSModel.DesignModelAccess.Model.FindByUid( UinHelper.getUid( parentUIN ) );
			string externalReferencedUIN = UinHelper.getExternalizedReferencedUin( dsParent );
			sb.Append( UIN_PREFIX );
			if(!forRet)
			{
				sb.Append("|1|call|");
			}
			else
			{
				sb.Append("|1|reply|");
			}
			sb.Append( externalReferencedUIN.Length + 2 );
			sb.Append( "(" );
			sb.Append( externalReferencedUIN );
			sb.Append( ")" );
			return sb.ToString();
		}
	}
}
