/*
 * Serves strings and objects from one assembly's resources for one culture, both fixed at
 * construction, by passing each lookup to an AsmResourcesCache. String lookups never return null.
 * Object lookups return null when the key is missing or the value is not of the requested type.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Core.Resources
{
	internal class ResProviderImpl : IResProvider
	{
		private const string LOAD_ERR_STRING="Error loading resource";

		#region Data members

		private AsmResourcesCache m_AsmResourcesCache;
		private CultureInfo m_CultureInfo;

		#endregion

		public ResProviderImpl ( Assembly objAssembly, CultureInfo objCultureInfo )
		{
			m_AsmResourcesCache=new AsmResourcesCache ( objAssembly );
			m_CultureInfo=objCultureInfo;
		}

		#region Public implementation

		/// <summary>
		/// Метод вернёт строку из связанных с сборкой ресурсов (*.resx и *.resources file).
		/// </summary>
		/// <param name="sKey">Наименование ресурса.</param>
		/// <returns>Строка найденная в соответствующих (Языку и Регионалу) ресурсах</returns>
		public string GetString ( string sKey )
		{
			string result=m_AsmResourcesCache.GetString ( sKey, m_CultureInfo );
			if ( result == null )
			{
				// A missing string becomes the error prefix, a space and the key, so key "Title"
				// yields "Error loading resource Title"; callers can test the result against
				// ErrorString.
				result = LOAD_ERR_STRING + " " + sKey;
			}
			return result;
		}

		public Object GetObject ( string sKey )
		{
			return m_AsmResourcesCache.GetObject ( sKey, m_CultureInfo );
		}

		public Bitmap GetBitmap ( string sKey )
		{
			// The as cast turns a value of another type into null instead of throwing.
			return m_AsmResourcesCache.GetObject ( sKey, m_CultureInfo ) as Bitmap;
		}

		public Icon GetIcon ( string sKey )
		{
			return m_AsmResourcesCache.GetObject ( sKey, m_CultureInfo ) as Icon;
		}

		public ImageList GetImageList ( string sKey )
		{
			return m_AsmResourcesCache.GetObject ( sKey, m_CultureInfo ) as ImageList;
		}

		public string ErrorString => LOAD_ERR_STRING;

		#endregion
	}
}
