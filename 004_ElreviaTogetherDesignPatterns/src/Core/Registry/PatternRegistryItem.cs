/*
 * Represents one registered pattern: its identity, parent UPID, descriptive fields, the
 * metaclasses it applies to or creates, and a bitmask of status flags. SetProperties fills the
 * item from a string-keyed hashtable, and GetProperties writes it back under the same keys. Enums
 * and booleans pass through DataConverter, and metaclass sets pass through comma-separated text.
 * The three metaclass tables drive IsSupportedDiagram, IsSupportedShapetype and
 * IsCreatedShapetype, each with its own rule for an empty table. GetPattern turns the item into an
 * open API pattern through PatternManager.
 */
using System.Collections;
using System.ComponentModel;
using System.Text;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.Core.Globalization;
using OtaPatterns = Elrevia.Together.OpenAPI3.DesignPatterns;

namespace Elrevia.Together.DesignPatterns.Core.Registry
{
	internal class PatternRegistryItem: GlobalizedObject, IPatternRegistryItem
	{
		/// <summary>
		/// Registry that owns this item, set once in the constructor and returned by Registry.
		/// </summary>
		private readonly IPatternRegistry _registry;
		private PatternGoal 		m_enGoal	=PatternGoal.USER;
		private bool				m_blnDefault = false;
		/// <summary>
		/// Bitmask of PatternStatus flags, changed only through StatusOn and StatusOff.
		/// </summary>
		private int					m_nStatus = 0;

		private string				m_sUpid	="";
		private string				m_sParentUpid="";
		private string				m_sName	="";
		private string				m_sDescription="";
		private string				m_sPath	="";
		private PatternType 		m_enType		   =PatternType.CodePattern;
		private PatternCategory		m_enCategory	   =PatternCategory.Class;
		private string				m_sLanguage = "";
		private bool				m_blnEnabled = true;
		/// <summary>
		/// These three tables act as sets: each key is a metaclass name stored as its own value,
		/// filled from comma-separated text by TextChain2Table.
		/// </summary>
		private Hashtable			m_htDiagrams		=new Hashtable();
		private Hashtable			m_htShapetypes		=new Hashtable();
		private Hashtable			m_htCreated			=new Hashtable();

		public PatternRegistryItem(IPatternRegistry registry)
		{
			_registry = registry;
		}

// ===============================================================
// public section
//
		[Category("General")]
		public string Name
		{
			get
			{
				return m_sName;
			}
		}

		[Browsable(false)]
		public string Description
		{
			get
			{
				return m_sDescription;
			}
		}

		[Category("General")]
		public PatternGoal Goal
		{
			get
			{
				return m_enGoal;
			}
		}

		[Category("General")]
		public PatternType Type
		{
			get
			{
				return m_enType;
			}
		}

		[Category("General")]
		public PatternCategory Category
		{
			get
			{
				return m_enCategory;
			}
		}

		[Category("General")]
		public string Language
		{
			get
			{
				return m_sLanguage;
			}
		}

		public IPatternRegistry Registry
		{
			get
			{
				return _registry;
			}
		}

		// test, if pattern's language support language
		public bool IsSupportLanguage(string language)
		{
			// An empty language list supports every language; otherwise this is a substring test,
			// so "csharp,java" supports "java".
			return ((m_sLanguage.Length == 0) || (m_sLanguage.IndexOf(language) >= 0));
		}

		[Category("General")]
		public string UPID
		{
			get
			{
				return m_sUpid;
			}
		}

		[Category("General")]
		public string Parent
		{
			get
			{
				return m_sParentUpid;
			}
		}

		[Description("File name")]
		public string Path
		{
			get
			{
				return m_sPath;
			}
		}

		/// <summary>
		/// Returns true if the design pattern instance is language specific ie: 
		/// true if the language attribute is a non empty string.
		/// </summary>
		public bool IsLanguageSpecific
		{
			get
			{
				// Trims first, so a language made only of spaces does not count as specific.
				return m_sLanguage.Trim().Length > 0;
			}
		}

