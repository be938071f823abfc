/*
 * Runs a caller's batch delegate or processor inside one model transaction and returns whatever it
 * produced. Each overload opens the transaction, invokes the work, logs any exception and commits
 * in a finally block, so the commit happens whether or not the work threw.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.Model3.Elements.Batch
{
	internal class ModelTransactionHelperImpl : ModelTransactionHelper
	{
		#region Constructors

		public ModelTransactionHelperImpl(IModelEx model)
		{
			myModel = model;
		}

		#endregion Constructors

		#region ModelTransactionHelper Members

		/// <summary>
		/// SendNotifications goes straight to CommitTransaction, while the other overloads use its
		/// parameterless form. If BeginTransaction reports false, the batch is not run and null is
		/// returned.
		/// </summary>
		public object ExecuteBatchProcess(bool SendNotifications, ModelBatch batch, params object[] data)
		{
			object result = null;
			if (batch == null)
				return null;

			if (myModel.BeginTransaction())
			{
				try
				{
					result = batch.Invoke(data);
				}
				catch (Exception e)
				{
					// The exception is logged and swallowed, so the caller gets null instead of a
					// throw.
					GlobalLog.Instance.TraceException("Model", this, e);
				}
				finally
				{
					myModel.CommitTransaction(SendNotifications);
				}
			}
			return result;
		}

		public object ExecuteBatchProcess(ModelBatch batch, params object[] data)
		{
			object result = null;
			if (batch == null)
				return null;

			if (myModel.BeginTransaction())
			{
				try
				{
					result = batch.Invoke(data);
				}
				catch (Exception e)
				{
					GlobalLog.Instance.TraceException("Model", this, e);
				}
				finally
				{
					myModel.CommitTransaction();
				}
			}
			return result;
		}

		public object ExecuteBatchProcess(ModelBatchProcessor batchProc, object[] data)
		{
			object result = null;
			if (batchProc == null)
				return null;

			if (myModel.BeginTransaction())
			{
				try
				{
					result = batchProc.Process(data);
				}
				catch (Exception ex)
				{
					GlobalLog.Instance.TraceException("Model", this, ex);
				}
				finally
				{
					myModel.CommitTransaction();
				}
			}
			return result;
		}

		#endregion ModelTransactionHelper Members

		#region Fields

		private IModelEx myModel;

		#endregion Fields
	}
}
