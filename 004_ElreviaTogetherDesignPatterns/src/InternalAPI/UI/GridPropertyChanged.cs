/*
 * A callback that receives a sender and one parameter when a grid property changes.
 */
using System;

namespace Elrevia.Together.DesignPatterns.InternalAPI.UI
{
    public delegate void GridPropertyChanged(object sender, Object parameter);
}