		/// <summary>
		/// If <code>true</code>, then this pattern instance is the default pattern comunicated
		/// in the metafile. Otherwise <code>false</code>.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				return m_blnDefault;
			}
		}

		public bool Enabled
		{
			get
			{
				return m_blnEnabled;
			}
		}

		[Browsable(false)]
		public int Status
		{
			get
			{
				return m_nStatus;
			}
		}
		
		///<summary>
		/// Returns true if pattern can be appliead to a given package type
		/// </summary>
		public bool IsSupportedDiagram( string sMetaclass )
		{
			bool blnRes = false;

			// With no diagram metaclasses, the pattern supports no diagram at all.
			if( m_htDiagrams.Count > 0 )
				blnRes = m_htDiagrams.ContainsKey( sMetaclass );
			
			return blnRes;
		}
		
		///<summary>
		/// Returns true if pattern can be appliead to a given shape type
		/// </summary>
		public bool IsSupportedShapetype( string sMetaclass )
		{
			bool blnRes;

			// When no shape types are given, the diagram metaclasses stand in for them.
			if( m_htShapetypes.Count > 0 )
				blnRes = m_htShapetypes.ContainsKey( sMetaclass );
			else
				blnRes = m_htDiagrams.ContainsKey( sMetaclass );

			return blnRes;
		}
		
		public bool IsCreatedShapetype( string sMetaclass )
		{
			bool blnRes = true;

			// With no created metaclasses listed, every metaclass counts as created.
			if( m_htCreated.Count > 0 )
				blnRes = m_htCreated.ContainsKey( sMetaclass );

			return blnRes;
		}

		[Description("Diagram Metaclasses")]
		public string Diagram
		{
			get
			{
				// Joins the keys with commas in hashtable order, which is not sorted; an empty
				// table gives an empty string.
				StringBuilder objChain = new StringBuilder();
				IDictionaryEnumerator objTableEnumerator = m_htDiagrams.GetEnumerator();
				while( objTableEnumerator.MoveNext() )
				{
					string sMetaclass = objTableEnumerator.Key as string;

					if( objChain.Length > 0 )
						objChain.Append( ",") ;

					objChain.Append( sMetaclass );
				}

				return objChain.ToString();
			}
		}

		[Description("Shape Types")]
		public string ShapeType
		{
			get
			{
				StringBuilder objChain = new StringBuilder();
				IDictionaryEnumerator objTableEnumerator = m_htShapetypes.GetEnumerator();
				while( objTableEnumerator.MoveNext() )
				{
					string sMetaclass = objTableEnumerator.Key as string;

					if( objChain.Length > 0 )
						objChain.Append( ",") ;

					objChain.Append( sMetaclass );
				}

				return objChain.ToString();
			}
		}

		[Description("Created Shape Types")]
		public string CreatedShapeType
		{
			get
			{
				StringBuilder objChain = new StringBuilder();
				IDictionaryEnumerator a_Enumerator = m_htCreated.GetEnumerator();
				for( ;a_Enumerator.MoveNext(); )
				{
					string sMetaclass = a_Enumerator.Key as string;

					if( objChain.Length > 0 )
						objChain.Append( ",") ;

					objChain.Append( sMetaclass );
				}

				return objChain.ToString();
			}
		}

// ===============================================================
// public methods
// 
		public OtaPatterns.IPattern GetPattern()
		{
			OtaPatterns.IPattern objPattern = PatternManager.GetPatternFromRegistryItem( this );
			return objPattern;
		}

// ===============================================================
// implemented section
//

		public override string GetPrefix()
		{
			return "$pattern_registry_item_";
		}

		public void GetProperties( Hashtable htReceiver )
		{
			// Hashtable.Add throws if a key is already present, so the receiver must not yet hold
			// any of these keys.
			htReceiver.Add( c_sUPID, m_sUpid );
			htReceiver.Add( c_sParentUPID, m_sParentUpid );
			htReceiver.Add( c_sNAME, m_sName );
			htReceiver.Add( c_sDESCRIPTION, m_sDescription );
			htReceiver.Add( c_sPATH, m_sPath );
			htReceiver.Add( c_sGOAL, DataConverter.PatternGoal2Str( m_enGoal ) );
			htReceiver.Add( c_sTYPE, DataConverter.PatternType2Str( m_enType ) );
			htReceiver.Add( c_sCATEGORY, DataConverter.PatternCategory2Str( m_enCategory ) );
			htReceiver.Add( c_sLANGUAGE, m_sLanguage );
			htReceiver.Add( c_sDEFAULT, DataConverter.Bool2Str( m_blnDefault ) );
			htReceiver.Add( c_sENABLED, DataConverter.Bool2Str( m_blnEnabled ) );
			htReceiver.Add( c_sDIAGRAM, Table2TextChain( m_htDiagrams) );
			htReceiver.Add( c_sSHAPETYPE, Table2TextChain( m_htShapetypes) );
			htReceiver.Add( c_sCREATED_SHAPETYPE, Table2TextChain( m_htCreated) );
		}

		public void SetProperties( Hashtable htSource )
		{
			// Absent keys read as empty strings, so a field missing from the source resets to
			// empty.
			m_sUpid = GetStringSafe( htSource, c_sUPID );
			m_sParentUpid = GetStringSafe( htSource, c_sParentUPID );
			m_sName = GetStringSafe( htSource, c_sNAME );
			m_sDescription = GetStringSafe( htSource, c_sDESCRIPTION );
			m_sPath = GetStringSafe( htSource, c_sPATH );
			m_enGoal = DataConverter.Str2PatternGoal( GetStringSafe( htSource, c_sGOAL ) );
			m_enType = DataConverter.Str2PatternType( GetStringSafe( htSource, c_sTYPE ) );
			m_enCategory = DataConverter.Str2PatternCategory( GetStringSafe( htSource, c_sCATEGORY ) );
			m_sLanguage = GetStringSafe( htSource, c_sLANGUAGE );
			m_blnDefault = DataConverter.Str2Bool( GetStringSafe( htSource, c_sDEFAULT ) );
			// Enabled keeps its current value, true by default, when the source has no enabled
			// entry or an empty one.
			string sEnabled = GetStringSafe( htSource, c_sENABLED );
			if (sEnabled.Length > 0)
				m_blnEnabled = DataConverter.Str2Bool(sEnabled);
			// The metaclass tables are added to rather than replaced, so entries from an earlier
			// call stay.
			TextChain2Table( GetStringSafe( htSource, c_sDIAGRAM ), m_htDiagrams );
			TextChain2Table( GetStringSafe( htSource, c_sSHAPETYPE ), m_htShapetypes );
			TextChain2Table( GetStringSafe( htSource, c_sCREATED_SHAPETYPE ), m_htCreated );
		}

		public void StatusOn( PatternStatus enFlag )
		{
			// Setting flag 4 on status 1 gives 5, and StatusOff with flag 4 then restores 1.
			m_nStatus |= (int)enFlag;
		}

		public void StatusOff( PatternStatus enFlag )
		{
			// Clears only the bits of the given flag; all other flags stay as they were.
			m_nStatus &= ~( (int)enFlag );
		}

		public bool HasStatus( PatternStatus enFlag )
		{
			// True when any bit of the given flag is set, so a flag combining several bits needs
			// only one of them.
			return( ( m_nStatus & (int)enFlag ) != (int)0 );
		}

