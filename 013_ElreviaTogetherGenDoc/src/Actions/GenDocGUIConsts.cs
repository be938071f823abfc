/*
 * Holds string constants for the documentation-generation action: its action identifier, its group
 * identifier and the key of its menu text.
 */
namespace Elrevia.Together.GenDoc.Actions
{
	public struct GenDocActionConsts
	{
		public const string GEN_DOC = "$generate_documentation";
	}
	
	public struct GenDocActionGroup
	{
		public const string GEN_DOC	= "$gen_doc_group";
	}

	internal struct GenDocItemText
	{
		public const string GEN_DOC	= "menu_text_generate_documentation";
	}
}
