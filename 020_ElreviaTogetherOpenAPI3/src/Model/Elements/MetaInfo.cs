namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>What the metamodel says of one metaclass in one language.</summary>
	public interface MetaInfo
	{
		string TheMetaclass { get; }

		string TheRegistrationClass { get; }

		string TheMetaFamily { get; }

		string TheMetaType { get; }

		bool IsInternal { get; }

		string TheMetaCategory { get; }

		string[] ChildNodes { get; }

		bool canHaveChildNode(string metaclass);

		string[] OutgoingLinks { get; }

		bool canBeLinkSource(string linkMetaclass);

		bool canBeLinked(string linkMetaclass, string metaclass);

		string[] getLinkDestinations(string linkMetaclass);

		string[] SelfLinks { get; }

		bool canBeSelfLinked(string linkMetaclass);

		string Language { get; }
	}
}
