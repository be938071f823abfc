/*
 * Five view types numbered 0 to 4. The aliases ObjectMode and ModelView, declared between 2 and 3,
 * equal 1 and 2.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum ModelViewType
	{
		DiagramCentric = 0,
		ModelCentric = 1,
		ModelCentricSimplified = 2,
		ObjectMode = ModelCentric,
		ModelView = ModelCentricSimplified,
		forRequirements = 3,
		forUseCase = 4,
	}
}
