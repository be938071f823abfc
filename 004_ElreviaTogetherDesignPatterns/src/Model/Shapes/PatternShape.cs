/*
 * Draws a pattern node as an ellipse holding a stereotype line, a name label and a "Participants"
 * compartment. The constructor builds the compartment and fixes the display order. On each update,
 * doSpecificUpdate reloads the compartment and refills its text from ParticipantsUtil. Selection
 * is passed down to the compartment so it highlights together with the node.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DesignPatterns.Model.Utils;

namespace Elrevia.Together.DesignPatterns.Model.Shapes
{
    class PatternShape : NamedStereoTopShape
    {
        public PatternShape(Reference reference, IDiagramElement parent)
            : base(reference, parent)
        {
            //	add and init  information about participants of the pattern
            myParticipantsBox = new CompartmentShape(this, "Participants");
            myParticipantsBox.Header.Text = DPResources.GetString("$pattern_object_participants");
            myParticipants = new MultiTextShape();
            myParticipantsBox.ContentContainer.add(myParticipants);
            //	add all shapes in order of presentation
            DefaultContainer.add(StereotypeShape);
            DefaultContainer.add(NameLabelShape);
            DefaultContainer.add(myParticipantsBox);
        }

        protected override AbstractFigure createFigure()
        {
            return new EllipseFigure();
        }

        protected override ShapeStyle createStyle()
        {
            return StyleFactory.Instance.createCustomBorderStyle();
        }

        /// <summary>
        /// The compartment state is reloaded before its text is replaced. The text is rebuilt from
        /// the element each time rather than cached.
        /// </summary>
        protected override void doSpecificUpdate()
        {
            //	update participants
            myParticipantsBox.ReloadState();
            myParticipants.Text = ParticipantsUtil.getParticipants(ElementEntity);
        }

		/// <summary>
		/// The base handling runs first, and then the compartment's selection is set to match.
		/// </summary>
		protected override void OnSelected(bool selected) {
			base.OnSelected(selected);
			myParticipantsBox.Selected = selected;
		}
		
        private MultiTextShape myParticipants;
        private CompartmentShape myParticipantsBox;
    }

}
