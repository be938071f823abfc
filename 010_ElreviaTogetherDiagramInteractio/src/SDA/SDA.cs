/*
 * Wraps a diagram object element in an object that exposes its instantiated class, name and
 * generic arguments as properties, with values stored as string properties on the element or on
 * its binding link. Lookups from the element to its class and generic arguments are cached in
 * fields on first access, so later changes made outside this object are not picked up. SDATest
 * builds a small sample interaction inside a model batch: two objects, an initial message between
 * them, then a switch block holding one case block.
 */
using System;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA
{
    public class SdaObjectImpl : SdaPropertyMapImpl, SdaObject
    {
        /// <summary>
        /// Cache for the class lookup; filled by the ObjectClass getter or setter and read directly
        /// by ObjectClassName and GenericArgs.
        /// </summary>
        private SciClass correspondingSciClass;
        private Entity myLinkInstantiation;
        private string myGenericParamsText;

        public SdaObjectImpl(ReferenceCollection diagram)
        {
            // May leave CorrespondingElement null when the interaction container vetoes the new
            // child.
            CorrespondingElement = createCorrespondingElement(diagram);
        }

        public SdaObjectImpl(Entity obj)
        {
            CorrespondingElement = obj;
        }

        /// <summary>
        /// Creates a child entity of kind "Object" from an empty template under the diagram's
        /// interaction container; the container is cast to Container without a check.
        /// </summary>
        private Entity createCorrespondingElement(ReferenceCollection diagram)
        {
            Element theInteractionContainer = InteractionModelUtil.GetInteractionContainer(diagram);
            Entity theEntityTemplate = ModelAccess.getInstance().createEntityTemplate();
            Entity theCorrespondingElement = null;
            try
            {
                theCorrespondingElement = ((Container)theInteractionContainer).createChildEntity("Object", theEntityTemplate);
            }
            catch (VetoException)
            {
            }
            // Null when createChildEntity raised VetoException, since the catch block swallows it.
            return theCorrespondingElement;
        }

        #region SdaObject Members

        public SciClass ObjectClass
        {
            get
            {
                // Resolved only while the cache is empty; a null lookup leaves it empty, so the
                // next read tries again.
                if (correspondingSciClass == null)
                {
                    Element theInstantiatedRef = InteractionModelUtil.GetBindedClass(CorrespondingElement);
                    if (theInstantiatedRef != null)
                    {
                        correspondingSciClass = SciHelperAccess.SciHelper.FindSciElement(theInstantiatedRef) as SciClass;
                    }
                }
                return correspondingSciClass;
            }
            set
            {
                // A null value is ignored, so the class cannot be cleared through this setter.
                if (value != null)
                {
                    correspondingSciClass = value;
                    Entity theModelClass = (Entity)SciHelperAccess.SciHelper.FindModelNode((SciObject)value);
                    // Stores the model class id when the class has a model node, otherwise falls
                    // back to its qualified name under a different property key.
                    if (theModelClass != null)
                        setProperty("$InstantiatesId", theModelClass.getUniqueName().getID().ToString());
                    else
                        setProperty("$Instantiates", value.QualifiedName);
                }
            }
        }



        public string ObjectClassName
        {
            get
            {
                // Reads only the cache, so this stays null until ObjectClass has been read or set
                // at least once.
                return correspondingSciClass == null ? null : correspondingSciClass.QualifiedName;
            }
        }



        public string Name
        {
            get
            {
                return getProperty("$name");
            }
            set
            {
                setProperty("$name", value);
            }
        }

        public String GenericArgs
        {
            get
            {
                // The link is looked up only when the cached class is a template; for any other
                // class, or before ObjectClass is resolved, this returns null unless a value was
                // set.
                if ((myGenericParamsText == null) && (correspondingSciClass is SciTemplate))
                {
                    myLinkInstantiation = InteractionModelUtil.GetBindingLink(CorrespondingElement);
                    // A template with no binding link caches an empty string, which stops further
                    // lookups.
                    myGenericParamsText = (myLinkInstantiation != null) ? myLinkInstantiation.getPropertyValue(SdaProperties.GENERIC_ARGUMENTS) : "";
                }
                return myGenericParamsText;
            }
            set
            {
                // The text is cached even when no binding link exists, in which case it is not
                // persisted anywhere.
                if (value != null)
                {
                    myGenericParamsText = value;
                    myLinkInstantiation = InteractionModelUtil.GetBindingLink(CorrespondingElement);
                    if (myLinkInstantiation != null) myLinkInstantiation.setPropertyValue(SdaProperties.GENERIC_ARGUMENTS, value);
                }
            }
        }
        #endregion
    }

    public class SDATest
    {
        public SDATest(ReferenceCollection diagram)
        {
            // Runs the test body through the transaction helper's batch process, passing the
            // diagram as the single batch argument.
            ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess( new ModelBatch(DoTest), new System.Object[] { diagram } );
        }

        private System.Object DoTest(params System.Object[] data)
        {
            // Unpacks the batch argument; a non-ReferenceCollection value becomes null here.
            doTest(data[0] as ReferenceCollection);
            return null;
        }

        private void doTest(ReferenceCollection diagram)
        {
            SdaModel theModel = SdaModelAccess.Instance.setupModel(diagram);

            // non-actor object
            SdaObject theObject1 = theModel.Factory.createObject();
            theObject1.Name = "SDATestObject1";

            // actor object
            SdaObject theObject2 = theModel.Factory.createObject();
            theObject2.Name = "SDATestObject2";
            // Only this second object gets the actor stereotype, so the pair covers both kinds of
            // object.
            theObject2.setProperty(SdaProperties.STEREOTYPE, StereotypeValues.ACTOR);

            // initial message
            SdaMessage message = theModel.Factory.createInitialMessage(theObject1, theObject2);

            // switch block
            SdaSwitchBlock theSwitchBlock = theModel.Factory.createSwitchBlock(message);
            // The case block is nested under the switch block, which in turn hangs off the initial
            // message.
            SdaCaseBlock theCaseBlock = theModel.Factory.createCaseBlock(theSwitchBlock);
        }
    }
}
