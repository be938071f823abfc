/*
 * Turns off the base link-drag behaviour for collaboration messages. setData, moveElements and the
 * outline methods are overridden with empty bodies, so a drag draws nothing and moves nothing.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics.Diagram;
using System.Drawing;

namespace Elrevia.Together.DiagramInteraction.Tool
{
    public class CollabMessageDragTool : LinkDragTool
    {
        public CollabMessageDragTool()
        {
        }

        public override void setData(params Object[] data)
        {
        }

        protected override void moveElements(params Object[] data)
        {
        }

        protected override void drawOutlines(Point delta)
        {
        }

        protected override void clearOutlines()
        {
        }

        private void drawOutline()
        {
        }
    }
}
