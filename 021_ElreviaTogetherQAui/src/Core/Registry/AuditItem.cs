using System;
using System.Collections;
using com.elrevia.sapient.core;
namespace Elrevia.Together.QAui.Core.Registry
{
	/// <summary>
	/// This class provide the data for audit category and audit shortcut
	/// </summary>
	internal class AuditItem
	{
		/// <summary>
		/// constructor
		/// initalize members : parent,children
		/// </summary>
		/// <param name="objParent"></param>
		internal AuditItem ( AuditItem objParent )
		{
			m_objParent = objParent;
		}

		/// <summary>
		/// Builds the root folder from several registries, merging categories that share a name:
		/// the first registry's category becomes the child node, and later ones only add their
		/// language-supported descriptors to it.
		/// </summary>
		internal AuditItem ( AuditItem objParent , IAnalyzerRegistry[] registry , String lang , String platform )
		{
			m_objParent = objParent;
			m_objTag = registry;
			this.m_enType = AuditItemType.Folder;

			for ( int i = 0 ; i < registry.Length ; i++ )
			{
				foreach ( IAnalyzerCategory category in registry[i].Categories )
				{
					AuditItem same_category = null;

					// Each child's Tag is the IAnalyzerCategory it was built from, so names are
					// compared through the tag; the scan is linear in the number of categories
					// already added.
					for ( int j = 0 ; j < this.Count ; j++ )
					{
						String same_id = ( (IAnalyzerCategory) this[j].Tag ).Name;
						if ( category.Name.Equals(same_id) )
						{
							same_category = this[j];
							break;
						}
					}

					if ( same_category == null )
					{
						// A category with no descriptor for this language is dropped here, but a
						// later registry's category of the same name is then treated as new and
						// gets its own chance.
						AuditItem item = new AuditItem(this,category,lang,platform);
						// if there exists no analyzer in the category, don't add it
						if ( item.Count > 0 )
							this.Add(item);
					}
					else
					{
						foreach ( IAnalyzerDescriptor analyzer in category.getDescriptors(lang,platform))
						{
							AuditItem item = new AuditItem(same_category,analyzer);
							if ( item.SupportLanguage(lang) )
								same_category.Add(item);
						}
					}
				}
			}
			// Sorting happens once after every registry is merged, so merged descriptors end up
			// ordered too.
			sort();
		}

		private AuditItem ( AuditItem objParent , IAnalyzerCategory category, String lang , String platform)
		{
			m_objParent = objParent;
			m_objTag = category;
			m_sName = category.Name;
			this.m_enType = AuditItemType.Folder;
			m_sId = category.Id;

			foreach ( IAnalyzerDescriptor analyzer in category.getDescriptors(lang,platform) )
			{
				AuditItem item = new AuditItem(this, analyzer);
				if ( item.SupportLanguage(lang) )
					this.Add(item);
			}
		}

		private AuditItem ( AuditItem objParent , IAnalyzerDescriptor analyzer )
		{
			m_objParent = objParent;
			// Each shortcut works on a clone when Clone returns a descriptor, so edits to its
			// parameters do not reach the registry's own descriptor; otherwise the original is
			// used.
			IAnalyzerDescriptor newDescrtiptor=analyzer.Clone() as IAnalyzerDescriptor;
			if (newDescrtiptor!=null) 
				analyzer=newDescrtiptor;
			m_objTag = analyzer;
			m_sName = analyzer.Name;
			this.m_enType = AuditItemType.Shortcut;
			m_sId = analyzer.Id;
			IParameterRegistry pr = analyzer.ParameterRegistry;
			this.m_objParameters = new AuditParameters(pr);
		}

		/// <summary>
		/// update the audit item by using tag,
		/// </summary>
		public void UpdateFromTag()
		{
			IAnalyzerDescriptor analyzer = m_objTag as IAnalyzerDescriptor;
			if ( analyzer != null )
			{
				m_sName = analyzer.Name;
				this.m_enType = AuditItemType.Shortcut;
				m_sId = analyzer.Id;
				IParameterRegistry pr = analyzer.ParameterRegistry;
				this.m_objParameters = new AuditParameters(pr);
			}
		}

