/*
 * Draws an interaction occurrence as a rounded frame holding a pentagon tag, whose text comes from
 * the "Viewmap.InteractionOccurence.Ref" resource, and a centred label. The label joins the
 * attributeName, interactionName, arguments and returnValue properties as
 * name=Interaction(args):ret. Typing into the label parses that form back into the four
 * properties. The helper class holds both directions, the inplace class connects the label edit to
 * the parser, and doSpecificUpdate refreshes the label from the model.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;

using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
    public class InteractionOccurenceShape : TopShape, WithPentagonElement {
		private TextShape pentagon;
		private TextShape label;
		private IShapeInplace myLabelInplace;

		public InteractionOccurenceShape(Reference reference, IDiagramElement parent) : base(reference, parent) {
			PaintLayerShift += 7;

			PreferredSize = new System.Drawing.Size(50, 30);
			DefaultContainer.Insets = new Elrevia.Together.DrawingSurface.Insets(0,0,0,4);
 			MaximumSize = new System.Drawing.Size(9000, 90000);

			pentagon = new PentagonShape();
			pentagon.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Viewmap.InteractionOccurence.Ref");
			pentagon.PaintLayerShift += 7;
			DefaultContainer.add(pentagon);

			label = new TextShape();
			label.Alignment = StringAlignment.Center;
			label.Style = Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createNameStyle();
			label.PaintLayerShift += 7;
			DefaultContainer.add(label);
 
			myLabelInplace = new InteractionOccurenceInplace(this, label);
		}

		protected override bool AllowRoundCorners {
			get { return true; }
		}

 		public override IShapeInplace BaseShapeInplace {
			get { return myLabelInplace; }
		}

		public override IShapeInplace getShapeInplace(Point p) {
			return myLabelInplace;
		}

		public override int Level {
			get { return 7; }
		}

		/// <summary>
		/// The getter reports user size unconditionally, and the setter ignores the value.
		/// </summary>
		public override bool UserSize {
			get { return true; }
			set {}
		}

  		/// <summary>
  		/// Both methods accept any child without storing it and report success.
  		/// InteractionOccurenceViewmap forwards its child adds and removes here.
  		/// </summary>
  		public bool addDiagramElement(IDiagramElement diagElem) {
			return true;
		}

		public bool removeDiagramElement(IDiagramElement diagElem) {
			return true;
		}

		public override System.Drawing.Point getChildOffset(Elrevia.Together.OpenAPI3.Model.Elements.Reference child) {
			return Location;
		}

		public Elrevia.Together.DrawingSurface.Shapes.Node.INodeShape getPentagonNode() {
			return pentagon;
		}

		protected override void doSpecificUpdate() {
			base.doSpecificUpdate();

			// The diagram option "UML.ShowReferencedClassesWithFQN" decides whether the
			// interaction name keeps its dotted qualifier.
			bool showRefClassNameWithFQN = ViewmapUtil.getPropertyAsBool(Diagram.getOption(
				     "UML.ShowReferencedClassesWithFQN"));
			string labelText = InteractionOccurenceInplaceHelper.GetDisplayString(ElementEntity, showRefClassNameWithFQN);
			// When the rebuilt text equals the current label, both the reassignment and
			// updateEventCategory(3) are skipped.
			if (!labelText.Equals(label.Text)) {
				label.Text = labelText;
				updateEventCategory(3);
			}
		}

		public override StringCollection getLabelCollection() {
			StringCollection sc = base.getLabelCollection();
			sc.Add(label.Text);
			return sc;
  		 }

		protected override void createLinkHandles(ArrayList selfHandles) {
			CreateLinkHandle h = new CreateLinkHandle(this, true, CreateLinkHandle.PositionAlignment.BOTTOM_RIGHT);
			h.PosiiblePositions = 10;
			h.DynamicPosition = true;
			selfHandles.Add(h);
		}

		private class InteractionOccurenceInplace : PropertyShapeInplace {
			internal InteractionOccurenceInplace(IDiagramElement diagel, TextShape shape) : base(diagel, shape, null) {}
 
			public override void OnEditFinished(string newValue) {
				string oldValue = Text;
				// An edit is skipped only when the current text is non-empty and equal to the new
				// value. With an empty label, any input, even an empty one, is parsed and written.
				if (oldValue != null && oldValue.Length != 0 && oldValue.Equals(newValue)) {
					return;
				}

				InteractionOccurenceInplaceHelper.ParseInputString(newValue, Reference);
			}

			public override string Text {
				get {
					return ((TextShape)Shape).Text;
				}
			}
 		}

		private class InteractionOccurenceInplaceHelper {
			/// <summary>
			/// Each part is trimmed and appended only if non-blank. interactionName is first
			/// stripped of spaces and single quotes at both ends; unless FQN is on, everything up
			/// to its last dot is then dropped. For example, attributeName " r ", interactionName
			/// "'pkg.Foo'", arguments "a" and returnValue "int" give "r=Foo(a):int", or
			/// "r=pkg.Foo(a):int" with FQN on.
			/// </summary>
			public static string GetDisplayString(Entity interactionOccurence, bool showRefClassNamesWithFQN) {
				string attributeName = interactionOccurence.getPropertyValue("attributeName");
				string interactionName = interactionOccurence.getPropertyValue("interactionName");
				string arguments = interactionOccurence.getPropertyValue("arguments");
				string returnValue = interactionOccurence.getPropertyValue("returnValue");

				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				if(null != attributeName && attributeName.Trim().Length != 0) {
					sb.Append(attributeName.Trim()).Append('=');
				}
				if(null != interactionName) {
					interactionName = (interactionName.Trim(new char[] {' ', '\''}));
					if(!showRefClassNamesWithFQN) {
						int index = interactionName.LastIndexOf('.');
						if(-1 != index) {
							interactionName = interactionName.Substring(index + 1);
						}
					}
					if(interactionName.Length != 0) {
						sb.Append(interactionName);
					}
				}
				if(null != arguments && arguments.Trim().Length != 0) {
					sb.Append('(').Append(arguments.Trim()).Append(')');
				}
				if(null != returnValue && returnValue.Trim().Length != 0) {
					sb.Append(':').Append(returnValue.Trim());
				}
				return sb.ToString();
			}

			/// <summary>
			/// Scans the input once, filling a buffer that is cut at the first '=', the first '(',
			/// a ')' after it and the first ':'. Repeated '=', '(' or ':' characters stay in the
			/// text. For example, in "r=Foo(a,b):int" the '=' yields attributeName "r", the '('
			/// yields interactionName "Foo", the ')' yields arguments "a,b", and the rest "int"
			/// becomes returnValue. Parts are stored untrimmed, and any part not found is written
			/// as null.
			/// </summary>
			public static void ParseInputString(string input, Reference reference) {
				System.Text.StringBuilder buffer = new System.Text.StringBuilder();
				string attributeName = null;
				string interactionName = null;
				string arguments = null;
				string returnValue = null;

				bool gotAttributeName = false;
				bool gotArgument = false;
				bool gotReturnValue = false;
				for(int i = 0; i < input.Length; ++i) {
					char c = input[i];
					switch(c) {
					case '(':
						if(gotArgument) {
							break;
						}
						interactionName = buffer.ToString();
						buffer.Remove(0, buffer.Length);
						gotArgument = true;
						continue;
					case ')':
						if(!gotArgument) {
							break;
						}
						arguments = buffer.ToString();
						buffer.Remove(0, buffer.Length);
						continue;
					case ':':
						if(gotReturnValue) {
							break;
						}
						// A ':' after an unclosed '(' ends the arguments, so "f(a:int" gives
						// arguments "a". With no '(' at all, as in "Foo:int", the text so far
						// becomes interactionName.
						if(gotArgument && null == arguments) {
							arguments = buffer.ToString();
						} else if(null == interactionName) {
							interactionName = buffer.ToString();
						}
						buffer.Remove(0, buffer.Length);
						gotReturnValue = true;
						continue;
					case '=':
						if(!gotAttributeName) {
							attributeName = buffer.ToString();
							buffer.Remove(0, buffer.Length);
							gotAttributeName = true;
							continue;
						}
						break;
					}
					buffer.Append(c);
				}
				// Leftover text goes to returnValue after a ':', or to arguments if '(' was never
				// closed. When neither '(' nor ':' appeared it goes to interactionName, so plain
				// "Foo" sets interactionName and writes null to the other three.
				if(gotReturnValue) {
					returnValue = buffer.ToString();
				} else if(gotArgument) {
					if(null == arguments) {
						arguments = buffer.ToString();
					}
				} else {
					interactionName = buffer.ToString();
				}

				// The four properties are written in order. A VetoException is caught and
				// discarded, so writes after the vetoed one are not attempted and no error reaches
				// the editor.
				try {
					InplaceUtils.setPropertyValue(reference, "attributeName", attributeName);
					InplaceUtils.setPropertyValue(reference, "interactionName", interactionName);
					InplaceUtils.setPropertyValue(reference, "arguments", arguments);
					InplaceUtils.setPropertyValue(reference, "returnValue", returnValue);
				} catch(VetoException) {
				}
			}

		}  //end of class InteractionOccurenceInplaceHelper
	} //end of class InteractionOccurenceShape
}
