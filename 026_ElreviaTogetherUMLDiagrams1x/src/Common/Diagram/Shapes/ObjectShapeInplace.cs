using System;
using System.Windows.Forms;
using System.Text;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
	/// <summary>
	/// Inplace editor for the combined namepspace and name label of the object figure.
	/// </summary>
	public class ObjectShapeInplace : PropertyShapeInplace
	{
		/// <summary>
		/// Text shape for namespace in the lower part of the content area of the diagram element shape.
		/// </summary>
		private TextShape myNShape;

		/// <summary>
		/// Custom constructor.
		/// </summary>
		/// <param name="diagel">Diagram element</param>
		/// <param name="nameShape">Label shape inside object figure showing the name</param>
		/// <param name="nsShape">Label shape inside object figure showing the namespace</param>
		public ObjectShapeInplace(IDiagramElement diagel, TextShape nameShape, TextShape nsShape)
			: base(diagel, nameShape, null)
		{
			// The namespace shape is kept so Text can rebuild the full "name:namespace.Class"
			// string for editing.
			myNShape = nsShape;
		}

		/// <summary>
		/// Called when editing is finished, i.e. the user clicks out the editing area.
		/// </summary>
		/// <param name="newValue">New value to use the inplace edit control</param>
		public override void OnEditFinished(string newValue)
		{
			string oldValue = Text;
			// An empty old value always counts as a change, so the properties are written even
			// when the text looks the same.
			if ((oldValue == null) || (oldValue.Length == 0) || !oldValue.Equals(newValue))
			{
				// Text before the first colon is the name and the next part is the class, e.g.
				// "o:a.Foo" gives "o" and "a.Foo"; text after a second colon is dropped.
				string[] nameAndNS = newValue.Split(new char[]{':'});

				string alias = Reference.getEntity().getPropertyValue("Alias");
				if ((alias == null) || (alias.Trim().Length == 0))
				{
					// The name goes to the property the label showed: $name when no alias is set,
					// otherwise Alias.
					InplaceUtils.setPropertyValue(Reference, "$name", nameAndNS[0]);
				}
				else
				{
					InplaceUtils.setPropertyValue(Reference, "Alias", nameAndNS[0]);
				}

				// With no colon, $Instantiates is set to an empty string.
				string classNameSpace = nameAndNS.Length > 1 ? nameAndNS[1] : "";
				InplaceUtils.setPropertyValue(Reference,
											  "$Instantiates",
											  classNameSpace);
			}
		}

		/// <summary>
		/// Gets the current string for the editing area placed onto the object.
		/// </summary>
		/// <value>
		/// label text
		/// </value>
		public override string Text
		{
			get
			{
				// Without a namespace the editor shows the name label text unchanged.
				string s = ((TextShape)Shape).Text;
				string nsText = myNShape.Text;
				if ((nsText != null) && nsText.Length > 0)
				{
					// A namespace is shown only when the name label has a class part, so the split
					// yields at least two parts.
					string[] nameAndStereotype = s.Split(new char[]{':'});
					StringBuilder sb = new StringBuilder();
					sb.Append(nameAndStereotype[0]).Append(":").Append(nsText).Append(".")
						.Append(nameAndStereotype[1]);
					s = sb.ToString();
				}
				return s;
			}
		}
	}
}
