/*
 * Orders ModelTreeNode objects for sorting a tree in two ways: MetaclassComparer sorts by a
 * category weight, then by the "$registrationClass" property string, then by node text, while
 * NameComparer sorts by node text alone. Both treat any argument that is not a ModelTreeNode as
 * null, sort nulls before real nodes, and place ReferencedDllNode nodes after all other nodes,
 * calling two of them equal. MetaclassComparer catches any exception, traces it, and returns 0 for
 * that pair.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.InternalAPI.UI.Trees
{
	#region MetaclassComparer class

	class MetaclassComparer : IComparer
	{
		#region IComparer Members

		/// <summary>
		/// Whatever step throws, nResult keeps the value it had, normally 0, so the failing pair is
		/// reported as equal.
		/// </summary>
		public int Compare(object x, object y)
		{
			int nResult = 0;
			try 
			{
			ModelTreeNode mtn1 = x as ModelTreeNode;
			ModelTreeNode mtn2 = y as ModelTreeNode;
			
				if ((mtn1 == null) || (mtn2 == null))
				{
					if ((mtn1 == null) && (mtn2 == null))
					{
						nResult = 0;
					}
					else if (mtn2 == null)
					{
						nResult = 1;
					}
					else
					{
						nResult = -1;
					}
				}	
				else if ((mtn1.Kind == NodeKind.ReferencedDllNode) || (mtn2.Kind == NodeKind.ReferencedDllNode))
				{
					if ((mtn1.Kind == NodeKind.ReferencedDllNode) && (mtn2.Kind == NodeKind.ReferencedDllNode))
					{
						nResult = 0;
					}
					else if (mtn1.Kind == NodeKind.ReferencedDllNode)
					{
						nResult = 1;
					}
					else
					{
						nResult = -1;
					}
				} 
				else
				{
					Entity e1 = mtn1.ModelElementAsEntity;
					Entity e2 = mtn2.ModelElementAsEntity;
					string sMetaclass1 = ((PropertyMap)e1).getPropertyValue("$registrationClass");
					string sMetaclass2 = ((PropertyMap)e2).getPropertyValue("$registrationClass");
					
					MetaInfo mi1 = ModelAccess.getInstance().getMetaInfo(e1);
					MetaInfo mi2 = ModelAccess.getInstance().getMetaInfo(e2);
					
					// A lower weight sorts first, so a project (1) comes before a package (2), a
					// diagram (3), a node (4) and a link (5). Other categories weigh 0, and a
					// missing MetaInfo (-1) sorts ahead of everything.
					int nCat1 = this.GetCategoryWeight(mi1);
					int nCat2 = this.GetCategoryWeight(mi2);
					
					if (nCat1 == nCat2)
					{
						// Ties within a category fall back to the registration class, and only
						// then to the culture-sensitive comparison of the visible text.
						if (sMetaclass1 == sMetaclass2)
						{
							string s1 = mtn1.Node.Text;
							string s2 = mtn2.Node.Text;
							nResult = s1.CompareTo(s2);
						}
						else
						{
							nResult = sMetaclass1.CompareTo(sMetaclass2);
						}
					}
					else
					{
						// Only the sign is returned, never the difference between the weights.
						nResult = (nCat1 > nCat2) ? 1 : -1;
					}
				}
			} catch (Exception e) 
			{
				DebugMonitor.TraceException(this, e);
			}
			return nResult;
		}
		
		#endregion
		
		private int GetCategoryWeight(MetaInfo mi)
		{
			int nResult = 0;
			
			if (mi != null)
			{
				// The metaclass is checked before the category, so a Package weighs 2 whatever its
				// category is.
				if ("Package".Equals(mi.TheMetaclass))
				{
					nResult = 2;
				}
				else
				{
				   switch (mi.TheMetaCategory)
				   {
						case "Category_Project":	nResult = 1; break;
						case "Category_Node":		nResult = 4; break;
						case "Category_Link":		nResult = 5; break;
						case "Category_Diagram":	nResult = 3; break;
				   }
        		}
			}
			else
			{
				nResult = -1;
			}
			
			return nResult;
		}
	}

	#endregion

	#region NameComparer class
	
	class NameComparer : IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			int nResult = 0;
			
			ModelTreeNode mtn1 = x as ModelTreeNode;
			ModelTreeNode mtn2 = y as ModelTreeNode;
			
			if ((mtn1 == null) || (mtn2 == null))
			{
				if ((mtn1 == null) && (mtn2 == null))
				{
					nResult = 0;
				}
				else if (mtn2 == null)
				{
					nResult = 1;
				}
				else
				{
					nResult = -1;
				}
			}
			else if ((mtn1.Kind == NodeKind.ReferencedDllNode) || (mtn2.Kind == NodeKind.ReferencedDllNode))
			{
				if ((mtn1.Kind == NodeKind.ReferencedDllNode) && (mtn2.Kind == NodeKind.ReferencedDllNode))
				{
					nResult = 0;
				}
				else if (mtn1.Kind == NodeKind.ReferencedDllNode)
				{
					nResult = 1;
				}
				else
				{
					nResult = -1;
				}
			}
			else
			{
				// There is no try/catch here, so unlike MetaclassComparer any exception reaches
				// the caller.
				string sName1 = mtn1.Node.Text;
				string sName2 = mtn2.Node.Text;
				
				nResult = sName1.CompareTo(sName2);
			}
			
			return nResult;
			
		}
		
		#endregion
	}

	#endregion
}
