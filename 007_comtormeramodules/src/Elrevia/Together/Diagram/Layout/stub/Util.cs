/*
 * Static helpers for the layout stubs: wrapping one object in an enumerator, converting the
 * library's AffineTransform into an LIAffineTransform, sending traces to LoggerImpl.logStatic, and
 * turning a sine/cosine pair into an angle.
 */
using System.Collections;
using System;
using ArrayList = System.Collections.ArrayList;

namespace Elrevia.Together.Diagram.Layout.stub {
    
    public class Util {
        public static IEnumerator getSingleEnumerator(object o) {
            ArrayList l = new ArrayList(1);
            l.Add(o);
            return l.GetEnumerator();
        }
        
        public static LIAffineTransform convert(com.tormera.modules.nlayout.graph.AffineTransform t) {
            double[] matrix = new double[6];
            // getMatrix fills the six-element array that the new LIAffineTransform is built from.
            t.getMatrix(matrix);
            return new LIAffineTransform(matrix);
        }
        
        public static void trace(string s, int level) {
            LoggerImpl.logStatic(level, s);
        }
        
        public static void trace(string s) {
            LoggerImpl.logStatic(0, s);
        }
        
        public static void trace(string s, object[] args, int level) {
            LoggerImpl.logStatic(level, String.Format(s, args));
        }
        
        public static void trace(string s, object[] args) {
            LoggerImpl.logStatic(0, String.Format(s, args));
        }
        
        public static double getAngleDegrees(double sin, double cos) {
            double alpha = System.Math.Acos(cos);
            // Acos alone covers 0 to 180 degrees, and a negative sine selects the other half: sin
            // -1 and cos 0 give 2π - π/2, which is 270 degrees.
            if (sin < 0) {
                alpha = Math.PI * 2 - alpha;
            }
            alpha = alpha * 180 / Math.PI;
            return alpha;
        }
    }
}
