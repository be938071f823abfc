/*
 * Provides the inspector property for the "@Operation" value of a message link, whose editor is
 * chosen at runtime rather than by a fixed editor key. CreateProperty wraps the element's entity
 * in an OperationProperty, which offers an OperationEditor only once the link has an instantiated
 * class. The constructor also builds a second descriptor for "@OperationClass" and keeps it in a
 * field.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DiagramInteraction.Util;
using System;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Inspector;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.DiagramInteraction.Properties {
    class OperationPropertyFactory : PropertyFactory {
        public OperationPropertyFactory()
            : base("$property.messagelink.operation", "@Operation", null,
                   "$property.category.general",
                   "Property.MessageLink.Operation.DisplayName",
                   "Property.MessageLink.Operation.Description",
                   ResManager.CallerResourceProvider()) {
            // Descriptor for the "@OperationClass" value, flagged with PropertyAttributes.READONLY
            // and placed in the same general category.
            myOperationClassPF = new PropertyFactory("$property.messagelink.operation.in", "@OperationClass", null,
                                          PropertyAttributes.READONLY,
                                          "$property.category.general",
                                          "Property.MessageLink.Operation.In.DisplayName",
                                          "Property.MessageLink.Operation.In.DescriptionName",
                                          ResManager.CallerResourceProvider());
        }

        public override IProperty CreateProperty(Element element) {
            return new OperationProperty(this, ModelSearchHelper.GetEntity(element), this.PropertyName);
        }

        private class OperationProperty : InspectorProperty {
            public OperationProperty(OperationPropertyFactory operationPropertyPF,
                                     Element element,
                                     String propertyName) : base(operationPropertyPF, element, propertyName) {
                myOperationPF = operationPropertyPF;
            }

            /// <summary>
            /// Returns null while ActionUtil finds no instantiated class for this message link;
            /// otherwise returns one OperationEditor, created on the first such read and reused
            /// after, so a class added later is picked up on the next read.
            /// </summary>
            public override IPropertyEditor Editor {
                get {
                    IPropertyEditor result = null;
                    Entity operationClass = ActionUtil.GetInstantiatedClassForMessageLink(ModelElement as Entity);
                    if (operationClass != null) {
                        if (myEditor == null) {
                            myEditor = new OperationEditor(ModelElement as Entity);
                        }
                        result = myEditor;
                    }

                    return result;
                }
            }

            /// <summary>
            /// Cached editor; stays null until a class is found.
            /// </summary>
            private IPropertyEditor myEditor;
            private OperationPropertyFactory myOperationPF;
        }
        private PropertyFactory myOperationClassPF;
    }
}
