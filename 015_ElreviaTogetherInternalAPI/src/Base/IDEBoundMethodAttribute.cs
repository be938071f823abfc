using System;

namespace Elrevia.Together.InternalAPI.Base
{
	/// <summary>
	/// Marks a method that is offered to the IDE under the given category.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class IDEBoundMethodAttribute : Attribute
	{
		public IDEBoundMethodAttribute(string category)
		{
			myCategory = category;
		}

		public string Category
		{
			get { return myCategory; }
		}

		public string Description
		{
			get { return myDescription; }
			set { myDescription = value; }
		}

		private string myCategory;
		private string myDescription;
	}
}
