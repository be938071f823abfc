/*
 * An object form of a batch step, with one Process method over an argument array.
 */
using System;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Batch{
public interface ModelBatchProcessor{
 Object Process(Object[] data);
}
}
