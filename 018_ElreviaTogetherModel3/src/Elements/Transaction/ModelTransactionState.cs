/*
 * Lists transaction phases; NOT_RUNNING is an alias that shares Ready's value.
 */
namespace Elrevia.Together.Model3.Elements.Transaction
{
	internal enum ModelTransactionState
	{
		Ready,
		NOT_RUNNING = Ready,
		InTransaction,
		PostProcess
	}
}
