using System;
namespace Elrevia.Together.OpenAPI3.Notify
{
	/// <summary>
	/// Window even information.
	/// </summary>
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.Notify.WindowEventInfo']/doc/*"/>
	public class WindowEventInfo
	{
		private readonly string myFileName;

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.Notify.WindowEventInfo.#ctor(System.String)']/doc/*"/>
		public WindowEventInfo(string docFileName)
		{
			// The name is stored as given; it may be null or empty.
			myFileName = docFileName;
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.Notify.WindowEventInfo.FileName']/doc/*"/>
		public string FileName
		{
			get
			{
				return myFileName;
			}
		}
	}
}