		//Recursive sort all children
		public void sort()
		{
			// A node with zero or one child needs no sort, and its children are then not visited
			// either.
			if ( Count <= 1 )
				return;
			for ( int i=0;i<Count;i++ )
				this[i].sort();
			m_arrChildren.Sort(new AuditItemComparer());
		}

		/// <summary>
		/// get set the name
		/// </summary>
		public String Name
		{
			get
			{
				return m_sName;
			}
			set
			{
				m_sName = value;
			}
		}
    
		/// <summary>
		/// get set the type
		/// </summary>
		public AuditItemType Type
		{
			get
			{
				return m_enType;
			}
			set
			{
				m_enType = value;
			}
		}		
		/// <summary>
		/// get set the ID of f node
		/// </summary>
		public String Id
		{
			get
			{
				return m_sId;
			}
			set
			{
				m_sId = value;
			}
		}
		/// <summary>
		/// get the parent 
		/// </summary>
		public AuditItem Parent
		{
			get
			{
				return m_objParent;
			}
		}
		/// <summary>
		/// get the count of children 
		/// </summary>
		public int Count
		{
			get
			{
				return m_arrChildren.Count;
			}
		}
		/// <summary>
		///  get set the audit parameters
		/// </summary>
		public AuditParameters Parameters
		{
			get
			{
				return m_objParameters;
			}
			set
			{
				m_objParameters = value;
			}
		}
		/// <summary>
		///  get the tag for the audit item
		/// </summary>
		public Object Tag
		{
			get
			{
				return this.m_objTag;
			}
		}

		/// <summary>
		/// get the child audit item
		/// </summary>
		/// <param name="nIndex"></param>
		/// <returns></returns>
		public AuditItem this[int nIndex]
		{
			get
			{
				return m_arrChildren[nIndex] as AuditItem;
			}
		}
    
		/// <summary>
		/// add chile to the audit item
		/// </summary>
		/// <param name="objChild"></param>
		public void Add ( AuditItem objChild )
		{
			m_arrChildren.Add(objChild);
		}

		/// <summary>
		/// get boolean result to check if the pointer language is supported by the audit item
		/// </summary>
		/// <param name="language"></param>
		/// <returns></returns>
		public bool SupportLanguage ( String language )
		{
			if (Type == AuditItemType.Folder)
				return true;
			if (this.Parameters != null)
			{
				for ( int i = 0 ; i < this.Parameters.Count ; i++ )
				{
					CommonParameter cparam = Parameters[i];
					if ("language".Equals(cparam.Name))
					{
						for (int j = 0 ; j < cparam.Count ; j++)
						{
							CommonParameter subparam = cparam[j];
							if (language.Equals(subparam.Name))
								return "true".Equals(subparam.Value);
						}
						return false;
					}
				}
			}
			return true;
		}

		private bool skuEnabled = true;
		internal bool SkuEnabled
		{
			get{ return this.skuEnabled; }
			set{ this.skuEnabled = value; }
		}

    
		/// <summary>
		/// get set boolean result to check if the audit item is enabled
		/// </summary>
		public bool Enabled
		{
			get
			{
				if ( !this.skuEnabled )
					return false;
				if ( this.Type == AuditItemType.Folder )
					return false;
				AuditParameters objparameters = this.Parameters;
				if ( objparameters != null )
				{
					for (int i = 0 ; i < objparameters.Count ; i++)
					{
						CommonParameter cparam = objparameters[i];
						if ("enabled".Equals(cparam.Name))
						{
							// Compared case-sensitively, so "True" reads as disabled.
							return cparam.Value.Equals("true");
						}						
					}
				}				
				return false;
			}
			set
			{
				if ( this.Type==AuditItemType.Folder )
					return;

				if ( this.Parameters != null )
				{
					for (int i = 0 ; i < this.Parameters.Count ; i++)
					{
						CommonParameter cparam = Parameters[i];
						if ("enabled".Equals(cparam.Name))
						{
							if ( value )
								cparam.Value="true";
							else
								cparam.Value="false";
							break;
						}						
					}
				}				
			}
		}
    
		#region ------------------------private members------------------------

		private String m_sName;
		private String m_sId;
		private AuditItemType m_enType;
		private AuditParameters m_objParameters;
		private AuditItem m_objParent = null;
		private Object m_objTag = null;
		private ArrayList m_arrChildren = new ArrayList();
    
		#endregion
    
	}
}
