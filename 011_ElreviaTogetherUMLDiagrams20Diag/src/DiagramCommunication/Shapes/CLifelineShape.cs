/*
 * Draws a lifeline in a communication diagram as a rounded box holding stereotype, name and a
 * decomposition label, and refreshes that last label on every specific update.
 */
using System;
using System.Drawing;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using static Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes.LifelineShape;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Shapes
{
	public class CLifelineShape : NamedStereoTopShape
	{
		private TextShape decompLabel ;

		public CLifelineShape(Reference reference, IDiagramElement parent) :
			base(reference, parent)
		{
			// The default size is 80 by 40, and the three labels are added to the container in
			// this order.
			this.PreferredSize = new Size(80, 40);

			decompLabel = new TextShape();
			decompLabel.Style = StyleFactory.Instance.createNameStyle();
			decompLabel.Alignment = StringAlignment.Center;

			DefaultContainer.add((IShape)StereotypeShape);
			DefaultContainer.add((IShape)NameLabelShape);
			DefaultContainer.add(decompLabel);

			// Inplace editing of the name label uses the lifeline editor bound to NameLabelShape.
			NameInplace = new LifelineInplace(this, NameLabelShape);
		}

		protected override bool AllowRoundCorners
		{
			get
			{
				return true;
			}
		}

		protected override void doSpecificUpdate()
		{
			// The base update runs first, so the decomposition label is refreshed after the
			// inherited parts.
			base.doSpecificUpdate();
			setDecompLabelText();
		}

		protected override string resolveNameLabelText()
		{
			// The boolean form of the diagram option UML.ShowReferencedClassesWithFQN is passed to
			// the display-string helper.
			bool onlyNames = ViewmapUtil.getPropertyAsBool(Diagram.getOption(
				"UML.ShowReferencedClassesWithFQN"));
			return LifelineInplaceHelper.GetDisplayString(ElementEntity, onlyNames);
		}

		private void setDecompLabelText()
		{
			string decomposition = ElementEntity.getPropertyValue("decomposingInteraction");
			// Null, empty or whitespace-only values clear the label. Otherwise the untrimmed value
			// gets a prefix, so decomposingInteraction Login gives ref Login.
			if ( decomposition != null && decomposition.Trim().Length > 0 )
			{
				decompLabel.Text = "ref " + decomposition;
			}
			else
			{
				decompLabel.Text = "";
			}
		}

		protected override void createLinkHandles(ArrayList selfHandles)
		{
			// Base handles are not requested, so the lifeline offers only this one centered link
			// handle.
			CreateLinkHandle clh = new CreateLinkHandle(this, true, CreateLinkHandle.PositionAlignment.CENTER);
			selfHandles.Add(clh);
		}
	}
}
