/*
 * Defines the state chart transition link: its shape ends in a pointer arrow, and a nested
 * singleton supplies the constraint text shown beside the link. Inline editing goes through
 * TransitionInplace, which hands finished text to TransitionTranslator. The translator splits that
 * text into event name, arguments, guard, action and send clause, and writes each part into a
 * property of the edited reference.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes
{
    public class TransitionLinkShape : DiagramLinkShape
    {
        public TransitionLinkShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) : base(reference, parent, source, dest)
        {
            // The decoration is set in the constructor, so every transition built through it gets
            // the pointer arrow.
            base.setEndDecoration("pointer_arrow");
        }

        public class ConstraintSatellitePropertyProvider : ISatellitePropertyProvider
        {
            private static ConstraintSatellitePropertyProvider ourInstance;

            private ConstraintSatellitePropertyProvider()
            {
                // nothing
            }

            public string GetValue(IDiagramElement diagel, string propertyName)
            {
                // The element's reference is cast to PropertyMap, so a reference of another type
                // throws; propertyName is ignored and only "$constraint" is read.
                return InplaceUtils.addBrackets(((PropertyMap)diagel.ElementReference).getPropertyValue("$constraint"), "{}");
            }

            public static ConstraintSatellitePropertyProvider Instance
            {
                get
                {
                    // Created on first access and reused afterwards; the private constructor
                    // leaves this property as the only source.
                    if (ourInstance == null)
                    {
                        ourInstance = new ConstraintSatellitePropertyProvider();
                    }
                    return ourInstance;
                }
            }
        }
    }

    internal class TransitionTranslator
    {
        public static void parseDisplayString(string display, Reference reference)
        {
            // Each part is found in the display text by its delimiter character, such as '[' for
            // the guard and '^' for the send clause.
            string eventName = InplaceUtils.findEntry(display, '\0');
            string eventArguments = InplaceUtils.findEntry(display, '(');
            string guardCondition = InplaceUtils.findEntry(display, '[');
            string actionExpression = InplaceUtils.findEntry(display, '/');
            string sendClause = InplaceUtils.findEntry(display, '^');

            // A veto on any write stops the remaining writes silently; writes made before it are
            // not undone here.
            try
            {
                InplaceUtils.setPropertyValue(reference, "$event_name", eventName);
                InplaceUtils.setPropertyValue(reference, "$event_arguments", eventArguments);
                InplaceUtils.setPropertyValue(reference, "$guard_condition", guardCondition);
                InplaceUtils.setPropertyValue(reference, "$action_expression", actionExpression);
                InplaceUtils.setPropertyValue(reference, "$send_clause", sendClause);
            }
            catch (VetoException)
            {
                // nothing, just cancel
            }
        }
    }

    internal class TransitionInplace : PropertyShapeInplace
    {
        public TransitionInplace(IDiagramElement diagel)
            : base(diagel, (INodeShape)null, (string)null)
        {

        }

        public override void OnEditFinished(string newValue)
        {
            string val = this.Text;
            // Parses only when there is no current text or the new value differs; current text
            // "e1" and new value "e1" leave the properties untouched.
            if (val == null || val.Length == 0 || !val.Equals(newValue))
            {
                TransitionTranslator.parseDisplayString(newValue, base.Reference);
            }
        }

        public override string Text
        {
            get
            {
                // The shape is cast through object, so a shape that is not a TextShape throws
                // InvalidCastException.
                return ((TextShape)(object)this.Shape).Text;
            }
        }
    }
}
