/*
 * SYNC_BAR is a static field set to a new Object when the type is initialized.
 */
using System;
namespace com.tormera.modules.impl.nlayout.alg.legacy.gate
{
    public struct RwiShapeTypConstants
    {
        public static Object SYNC_BAR = new Object();
    }
}
