namespace Branetec.Modeling.Formatter.Delphi
{
	/// <summary>
	/// Keyword ids of the property-declaration words, as the tokenizer gives them in Token.keyWord.
	/// </summary>
	public class LexerTokenType
	{
		public const int PROPERTY_KEYWORD = Token.PROPERTY;
		public const int READ_KEYWORD = Token.READ;
		public const int WRITE_KEYWORD = Token.WRITE;
		public const int STORED_KEYWORD = Token.STORED;
		public const int DEFAULT_KEYWORD = Token.DEFAULT;
		public const int INDEX_KEYWORD = Token.INDEX;
		public const int IMPLEMENTS_KEYWORD = Token.IMPLEMENTS;
		public const int PRIVATE = Token.PRIVATE;
		public const int PROTECTED = Token.PROTECTED;
	}
}
