/*
 * Derives the parent of a dot-separated qualified name by dropping its last segment.
 */
using System;
using Elrevia.Together.DesignModel.DSModel;
using System.Text;

namespace Elrevia.Together.DesignModel.DSModel.Impl	
{
    internal sealed class DSModelUtil
	{
        internal static string getParentQualifiedName(string qn)
		{
			string pqn = "";
			string[] qnElements = qn.Split(new char[] { '.' });	// Split by point		
			if(qnElements.Length > 0)
			{
				StringBuilder result = new StringBuilder();
				// Appends every segment but the last, with a dot only between them, so "a.b.c"
				// gives "a.b" and a name without dots gives an empty string.
				for(int i = 0; i < qnElements.Length - 1; i++)	// Only -1
				{
					result.Append(qnElements[i]);
					if(i + 1 < qnElements.Length - 1)
					{
						result.Append('.');
					}
				}							
				pqn = result.ToString();
			}
			return pqn;
        }
	}
}
