/*
 * Orders dotted numeric strings such as "1.2.10" part by part as integers, so "1.2.10" sorts after
 * "1.2.9", not before it as plain string order would put it. When every shared part matches, the
 * one with more parts is greater, so "1.2" < "1.2.0". Both arguments must be strings, and each
 * part must parse as Int32.
 */
using System;
namespace Elrevia.Together.XMIExchange.util
{
	using Comparator = System.Collections.IComparer;
	
	using Tokenizer = SupportClass.Tokenizer;
	
	public class ComparatorSeq : Comparator
	{
		virtual public int Compare(System.Object o1, System.Object o2)
		{
			System.String s1 = (System.String) o1;
			System.String s2 = (System.String) o2;
			Tokenizer tok1 = new Tokenizer(s1, ".");
			Tokenizer tok2 = new Tokenizer(s2, ".");
			
			int ret = 0;
			while (tok1.HasMoreTokens() && tok2.HasMoreTokens() && ret == 0)
			{
				System.String part1 = tok1.NextToken();
				System.String part2 = tok2.NextToken();
				
				int i1 = System.Int32.Parse(part1);
				int i2 = System.Int32.Parse(part2);
				
				if (i1 != i2)
				{
					if (i1 > i2)
						ret = 1;
					else
						ret = - 1;
				}
			}
			
			if (ret == 0)
			{
				if (tok1.HasMoreTokens() && !tok2.HasMoreTokens())
				{
					// The first string is longer
					ret = 1;
				}
				if (!tok1.HasMoreTokens() && tok2.HasMoreTokens())
				{
					// The second string is longer
					ret = - 1;
				}
			}
			
			return ret;
		}
	}
}
