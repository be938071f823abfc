/*
 * Chooses how a model diagram is exported by mapping its metaclass, and for interaction diagrams
 * its view type, to an XMIDiagram with a diagram-type string. Only default and class diagrams get
 * an explicit element id set here. An unmatched metaclass yields null, which is logged as a
 * failure and returned to the caller.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.OpenAPI3.Model.Enums;


namespace Elrevia.Together.XMIExchange.util {
    public class DiagramFactory {

        public static XMIDiagram createDiagram(XMLWriter writer, Entity rwiDiagram) {
            if (rwiDiagram == null) return null;
            String metaclass = rwiDiagram.getUniqueName().getMetaclass();
            XMIDiagram diagram = null;

            // The default-diagram test comes first, so a default diagram is handled like a class
            // diagram whatever its metaclass. The later checks are separate ifs, though, so a
            // later metaclass match replaces that diagram without setting its id.
            if (InterchangeUtils.isDefaultDiagram(rwiDiagram)) {
                Diagnostic.print("Writing package diagram");
                diagram = new XMIDiagram(writer, rwiDiagram, "");
                diagram.setId(XMI11Export.getElementID(rwiDiagram));
            } else if ("Class Diagram".Equals(metaclass)) {
                Diagnostic.print("Writing class diagram");
                diagram = new XMIDiagram(writer, rwiDiagram, "");
                diagram.setId(XMI11Export.getElementID(rwiDiagram));
            }

            if ("Use Case Diagram".Equals(metaclass)) {
                Diagnostic.print("Writing usecase diagram");
                diagram = new XMIDiagram(writer, rwiDiagram, "");
            }

            // View type "Collaboration" or an unset view type gives a CollaborationDiagram, and
            // "Sequence" gives a SequenceDiagram. Any other value leaves diagram unchanged.
            if ("Interaction Diagram".Equals(metaclass)) {
                String viewType = rwiDiagram.getPropertyValue("@ViewType");
                if ("Collaboration".Equals(viewType)) {
                    Diagnostic.print("Writing collaboration diagram");
                    diagram = new XMIDiagram(writer, rwiDiagram, "CollaborationDiagram");
                    Diagnostic.print("Writing collaboration diagram done");
                } else if ("Sequence".Equals(viewType)) {
                    Diagnostic.print("Writing sequence diagram");
                    diagram = new XMIDiagram(writer, rwiDiagram, "SequenceDiagram");
                    Diagnostic.print("Writing sequence diagram done");
                } else if (viewType == null) {
                    Diagnostic.print("Writing collaboration diagram");
                    diagram = new XMIDiagram(writer, rwiDiagram, "CollaborationDiagram");
                    Diagnostic.print("Writing collaboration diagram done");
                }

            }

            // State and activity diagrams share one branch and are written with an empty type
            // string, as are use case and deployment diagrams.
            if ("State Diagram".Equals(metaclass) || "Activity Diagram".Equals(metaclass)) {
                Diagnostic.print("Writing statechart or activity diagram");
                diagram = new XMIDiagram(writer, rwiDiagram, "");
                Diagnostic.print("Writing statechart diagram done");
            }

            // Component diagrams are exported with the "ModuleDiagram" type.
            if ("Component Diagram".Equals(metaclass)) {
                Diagnostic.print("Writing Component diagram");
                diagram = new XMIDiagram(writer, rwiDiagram, "ModuleDiagram");
                Diagnostic.print("Writing Component diagram done.");
            }

            if ("Deployment Diagram".Equals(metaclass)) {
                Diagnostic.print("Writing Deployment diagram");
                diagram = new XMIDiagram(writer, rwiDiagram, "");
                Diagnostic.print("Writing Deployment diagram done.");
            }

            Diagnostic.print((diagram != null)
                   ? "Diagram " + diagram.GetType().FullName + " created"
                   : "Failed to create diagram");

            return diagram;
        }
    }
}
