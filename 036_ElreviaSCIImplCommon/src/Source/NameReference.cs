/*
 * Holds a reference to a type that is given only as name text, together with an owning object.
 * Both SciReference and SciObject are implemented explicitly, so their members can be reached only
 * through a variable of one of those interface types, or from inside the class through the two
 * private properties at the end. ReferenceText returns the name passed to the constructor.
 */
using System;


using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Common.Source
{
	internal class NameReference : SciReference, SciObject
	{
		private SciObject owner_;
		/// <summary>
		/// Name text exactly as passed to the constructor. It is not parsed or checked, so an empty
		/// or null name is kept as it is and later returned by ReferenceText.
		/// </summary>
		private string typeName_;
	
		#region Constructor

		/// <summary>
		/// Both arguments are stored without any validation.
		/// </summary>
		internal NameReference(SciObject owner, string typeName)
		{
			owner_ = owner;
			typeName_ = typeName;
		}
		
		#endregion

		#region SciReference Members

   		SciElement SciReference.ReferencedElement
		{
			get { throw new Exception("The method or operation is not implemented."); }
			set { throw new Exception("The method or operation is not implemented."); }
		}

		bool SciReference.CanSetReferencedElement(SciElement element)
		{
			throw new Exception("The method or operation is not implemented.");
		}

        string SciReference.ReferenceText
		{
			get 
			{ 
				// Returns the stored name unchanged. For example, a reference built with "Widget"
				// reports "Widget" here.
				return typeName_;
			}
			set { throw new Exception("The method or operation is not implemented."); }
		}

		bool SciReference.CanSetReferenceText(string text)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		SciObject SciReference.Owner
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		#endregion

		#region SciObject Members

		string SciObject.Language
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		SciProject SciObject.Project
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		SciFile SciObject.ContainingFile
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		SciScope SciObject.ContainingScope
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		SciTextPositions SciObject.Positions
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		string SciObject.GetText()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		bool SciObject.ReadOnly
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		SciUserData SciObject.UserData
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		SciObject SciObject.Copy()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		SciObject SciObject.Cut()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		bool SciObject.CanCut()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		void SciObject.Delete()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		bool SciObject.CanDelete()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		SciObject SciObject.Replace(SciObject newObj)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		bool SciObject.CanReplace(SciObject newObj)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		
		#endregion

		#region Private Properties
		
		/// <summary>
		/// The interface members are explicit, so code in this class cannot call them on this
		/// directly. These properties return this typed as the interface, so that it can.
		/// </summary>
		private SciReference AsSciReference
		{
			get
			{
				return this;
			}
		}
		
		private SciObject AsSciObject
		{
			get
			{
				return this;
			}
		}

		#endregion

	}
}
