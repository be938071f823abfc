/*
 * Runs a batch given either as a ModelBatch delegate or as a ModelBatchProcessor; only the first
 * overload takes a notification flag.
 */
using System;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Batch{
public interface ModelTransactionHelper{
 Object ExecuteBatchProcess(bool SendNotifications,ModelBatch batch,params Object[] data);
 Object ExecuteBatchProcess(ModelBatch batch,params Object[] data);
 Object ExecuteBatchProcess(ModelBatchProcessor batchProc,Object[] data);
}
}