// ===============================================================
// Private business
//

// ---------------------------------------------------------------
// External interface (HashTable) to local storage
//
		private string GetStringSafe( Hashtable htSource, string sKey )
		{
			// Starts empty so that a missing key yields an empty string rather than null.
			string result = "";
			object objValue = htSource[sKey];
			if( objValue != null )
			{
				result = objValue as string;
			}

			return result;
		}

		private string Table2TextChain( Hashtable htSource )
		{
			// Inverse of TextChain2Table: keys are joined by commas, so keys A and B give "A,B" or
			// "B,A" depending on hashtable order.
			string sChain = "";

			IDictionaryEnumerator objTableEnumerator = htSource.GetEnumerator();
			int nCount = 0;
			while( objTableEnumerator.MoveNext() )
			{
				string sValue = objTableEnumerator.Key as string;

				if( nCount > 0 )
					sChain += ",";

				sChain += sValue;
				nCount ++;
			}

			return sChain;
		}

		private void TextChain2Table( string sSource, Hashtable htOut )
		{
			// Splits on commas and trims each part; empty parts, as in "A,,B" or after a trailing
			// comma, are dropped.
			string[] arrItems = sSource.Split( new char[] {','} );
			for( int i = 0, n = arrItems.Length; i < n; i++ )
			{
				string sItem = arrItems[i].Trim();
				if( sItem.Length > 0 )
				{
					// Only names the templet compiler tables know as metaclasses are stored;
					// unknown ones are dropped, with a warning traced when debug tracing allows
					// warnings.
					if( Templet.Compiler.CompilerTables.GetTempletMetaclass( sItem ) == null )
					{
						if( ( Tracer.Debug) && ( Tracer.MIN_LEVEL >= Tracer.WARNING ) )
						{
							Tracer.Trace( Tracer.WARNING, "Cannot find element metaclass: " + sItem, "    Source: " + sSource );
						}
					}
					else
					{
						htOut[sItem] = sItem;
					}
				}
			}
		}

#region private constants
		/// <summary>
		/// Keys of the property hashtable shared by GetProperties and SetProperties; shape types
		/// are stored under containerMetaclasses and created ones under createdMetaclasses.
		/// </summary>
		private const string c_sUPID = "upid";
		private const string c_sParentUPID = "parent-upid";
		private const string c_sNAME = "name";
		private const string c_sDESCRIPTION = "description";
		private const string c_sPATH = "path";
		private const string c_sGOAL = "goal";
		private const string c_sTYPE = "type";
		private const string c_sCATEGORY = "category";
		private const string c_sDIAGRAM = "diagrams";
		private const string c_sDEFAULT = "default";
		private const string c_sSHAPETYPE = "containerMetaclasses";
		private const string c_sCREATED_SHAPETYPE = "createdMetaclasses";
		private const string c_sLANGUAGE = "language";
		private const string c_sENABLED = "enabled";
#endregion
	}
}
