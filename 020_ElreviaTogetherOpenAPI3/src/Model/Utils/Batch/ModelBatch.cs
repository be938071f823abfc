/*
 * A batch step delegate that takes any number of arguments and returns one object.
 */
using System;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Batch{
public delegate Object ModelBatch(params Object[] data);
}
