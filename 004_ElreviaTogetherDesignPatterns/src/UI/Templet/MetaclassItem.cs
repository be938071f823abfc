/*
 * Pairs display text with a metaclass string. ToString gives only the text, while Metaclass
 * carries the value.
 */
namespace Elrevia.Together.DesignPatterns.UI.Templet
{
	internal class MetaclassItem
	{
		private string m_sText;
		private string m_sMetaclass;

		internal MetaclassItem(string text, string metaclass)
		{
			this.m_sText = text;
			this.m_sMetaclass = metaclass;
		}

		public override string ToString()
		{
			return this.m_sText;
		}

		internal string Metaclass
		{
			get	{ return this.m_sMetaclass; }
		}
	}
}
