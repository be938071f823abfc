/*
 * Holds the "oclErrors" name as a shared constant for the OCL model code.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.Ocl.Model.ModelPerformers
{
    struct ObjectValueConstants
    {
        public const string OCL_ERRORS = "oclErrors";
    }
}
