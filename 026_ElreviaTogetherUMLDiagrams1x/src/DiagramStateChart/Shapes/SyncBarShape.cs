/*
 * A state chart synchronization bar whose orientation follows its size: the Size setter chooses
 * horizontal or vertical from the requested proportions and pins the thin side to a fixed
 * thickness. Kind stores the orientation and rejects any other value, and the constructor sets
 * Kind before the first square Size.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes
{
    using System;
    using System.Drawing;

    using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
    using Elrevia.Together.Diagram.Basics.Diagram;
    using Elrevia.Together.OpenAPI3.Model.Elements;

    public class SyncBarShape : Elrevia.Together.Diagram.Basics.Diagram.Shapes.TopShape
    {
        public const int VERTICAL = 0;
        public const int HORIZONTAL = 1;
        /// <summary>
        /// Thickness of the thin side, and the minimum size in both directions.
        /// </summary>
        private const int defWidth = 6;

        public SyncBarShape (Elrevia.Together.OpenAPI3.Model.Elements.Reference reference, Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement parent) :
            this (reference, parent, VERTICAL)
        {
        }

        public SyncBarShape (Elrevia.Together.OpenAPI3.Model.Elements.Reference reference, Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement parent, int newKind) :
            base (reference, parent)
        {
            Kind = newKind;
            this.MinimumSize = new Size (defWidth, defWidth);
            this.PreferredSize = new Size (8*defWidth, 8*defWidth);

            // A 48x48 square keeps the kind just set, so the default VERTICAL gives 6x48.
            Size = new Size (8*defWidth, 8*defWidth);
        }

        public override Size Size
        {
            set
            {
                // For example, 100x20 becomes a 100x6 horizontal bar; the field is written
                // directly, bypassing the Kind check.
                if (value.Width > value.Height)
                {
                    base.Size = new Size (value.Width, defWidth);
                    kind = HORIZONTAL;
                }
                else if (value.Width < value.Height)
                {
                    base.Size = new Size (defWidth, value.Height);
                    kind = VERTICAL;
                }
                else if (kind == HORIZONTAL)
                {
                    base.Size = new Size (value.Width, defWidth);
                }
                else if (kind == VERTICAL)
                {
                    base.Size = new Size (defWidth, value.Height);
                }
            }
        }

        public int Kind
        {
            get
            {
                return kind;
            }
            set
            {
                if (checkKind(value))
                {
                    kind = value;
                }
            }
        }

        private int kind;

        /// <summary>
        /// Invalid values throw rather than return false.
        /// </summary>
        private bool checkKind (int knd)
        {
            if ((knd != VERTICAL) && (knd != HORIZONTAL))
            {
                throw new ArgumentException ("Kind must be VERTICAL or HORIZONTAL", "Kind");
            }

            return true;
        }
    }
}
