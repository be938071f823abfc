/*
 * An edit delegate that receives another EditNodeHandler, so handlers can wrap one another, plus
 * free-form parameters.
 */
using System;

namespace Elrevia.Together.OpenAPI3.ModelView{
public delegate void EditNodeHandler(EditNodeHandler innerHandler,params Object[] parameters);
}
