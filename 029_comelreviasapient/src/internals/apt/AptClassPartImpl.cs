/*
 * Declaration node for one part of a class that forwards its construction data to the base and
 * overrides analyze to do nothing.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.internals.apt
{
    public class AptClassPartImpl:AptDeclarationImpl, AptClassPart
    {
        public AptClassPartImpl(int kind, object ast, AptAttribute[] attributes, int modifiers)
            :base(kind, ast, attributes, modifiers)
        {}
        
        public override void analyze(AptAnalyzer analyzer)
        {
        }
    }
}
