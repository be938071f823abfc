/*
 * Registers implementation links by giving BaseRegPropertyPerformer the source-code name
 * rc:sc:ImplementationLink and the design name rc:design:ImplementationLink; this class overrides
 * nothing, so the base class decides between them.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.SCI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Registration
{
    class ImplementationRegPropertyPerformer : BaseRegPropertyPerformer
    {
        public ImplementationRegPropertyPerformer() : base( /* NOI18N */"rc:sc:ImplementationLink", /* NOI18N */"rc:design:ImplementationLink")
        {
        }
    }
}
