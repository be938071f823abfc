/*
 * Plain exception defined in the model batch namespace, created with or without a message.
 */
using System;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Batch
{
	public class ModelBatchException : Exception
	{
		public ModelBatchException()
		{
		}

		public ModelBatchException(string message)
			: base(message)
		{
		}
	}
}
