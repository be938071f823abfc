using System;
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;
using PackageMetric = com.elrevia.sapient.core.metric.PackageMetric;
using AptPackage = com.elrevia.sapient.apt.AptPackage;

namespace com.elrevia.sapient.metric.plugin
{
    /// <summary>
    /// RMD - Normalized Distance
    ///
    /// This metric aims at measuring the distance of a package from the ideal
    /// A point on a plane with coordinates (1,1) represents the ideal package, 
    /// from a modularity and stabilization viewpoint. An ideal package is fully 
    /// independent from others, from a modularity and maintainability viewpoint.
    /// An ideal package is completely contained inside itself, from a 
    /// stabilization viewpoint.
    /// </summary>
    public class RMD : PackageMetric
    {
        public override void measure(AptPackage type, IMetricResult result)
        {
            A aCalc = new A();
            
            aCalc.measure(type, result);
            
            // A is read back as a percentage and scaled to the range zero to one.
            double abstractness = result.getValue() / 100D;
            
            int ncc = NCC.measureNCC(getReferenceCache(), type);
            int noed = NOED.measureNOED(getReferenceCache(), type);
            
            double instability = 0;
            
            // A package with no couplings either way keeps an instability of zero.
            if (noed + ncc != 0)
            {
                instability = (double) noed / (double) (noed + ncc);
            }
            
            // For example instability 0.5 and abstractness 0.2 give 0.3 divided by the square root
            // of two, about 0.21, stored as 21.
            double RMD = (Math.Abs(instability + abstractness - 1)) / Math.Pow(2, 0.5);
            
            result.setValue((int) Math.Round(RMD * 100, MidpointRounding.AwayFromZero));
        }
    }
}
