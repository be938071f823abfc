/*
 * Link-creation handle whose getLinkTool override supplies a CreateLBLinkTool, so dragging the
 * handle runs the model-checked link tool instead of the default one.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Tools;



namespace Branetec.Studio.LBVis
{
    class CreateLBLinkHandle : CreateLinkHandle
    {
        public CreateLBLinkHandle(IDNode node, bool outgoing, PositionAlignment pal, int posiblePositions) : base(node, outgoing, pal, posiblePositions) { }

        protected override BaseCreateLinkTool getLinkTool()
        {
            return new CreateLBLinkTool();
        }
    }
}
