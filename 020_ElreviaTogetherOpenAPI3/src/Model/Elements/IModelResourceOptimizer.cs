namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>Lets a long run release the model elements it has finished with.</summary>
	public interface IModelResourceOptimizer
	{
		void Start(string processId);

		void Finish(string processId);

		void Release(string processId, Element element);
	}
}
