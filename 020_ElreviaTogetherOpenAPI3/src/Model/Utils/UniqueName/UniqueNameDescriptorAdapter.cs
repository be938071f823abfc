using System;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Model.Utils.UniqueName
{
	/// <summary>
	/// UniqueName for references
	/// </summary>
	public class UniqueNameDescriptorAdapter : UniqueNameDescriptor, System.IComparable
	{
		/// <summary>
		/// Every instance compares equal, so sorting gives no ordering.
		/// </summary>
		public virtual int CompareTo(Object obj)
		{
			return 0;
		}

		#region UIN Prefix Constants

		public const string UIN_PREFIX_SOURCE = "source:";
		public const string UIN_PREFIX_PROJECT = "project:";
		public const string UIN_PREFIX_DESIGN = "design:";
		public const string UIN_PREFIX_REFERENCE = "ref:";
		public const string UIN_PREFIX_SD20_MESSAGE = "sd20_message";

		public const string UIN_DOMAIN_LINK = "link:";
		public const string UIN_DOMAIN_NODE = "node:";

		#endregion // UIN Prefix Constants

		public UniqueNameDescriptorAdapter(string sMetaclass, string sName)
		{
			// Nulls become empty strings, so getMetaclass and getName never return null for this
			// form.
			m_sMetaclass = (sMetaclass == null) ? "" : sMetaclass;
			m_sName = (sName == null) ? "" : sName;
			m_objOrigin = null;
		}

		public UniqueNameDescriptorAdapter(UniqueNameDescriptor objOrigin)
		{
			m_objOrigin = objOrigin;
			// Reference form: the UIN is the origin's UIN with "ref:" in front, for example "ref:"
			// followed by X.
			myUin = UIN_PREFIX_REFERENCE + objOrigin.getUin();
		}

		/// <summary>
		/// Seeded from the clock ticks cast down to int; it is shared by all instances and is not
		/// synchronised.
		/// </summary>
		private static System.Random myRand = new System.Random((int) System.Convert.ToInt64(System.DateTime.Now.Ticks));
		private string m_sMetaclass;
		private string m_sName;
		private UniqueNameDescriptor m_objOrigin;
		private string myUin;

		#region methods UniqueNameDescriptor
    
		/// <summary> Gets a major UIN (Unique Identifier Name) of metaelement to be assigned to
		/// a given CodeModelObject. If original UIN was provided by a last call of <code>setUin()</code> then
		/// it is returned. Otherwise an  UIN is created based on the object by
		/// the underlying MetaModelEngine (the same object will return the same UIN).</summary>
		/// <returns> Metaelement major UIN</returns>
		public virtual string getUin()
		{
			if (null == myUin)
			{
				// A UIN is generated lazily and then kept, so repeated calls return the same
				// value; random draws can repeat across instances.
				myUin = "U" + myRand.Next(213412412).ToString();
			}

			return myUin;
		}

		public virtual object getIdentityObject()
		{
			if (m_objOrigin != null)
			{
				return m_objOrigin.getIdentityObject();
			}

			return null;
		}

		public virtual object getIdentityObjectKey()
		{
			if (m_objOrigin != null)
			{
				return m_objOrigin.getIdentityObjectKey();
			}

			return null;
		}

		public virtual int getPriority()
		{
			return (100);
		}

		public override string ToString()
		{
			return ("UniqueNameDescriptorAdapter");
		}

		public virtual string getMetaclass()
		{
			if (m_objOrigin != null)
			{
				return (m_objOrigin.getMetaclass());
			}
			else
			{
				return (m_sMetaclass);
			}
		}

		public virtual string getName()
		{
			if (m_objOrigin != null)
			{
				return (m_objOrigin.getName());
			}
			else
			{
				return (m_sName);
			}
		}

		public virtual int getAutoSourceId()
		{
			return (-1);
		}

		public virtual void ClearUinCache()
		{
		}

		/// <summary>  Determines whether two UIN objects refer to the same model element. Method should not be 
		/// called directly when proper API is available. This method should not be overriden. 
		/// </summary>
		public override bool Equals(object obj)
		{
			UniqueNameDescriptorAdapter objUin2 = obj as UniqueNameDescriptorAdapter;
			// An instance equals itself; otherwise only reference-form adapters can compare equal,
			// and descriptors of a different type compare unequal.
			bool bRes = ReferenceEquals(this, obj) || (m_objOrigin != null && objUin2 != null && m_objOrigin.Equals(objUin2.m_objOrigin));

			return (bRes);
		}

		/// <summary>Returns the hash code number for an UNIQUE_NAME used by hash comparison
		///  algorithms for UNIQUE_NAMEs.</summary>
		/// <returns>The hash code number for an UNIQUE_NAME.</returns>
		public override int GetHashCode()
		{
			if (m_objOrigin == null)
			{
				// Without an origin the object's own hash is used, which fits Equals comparing
				// by identity in that case.
				return base.GetHashCode();
			}
			else
			{
				return m_objOrigin.GetHashCode();
			}
		}

		public virtual bool IsReference()
		{
			return (m_objOrigin != null);
		}

		public virtual String getLanguage()
		{
			return null;
		}

		public virtual String getParentUin()
		{
			return null;
		}

		public virtual String getElementKind()
		{
			return "model";
		}

		public virtual String getOriginUin()
		{
			return null;
		}

		public virtual bool isCompatibleWith(UniqueNameDescriptor parallelDescriptor)
		{
			return true;
		}

		#endregion methods UniqueNameDescriptor
	}
}
