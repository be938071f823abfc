/*
 * Wraps a sequence-diagram message element as an SdaMessage event, either around an existing
 * element or by creating a new one between a source and a destination. The creating constructors
 * pick the numbering. A message sent from an object gets a chain number within the interaction. A
 * message that follows an event gets an order number within the enclosing activation. Both get an
 * activation number counted on each end. Most properties read and write named properties of the
 * element through getProperty and setProperty, the operation binding and generic arguments go
 * through InteractionModelUtil, and Super is kept only in this instance.
 */
using System.Collections;
using Elrevia.SCI;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA.Events
{
    public class SdaMessageImpl : SdaProcessingEventImpl, SdaMessage
    {
        /// <summary>
        /// The message's destination end; every constructor sets it once, and it is exposed
        /// read-only through DestinationObject.
        /// </summary>
        private SdaObject destObject;
        /// <summary>
        /// Backs Super; it is never written to the corresponding element, so a message wrapped
        /// again from its element starts out false.
        /// </summary>
        private bool callSuper;

        /// <summary>
        /// Wraps an existing message element between two known objects without creating anything in
        /// the model.
        /// </summary>
        public SdaMessageImpl(Entity message, SdaObjectImpl source,
            SdaObjectImpl destiantion)
        {
            Object = source;
            destObject = destiantion;
            CorrespondingElement = message;
        }

        /// <summary>
        /// Wraps an existing message element. The link-to-destination lookup on source is computed
        /// but not stored. Object is taken from source as when building a new message from an event.
        /// </summary>
        public SdaMessageImpl(Entity message, SdaProcessingEventImpl source,
            SdaObjectImpl destination)
        {
            // When the predecessor is itself a message, the sender of this message is the object
            // that message arrived at, so a chain of calls continues from the last receiver.
            if (source is SdaMessageImpl)
            {
                Object = (source as SdaMessageImpl).DestinationObject;
            }
            else
            {
                Object = source.Object;
            }
            destObject = destination;
            Entity e = source.CorrespondingElement;
            if ("Message Link".Equals(e.getUniqueName().getMetaclass()))
            {
                e = e.Destination as Entity;
            }
            CorrespondingElement = message;
        }

        /// <summary>
        /// Creates a new message element from one object to another, passing chain as true so it is
        /// numbered as a chain message of the interaction rather than by order within an
        /// activation; SdaFactoryImpl.createInitialMessage takes this path.
        /// </summary>
        public SdaMessageImpl(SdaObjectImpl source, SdaObjectImpl destiantion)
        {
            Object = source;
            destObject = destiantion;
            CorrespondingElement = createCorrespondingElement(source.CorrespondingElement,
                destiantion.CorrespondingElement, true);
        }

        /// <summary>
        /// Creates a new message element that follows an existing event, numbered by order within
        /// the activation holding its start point; SdaFactoryImpl.createMessage takes this path.
        /// </summary>
        public SdaMessageImpl(SdaProcessingEventImpl source, SdaObjectImpl destiantion)
        {
            if (source is SdaMessageImpl)
            {
                Object = (source as SdaMessageImpl).DestinationObject;
            }
            else
            {
                Object = source.Object;
            }
            destObject = destiantion;
            Entity e = source.CorrespondingElement;
            // A Message Link is replaced by its Destination entity, so the new message starts
            // where the previous arrow ends rather than at the link itself.
            if ("Message Link".Equals(e.getUniqueName().getMetaclass()))
            {
                e = e.Destination as Entity;
            }
            CorrespondingElement = createCorrespondingElement(e,
                destiantion.CorrespondingElement, false);
        }

        /// <summary>
        /// Works out the numbers the new message needs and asks InteractionModelUtil to create it;
        /// only one of chainNumber and orderNumber is computed, and the other stays 0.
        /// </summary>
        private Entity
            createCorrespondingElement(
            Entity sourceObj, Entity destObj, bool chain)
        {
            int orderNumber = 0;
            int chainNumber = 0;
            if (!chain)
            {
                orderNumber = getAvailOrderNumber(sourceObj);
            }
            else
            {
                chainNumber = getAvailChainNumber(sourceObj);
            }
            int sourceActNumber = getAvailActivationNumber(sourceObj);
            int destActNumber = getAvailActivationNumber(destObj);
            return
                InteractionModelUtil.CreateMessage(sourceObj, destObj, chainNumber, orderNumber, sourceActNumber,
                    destActNumber);
        }

        /// <summary>
        /// Walks up from the start entity, itself included, to the nearest Activation and returns
        /// one more than the messages already collected from it; with 2 messages there, the new one
        /// gets order 3. The walk expects such an entity to exist on the way up.
        /// </summary>
        private int getAvailOrderNumber(Entity parent)
        {
            while (!"Activation".Equals(parent.getUniqueName().getMetaclass()))
            {
                parent = parent.getParent();
            }
            int retval = InteractionModelUtil.CollectMessagesFromActivation(parent).Count + 1;
            return retval;
        }

        /// <summary>
        /// Returns one more than the chain messages in the interaction that contains parent, so the
        /// first chain message gets 1.
        /// </summary>
        private int getAvailChainNumber(Entity parent)
        {
            Entity interactionVme =
                InteractionModelUtil.GetInteractionContainer(parent);
            IList msgList = InteractionModelUtil.GetChainMessages(interactionVme);
            return msgList.Count + 1;
        }

        /// <summary>
        /// Counts the Activation children of the entity and adds one: an entity with 2 activations
        /// yields 3, and children of other metaclasses are ignored.
        /// </summary>
        private int getAvailActivationNumber(Entity parent)
        {
            int retval = 1;
            EntityEnumeration children = parent.childEntities();
            while (children.hasMoreElements())
            {
                Entity child = children.next();
                if ("Activation".Equals(child.getUniqueName().getMetaclass()))
                {
                    retval += 1;
                }
            }
            return retval;
        }

        public string SendTime
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string Return
        {
            get
            {
                return getProperty("@Return");
            }
            set
            {
                setProperty("@Return", value);
            }
        }

        public SdaObject DestinationObject
        {
            get
            {
                return destObject;
            }
        }

        /// <summary>
        /// Stored as text; the setter writes bool.ToString(), which gives True or False, and the
        /// getter is true only for an exact match with bool.TrueString.
        /// </summary>
        public bool Creation
        {
            get
            {
                return getProperty("@Creation").Equals(bool.TrueString);
            }
            set
            {
                setProperty("@Creation", value.ToString());
            }
        }

        public string SequenceNumber
        {
            get
            {
                return InteractionModelUtil.GetMessageSequenceNumberAsString(CorrespondingElement);
            }
        }

        /// <summary>
        /// Routine and Operation share one binding through Elementum, so reading either returns the
        /// bound element only when it is of that type, and null otherwise.
        /// </summary>
        public SciRoutine Routine
        {
            get
            {
                return Elementum as SciRoutine;
            }
            set
            {
                Elementum = value;
            }
        }

        public SciMethod Operation
        {
            get
            {
                return Elementum as SciMethod;
            }
            set
            {
                Elementum = value;
            }
        }

        private SciElement Elementum
        {
            get
            {
                Element binding =
                    InteractionModelUtil.GetBindedOperation(CorrespondingElement);
                if (binding != null)
                {
                    return SciHelper.FindSciElement(binding);
                }
                return null;
            }
            set
            {
                Entity e =
                    SciHelper.FindModelNode((SciObject)value) as Entity;
                if (e != null)
                {
                    setProperty("@OperationId", e.getUniqueName().getID() + "");
                }
                else
                {
                    setProperty("@OperationId", "-1");
                }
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

        public string OperationName
        {
            get
            {
                return getProperty("@Operation");
            }
            set
            {
                setProperty("@Operation", value);
            }
        }

        /// <summary>
        /// Uses the same text encoding as Creation, because value + "" also yields True or False.
        /// </summary>
        public bool Destruction
        {
            get
            {
                return getProperty("@Destruction").Equals(bool.TrueString);
            }
            set
            {
                setProperty("@Destruction", value + "");
            }
        }

        /// <summary>
        /// Uses Object.Equals, so this relies on Object being set. Every constructor sets it.
        /// </summary>
        public bool ToSelf
        {
            get
            {
                return (Object.Equals(DestinationObject));
            }
        }

        public string Parameters
        {
            get
            {
                return getProperty("@Arguments");
            }
            set
            {
                setProperty("@Arguments", value);
            }
        }

        /// <summary>
        /// This value lives on the binding link, not on the message. With no binding link the
        /// getter returns null and the setter does nothing, and the setter skips a null value
        /// entirely.
        /// </summary>
        public string GenericArgs
        {
            get
            {
                Entity link = InteractionModelUtil.GetBindingLink(CorrespondingElement);
                if (link != null)
                {
                    return link.getPropertyValue(Elrevia.Together.OpenAPI3.SDA.SdaProperties.GENERIC_ARGUMENTS);
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    Entity link = InteractionModelUtil.GetBindingLink(CorrespondingElement);
                    if (link != null)
                    {
                        link.setPropertyValue(Elrevia.Together.OpenAPI3.SDA.SdaProperties.GENERIC_ARGUMENTS, value);
                    }
                }
            }
        }

        public bool Super
        {
            get
            {
                return callSuper;
            }
            set
            {
                callSuper = value;
            }
        }

        public override SdaEventType Type
        {
            get
            {
                return SdaEventType.Message;
            }
        }

        /// <summary>
        /// Double dispatch: the visitor's visitMessage handles this event, and o and lang pass
        /// through unchanged.
        /// </summary>
        public override object accept(SdaProcessingEventVisitor visitor, object o, string lang)
        {
            return visitor.visitMessage(this, o, lang);
        }
    }
}
