/*
 * Upgrades interaction diagrams saved in a legacy property layout and keeps the "$autohidden" flag
 * on activation references up to date. When a diagram is first initialized, old-format data is
 * detected and converted. Per-node bounds, user-size flags and colors move from entities onto
 * their references under lowercase "seq_"/"col_" keys. Numeric boolean and synchronization codes
 * become text. Message chains are walked in chain order, and their activations get fresh order
 * numbers. Every initialization or modification then recomputes auto-hiding, unless the view type
 * is "Collaboration", and runs the entity and reference validators.
 */
namespace Elrevia.Together.DiagramInteraction.ModelPerformers;

/// <summary>
/// Hooks into the base performer's lifecycle callbacks; it holds no fields, so all state lives in
/// the model and in locals passed between the private helpers.
/// </summary>
public class InteractionRefCollectionPerformer : Elrevia.Together.ModelBasics.BasicPerformers.BasicRefCollectionPerformer {
    /// <summary>
    /// Conversion runs before visibility and validation so that those later steps already see the
    /// new key layout. Returns true unconditionally.
    /// </summary>
    protected override bool Initialized(Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl) {
        // Conversion is one-way: once the legacy keys are removed, checkForOldFormat reports false
        // and later loads skip this branch.
        if (checkForOldFormat(refColl)) {
            convertToNewFormat(refColl);
        }

        // Collaboration views skip auto-hiding; every other view type, including a missing one, is
        // recomputed. The refColl is passed as both the starting parent and the collection to
        // search.
        if (!"Collaboration".Equals(((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)(object)refColl).getPropertyValue("@ViewType"))) {
            validateAutoVisibility(refColl, refColl);
        }

        // Both validators run after conversion and visibility updates, so they see the final
        // properties.
        Elrevia.Together.DiagramInteraction.Util.InteractionValidator.validateEntities(refColl);
        Elrevia.Together.DiagramInteraction.Util.InteractionValidator.validateReferences(refColl);
        return true;
    }

    /// <summary>
    /// Same as Initialized but without the format check, because a model being edited has already
    /// been converted on load.
    /// </summary>
    protected override bool Modified(Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl, Elrevia.Together.OpenAPI3.Model.Elements.ElementDelta delta) {
        if (!"Collaboration".Equals(((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)(object)refColl).getPropertyValue("@ViewType"))) {
            validateAutoVisibility(refColl, refColl);
        }

        Elrevia.Together.DiagramInteraction.Util.InteractionValidator.validateEntities(refColl);
        Elrevia.Together.DiagramInteraction.Util.InteractionValidator.validateReferences(refColl);
        return true;
    }

    /// <summary>
    /// Walks the reference tree depth first. It descends only through "Object" and "Activation"
    /// references; any other metaclass ends that branch.
    /// </summary>
    private void validateAutoVisibility(Elrevia.Together.OpenAPI3.Model.Elements.Reference parent, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl) {
        Elrevia.Together.OpenAPI3.Model.Enums.ReferenceEnumeration nested = parent.references();

        while (nested.hasMoreElements()) {
            Elrevia.Together.OpenAPI3.Model.Elements.Reference refer = nested.next();
            string entityType = refer.getEntity().getUniqueName().getMetaclass();
            if ("Activation".Equals(entityType)) {
                // The lookup uses the activation reference's ID to find link references attached
                // to it as a participant. Only whether at least one exists matters, so the
                // enumerator is advanced once.
                System.Collections.IEnumerator participatingEnum = refColl.getLinkReferencesByParticipant(refer.getUniqueName().getID());
                // An activation with a link is shown (flag cleared to null), and its nested
                // references are visited. Nested activations under a hidden one are not revisited
                // here and keep their previous flag.
                if (participatingEnum.MoveNext()) {
                    refer.setObjectPropertyValue("$autohidden", null);
                    validateAutoVisibility(refer, refColl);
                } else {
                    // No participating link means the activation is hidden. The property cache is
                    // then cleared so the changed flag is read afresh.
                    refer.setObjectPropertyValue("$autohidden", true);
                }

                ((object)refer as Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache).ClearPropertyCache((string)null, true);
            } else if ("Object".Equals(entityType)) {
                // Object references are not flagged themselves; recursion reaches the activations
                // beneath them.
                validateAutoVisibility(refer, refColl);
            }
        }
    }

    /// <summary>
    /// Returns true on the first legacy key found. Only direct child entities and top-level
    /// references are checked, not nested ones.
    /// </summary>
    private bool checkForOldFormat(Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl) {
        Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration entities = refColl.childEntities();

        Elrevia.Together.OpenAPI3.Model.Elements.Entity entity;
        while (entities.hasMoreElements()) {
            entity = entities.next();
            // Eight keys mark an old entity. The lowercase bounds keys count because in the new
            // layout bounds live on references, not entities. Capitalized keys are the older
            // "Seq_"/"Collab_" spelling.
            if (entity.getPropertyValue("seq_bounds") != null || entity.getPropertyValue("col_bounds") != null || entity.getPropertyValue("seq_Left") != null || entity.getPropertyValue("col_Left") != null || entity.getPropertyValue("Seq_bounds") != null || entity.getPropertyValue("Collab_bounds") != null || entity.getPropertyValue("Seq_Left") != null || entity.getPropertyValue("Collab_Left") != null) {
                return true;
            }
        }

        // References are checked only for the left-coordinate keys, which exist only before bounds
        // are composed into one string.
        Elrevia.Together.OpenAPI3.Model.Enums.ReferenceEnumeration references = refColl.references();

        while (references.hasMoreElements()) {
            Elrevia.Together.OpenAPI3.Model.Elements.Reference refer = references.next();
            // Any of the four left keys on a reference is enough to trigger full conversion of the
            // whole collection.
            if (refer.getPropertyValue("seq_Left") != null || refer.getPropertyValue("col_Left") != null || refer.getPropertyValue("Seq_Left") != null || refer.getPropertyValue("Collab_Left") != null) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Runs in four stages: convert top-level entities and gather chain-start messages, convert the
    /// reference tree, walk the message chains in sorted order, and finally renumber the
    /// activations that were reached.
    /// </summary>
    private void convertToNewFormat(Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl) {
        System.Collections.ArrayList messages = new System.Collections.ArrayList();
        Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration childEntities = refColl.childEntities();

        Elrevia.Together.OpenAPI3.Model.Elements.Entity objectEntity;
        while (childEntities.hasMoreElements()) {
            objectEntity = childEntities.next();
            // The reference may be null when the entity has no view on this diagram; the node
            // converters then only strip legacy keys from the entity.
            Elrevia.Together.OpenAPI3.Model.Elements.Reference objectReference = refColl.FindReferenceForOrigin(objectEntity);
            string objEntityType = objectEntity.getUniqueName().getMetaclass();
            // Objects get boolean conversion plus layout conversion, and their nested links and
            // activations are processed. Any other top-level metaclass gets layout conversion
            // only.
            if ("Object".Equals(objEntityType)) {
                convertObjectToNewFormat(objectEntity, objectReference);
                Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration insideEntities = objectEntity.childEntities();

                while (insideEntities.hasMoreElements()) {
                    Elrevia.Together.OpenAPI3.Model.Elements.Entity entity = insideEntities.next();
                    string entityType = entity.getUniqueName().getMetaclass();
                    if ("Collaboration Link".Equals(entityType)) {
                        Elrevia.Together.OpenAPI3.Model.Elements.Reference reference = refColl.FindReferenceForOrigin(entity);
                        convertLinkToNewFormat(entity, reference);
                    } else if ("Dependency Link".Equals(entityType)) {
                        Elrevia.Together.OpenAPI3.Model.Elements.Reference reference = refColl.FindReferenceForOrigin(entity);
                        convertObjectDependencyLinkToNewFormat(entity, reference);
                    } else if ("Activation".Equals(entityType)) {
                        // Only messages nested under an activation inside an object are candidates
                        // for chain roots. Messages found by recursion later are not added to this
                        // list.
                        Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration messageEntities = entity.childEntities();

                        while (messageEntities.hasMoreElements()) {
                            Elrevia.Together.OpenAPI3.Model.Elements.Entity messageEnity = messageEntities.next();
                            string messageType = messageEnity.getUniqueName().getMetaclass();
                            // A message is collected only if it starts an old-style chain, meaning
                            // a positive chain number and a zero or missing order number. Messages
                            // within a chain are reached later through their destination
                            // activation.
                            if ("Message Link".Equals(messageType) && checkIsOldMessageChain(messageEnity)) {
                                messages.Add(messageEnity);
                            }
                        }
                    }
                }
            } else {
                // Non-object nodes still carry their own legacy bounds and colors, which move onto
                // their reference here.
                convertNodeToNewFormat(objectEntity, objectReference);
            }
        }

        // Runs after the entity pass, so most references already have "seq_bounds" and
        // convertRefNodeToNewFormat skips them. Only references still in the old layout are
        // rewritten.
        convertReferences(refColl.references());
        // Chains must be processed in chain order because each walk assigns activation order
        // numbers in visiting sequence.
        messages.Sort(new Elrevia.Together.DiagramInteraction.Util.ChainSorter());
        System.Collections.ArrayList activations = new System.Collections.ArrayList();

        Elrevia.Together.OpenAPI3.Model.Elements.Entity message;
        // Each chain root recursively pulls in every message reachable through its destination
        // activation. The shared list therefore ends up holding all visited messages, not only the
        // roots.
        for (int i = 0; i < messages.Count; ++i) {
            message = (Elrevia.Together.OpenAPI3.Model.Elements.Entity)messages[i];
            convertMessagesAndActivationsToNewFormat(message, refColl, activations);
        }

        // Overwrites the order numbers assigned during the walk, using a sort over all collected
        // messages.
        recoverActivationOrderNumbers(activations);
    }

    /// <summary>
    /// Numbers activations per parent in the order given by the sequence sort. Example: three
    /// messages whose destinations share one parent get "1", "2" and "3". A chain-start message
    /// also numbers its source activation first, from the same counter.
    /// </summary>
    private void recoverActivationOrderNumbers(System.Collections.ArrayList messages) {
        System.Collections.Hashtable parentNumber = new System.Collections.Hashtable();
        // The list is sorted in place. Counters start fresh for each call, because the hashtable
        // is created per call.
        messages.Sort(new Elrevia.Together.DiagramInteraction.Util.SequenceSorter());

        Elrevia.Together.OpenAPI3.Model.Elements.Entity parent;
        int sorted;
        for (int i = 0; i < messages.Count; ++i) {
            Elrevia.Together.OpenAPI3.Model.Elements.Entity message = (Elrevia.Together.OpenAPI3.Model.Elements.Entity)messages[i];
            // The chain test re-reads "@ChainNumber", which
            // convertMessagesAndActivationsToNewFormat kept for chain starts and cleared for the
            // others. So only chain starts number their source.
            if (checkIsOldMessageChain(message)) {
                Elrevia.Together.OpenAPI3.Model.Elements.Entity source = message.Source as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
                parent = source.getParent();
                sorted = this.getNumberOnParent(parentNumber, parent);

                try {
                    source.setPropertyValue("@OrderNumber", sorted.ToString());
                } catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) {
                }
            }

            // Every message numbers its destination activation, whether or not it starts a chain.
            Elrevia.Together.OpenAPI3.Model.Elements.Entity dest = message.Destination as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
            parent = dest.getParent();
            sorted = this.getNumberOnParent(parentNumber, parent);

            try {
                dest.setPropertyValue("@OrderNumber", sorted.ToString());
            } catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) {
            }
        }
    }

    /// <summary>
    /// Per-parent counter that hands out 1, 2, 3… in call order. Example: the first call for parent
    /// P stores 2 and returns 1. The second call stores 3 and returns 2.
    /// </summary>
    private int getNumberOnParent(System.Collections.Hashtable parentNumber, Elrevia.Together.OpenAPI3.Model.Elements.Entity parent) {
        // The hashtable holds the next number to hand out, not the last one used, which is why a
        // new parent is seeded with 2.
        if (!parentNumber.Contains(parent)) {
            parentNumber[parent] = 2;
            return 1;
        } else {
            int number = (int)parentNumber[parent];
            parentNumber[parent] = number + 1;
            return number;
        }
    }

    /// <summary>
    /// Depth-first over the whole reference tree. Each reference's entity gets its legacy keys
    /// moved onto that reference, then the reference's own keys are converted.
    /// </summary>
    private void convertReferences(Elrevia.Together.OpenAPI3.Model.Enums.ReferenceEnumeration rn) {
        while (rn.hasMoreElements()) {
            Elrevia.Together.OpenAPI3.Model.Elements.Reference message = rn.next();
            Elrevia.Together.OpenAPI3.Model.Elements.Entity entity = message.getEntity();
            // Moves any remaining entity-level layout onto this reference before the reference
            // check below. This sets "seq_bounds" and can cause convertRefNodeToNewFormat to skip.
            convertNodeToNewFormat(entity, message);
            // Handles references that still carry legacy keys of their own.
            convertRefNodeToNewFormat(message);
            convertReferences(message.references());
        }
    }

    /// <summary>
    /// Converts one message and recurses through the messages sent from its destination activation.
    /// Each message visited is appended to the shared list, which recoverActivationOrderNumbers
    /// later sorts and renumbers.
    /// </summary>
    private void convertMessagesAndActivationsToNewFormat(Elrevia.Together.OpenAPI3.Model.Elements.Entity message, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl, System.Collections.ArrayList messages) {
        // Added before any conversion, so the message is listed even if a veto later stops the
        // rest of this method.
        messages.Add(message);
        this.convertBooleanProperty(message, "@Creation");
        this.convertBooleanProperty(message, "@Destruction");
        this.convertSynchronizationProperty(message);
        // Link points move onto the message's reference only when one exists on this diagram.
        Elrevia.Together.OpenAPI3.Model.Elements.Reference messageRef = refColl.FindReferenceForOrigin(message);
        if (messageRef != null) {
            this.convertLinkToNewFormat(message, messageRef);
        }

        try {
            // Chain starts keep their chain number, and it is copied onto the reference. Other
            // messages lose "@ChainNumber" in the else branch, so the chain test is false for them
            // later.
            if (this.checkIsOldMessageChain(message)) {
                if (messageRef != null) {
                    // The order number is cleared only when a reference exists. The value returned
                    // by InteractionModelUtil depends on the model state it reads at call time,
                    // and recoverActivationOrderNumbers overwrites it later.
                    message.setPropertyValue("@OrderNumber", (string)null);
                    messageRef.setPropertyValue("@ChainNumber", message.getPropertyValue("@ChainNumber"));
                }

                Elrevia.Together.OpenAPI3.Model.Elements.Entity activation = message.Source as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
                // The source activation of a chain start gets an order number from its parent
                // before its layout is converted.
                int activationNumber = Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.GetAvailableActivationOrder(activation.getParent());
                activation.setPropertyValue("@OrderNumber", activationNumber.ToString());
                Elrevia.Together.OpenAPI3.Model.Elements.Reference activationRef = refColl.FindReferenceForOrigin(activation);
                this.convertNodeToNewFormat(activation, activationRef);
            } else {
                message.setPropertyValue("@ChainNumber", (string)null);
            }

            // Every message's destination activation is numbered. It is linked back to this
            // message through "@PredecessorUin", so the message's unique ID marks which message
            // leads into it.
            Elrevia.Together.OpenAPI3.Model.Elements.Entity ent = message.Destination as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
            int number = Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.GetAvailableActivationOrder(ent.getParent());
            ent.setPropertyValue("@OrderNumber", number.ToString());
            Elrevia.Together.OpenAPI3.Model.Elements.Reference entRef = refColl.FindReferenceForOrigin(ent);
            this.convertNodeToNewFormat(ent, entRef);
            ent.setPropertyValue("@PredecessorUin", message.getUniqueName().getUin());
            // Messages leaving the destination activation are read in the order
            // InteractionModelUtil returns them. Each is converted recursively, so a chain is
            // walked depth first.
            System.Collections.IList sortedMessage = Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.CollectSortedMessagesFromActivation(ent, false);

            foreach (Elrevia.Together.OpenAPI3.Model.Elements.Entity childMessage in sortedMessage) {
                this.convertMessagesAndActivationsToNewFormat(childMessage, refColl, messages);
            }

            // Return links are children of the destination activation; only their points need
            // moving.
            Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration entityEnum = ent.childEntities();

            while (entityEnum.hasMoreElements()) {
                Elrevia.Together.OpenAPI3.Model.Elements.Entity child = entityEnum.next();
                string type = child.getUniqueName().getMetaclass();
                if ("Return Link".Equals(type)) {
                    Elrevia.Together.OpenAPI3.Model.Elements.Reference returnRef = refColl.FindReferenceForOrigin(child);
                    this.convertLinkToNewFormat(child, returnRef);
                }
            }

            // Dependency links under the message give it an operation signature.
            entityEnum = message.childEntities();

            while (entityEnum.hasMoreElements()) {
                Elrevia.Together.OpenAPI3.Model.Elements.Entity depObj = entityEnum.next();
                if ("Dependency Link".Equals(depObj.getUniqueName().getMetaclass())) {
                    this.convertMessageDependencyLinkToNewFormat(message, depObj);
                }
            }
        } catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) {
        }
    }

    private void convertObjectDependencyLinkToNewFormat(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity, Elrevia.Together.OpenAPI3.Model.Elements.Reference reference) {
        Elrevia.Together.OpenAPI3.Model.Elements.Entity target = entity.Destination as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
    }

    private void convertMessageDependencyLinkToNewFormat(Elrevia.Together.OpenAPI3.Model.Elements.Entity message, Elrevia.Together.OpenAPI3.Model.Elements.Entity dependency) {
        Elrevia.Together.OpenAPI3.Model.Elements.Entity target = dependency.Destination as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
        if (target != null) {
            // Both boolean arguments are passed as true to SignatureProcessor.
            string sig = Elrevia.Together.DiagramInteraction.Signature.SignatureProcessor.Instance.GetOperationSignature(target, true, true);

            try {
                message.setPropertyValue("@Operation", sig);
            } catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) {
            }
        }
    }

    /// <summary>
    /// Objects have two boolean flags in addition to the layout data every node has.
    /// </summary>
    private void convertObjectToNewFormat(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity, Elrevia.Together.OpenAPI3.Model.Elements.Reference reference) {
        this.convertBooleanProperty(entity, "@Constructed");
        this.convertBooleanProperty(entity, "@Destructed");
        this.convertNodeToNewFormat(entity, reference);
    }

    /// <summary>
    /// Leaves "True", "False" and null as they are. A legacy "0" removes the property, so false is
    /// represented by absence. A legacy "1" becomes "True". Any other value is left unchanged.
    /// </summary>
    private void convertBooleanProperty(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity, string propName) {
        string value = entity.getPropertyValue(propName);
        if (value != null) {
            // bool.TrueString and bool.FalseString are "True" and "False", so "true" in lowercase
            // is not recognised here and falls through to the numeric checks.
            if (!bool.TrueString.Equals(value) && !bool.FalseString.Equals(value)) {
                try {
                    if ("0".Equals(value)) {
                        entity.setPropertyValue(propName, (string)null);
                    }

                    if ("1".Equals(value)) {
                        entity.setPropertyValue(propName, bool.TrueString);
                    }
                } catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) {
                }
            }
        }
    }

    /// <summary>
    /// Maps legacy numeric codes to names: "0" becomes "call", "1" "synchronous", "2"
    /// "asynchronous", "3" "wait" and "4" "nowait". Example: "2" is stored back as "asynchronous".
    /// </summary>
    private void convertSynchronizationProperty(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity) {
        string value = entity.getPropertyValue("@Synchronization");
        if (value != null) {
            // Values outside the five codes, including already-converted names, match no case and
            // are written back unchanged.
            switch (value) {
            case "0":
                value = "call";
                break;
            case "1":
                value = "synchronous";
                break;
            case "2":
                value = "asynchronous";
                break;
            case "3":
                value = "wait";
                break;
            case "4":
                value = "nowait";
                break;
            }

            // The property is written even when unchanged; a veto is ignored.
            try {
                entity.setPropertyValue("@Synchronization", value);
            } catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) {
            }
        }
    }

    /// <summary>
    /// Moves an entity's layout properties onto its reference under lowercase keys and removes them
    /// from the entity. Two legacy spellings exist, and the key prefix is chosen once for both
    /// sequence and collaboration data.
    /// </summary>
    private void convertNodeToNewFormat(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity, Elrevia.Together.OpenAPI3.Model.Elements.Reference reference) {
        string seq_left = entity.getPropertyValue("Seq_Left");
        string col_left = entity.getPropertyValue("Collab_Left");
        string sequenceKeyStart = "seq_";
        string collaborationKeyStart = "col_";
        // If either capitalized left key exists, both prefixes switch to the capitalized form.
        // Mixed spellings on one entity are therefore not both read.
        if (seq_left != null || col_left != null) {
            sequenceKeyStart = "Seq_";
            collaborationKeyStart = "Collab_";
        }

        string seq_bounds = entity.getPropertyValue(sequenceKeyStart + "bounds");
        string col_bounds = entity.getPropertyValue(collaborationKeyStart + "bounds");
        // Left, top, width and height are joined with commas. Example: 10, 20, 100 and 40 give
        // "10,20,100,40". A missing part appends nothing, leaving an empty field such as
        // "10,,100,40". A composed value replaces any bounds string read above.
        if (seq_left != null) {
            string seq_top = entity.getPropertyValue(sequenceKeyStart + "Top");
            string seq_width = entity.getPropertyValue(sequenceKeyStart + "Width");
            string seq_height = entity.getPropertyValue(sequenceKeyStart + "Height");
            // The bounds string starts from the left coordinate, which is known to be non-null
            // here.
            System.Text.StringBuilder bounds = new System.Text.StringBuilder(seq_left);
            bounds.Append(",");
            bounds.Append(seq_top);
            bounds.Append(",");
            bounds.Append(seq_width);
            bounds.Append(",");
            bounds.Append(seq_height);
            seq_bounds = bounds.ToString();
        }

        if (col_left != null) {
            string col_top = entity.getPropertyValue(collaborationKeyStart + "Top");
            string col_width = entity.getPropertyValue(collaborationKeyStart + "Width");
            string col_height = entity.getPropertyValue(collaborationKeyStart + "Height");
            System.Text.StringBuilder bounds = new System.Text.StringBuilder(col_left);
            bounds.Append(",");
            bounds.Append(col_top);
            bounds.Append(",");
            bounds.Append(col_width);
            bounds.Append(",");
            bounds.Append(col_height);
            col_bounds = bounds.ToString();
        }

        string seq_isUIUserSize = entity.getPropertyValue(sequenceKeyStart + "UserSize");
        string col_isUIUserSize = entity.getPropertyValue(collaborationKeyStart + "UserSize");
        string seq_backgroundColor = entity.getPropertyValue(sequenceKeyStart + "background_color");
        string col_backgroundColor = entity.getPropertyValue(collaborationKeyStart + "background_color");
        string seq_foregroundColor = entity.getPropertyValue(sequenceKeyStart + "foreground_color");
        string col_foregroundColor = entity.getPropertyValue(collaborationKeyStart + "foreground_color");
        // Colors are normalized before being written to the reference; a null stays null.
        seq_backgroundColor = this.verifyColor(seq_backgroundColor);
        col_backgroundColor = this.verifyColor(col_backgroundColor);
        seq_foregroundColor = this.verifyColor(seq_foregroundColor);
        col_foregroundColor = this.verifyColor(col_foregroundColor);

        // All removals and writes share one try block, so a veto on any property stops the
        // remaining ones and is ignored.
        try {
            if (seq_bounds != null) {
                entity.setPropertyValue(sequenceKeyStart + "bounds", (string)null);
            }

            if (col_bounds != null) {
                entity.setPropertyValue(collaborationKeyStart + "bounds", (string)null);
            }

            if (seq_isUIUserSize != null) {
                entity.setPropertyValue(sequenceKeyStart + "UserSize", (string)null);
            }

            if (col_isUIUserSize != null) {
                entity.setPropertyValue(collaborationKeyStart + "UserSize", (string)null);
            }

            if (seq_backgroundColor != null) {
                entity.setPropertyValue(sequenceKeyStart + "background_color", (string)null);
            }

            if (col_backgroundColor != null) {
                entity.setPropertyValue(collaborationKeyStart + "background_color", (string)null);
            }

            if (seq_foregroundColor != null) {
                entity.setPropertyValue(sequenceKeyStart + "foreground_color", (string)null);
            }

            if (col_foregroundColor != null) {
                entity.setPropertyValue(collaborationKeyStart + "foreground_color", (string)null);
            }

            // The four separate coordinate keys exist only in the left-key layout and are removed
            // once composed into bounds.
            if (seq_left != null) {
                entity.setPropertyValue(sequenceKeyStart + "Left", (string)null);
                entity.setPropertyValue(sequenceKeyStart + "Top", (string)null);
                entity.setPropertyValue(sequenceKeyStart + "Width", (string)null);
                entity.setPropertyValue(sequenceKeyStart + "Height", (string)null);
            }

            if (col_left != null) {
                entity.setPropertyValue(collaborationKeyStart + "Left", (string)null);
                entity.setPropertyValue(collaborationKeyStart + "Top", (string)null);
                entity.setPropertyValue(collaborationKeyStart + "Width", (string)null);
                entity.setPropertyValue(collaborationKeyStart + "Height", (string)null);
            }

            // Without a reference the entity's legacy values are removed without being stored
            // anywhere.
            if (reference != null) {
                if (seq_bounds != null) {
                    reference.setPropertyValue("seq_bounds", seq_bounds);
                }

                if (col_bounds != null) {
                    reference.setPropertyValue("col_bounds", col_bounds);
                }

                if (seq_isUIUserSize != null) {
                    reference.setPropertyValue("seq_UserSize", seq_isUIUserSize);
                }

                if (col_isUIUserSize != null) {
                    reference.setPropertyValue("col_UserSize", col_isUIUserSize);
                }

                if (seq_backgroundColor != null) {
                    reference.setPropertyValue("seq_background_color", seq_backgroundColor);
                }

                if (col_backgroundColor != null) {
                    reference.setPropertyValue("col_background_color", col_backgroundColor);
                }

                if (seq_foregroundColor != null) {
                    reference.setPropertyValue("seq_foreground_color", seq_foregroundColor);
                }

                if (col_foregroundColor != null) {
                    reference.setPropertyValue("col_foreground_color", col_foregroundColor);
                }
            }
        } catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) {
        }
    }

    /// <summary>
    /// Reference-level counterpart of convertNodeToNewFormat. It is skipped when the reference
    /// already has "seq_bounds", so references converted by the entity pass are left as they are.
    /// </summary>
    private void convertRefNodeToNewFormat(Elrevia.Together.OpenAPI3.Model.Elements.Reference reference) {
        // Only the sequence bounds key is checked; a reference with collaboration bounds but no
        // sequence bounds is still processed.
        if (reference.getPropertyValue("seq_bounds") == null) {
            string seq_left = reference.getPropertyValue("Seq_Left");
            string col_left = reference.getPropertyValue("Collab_Left");
            string sequenceKeyStart = "seq_";
            string collaborationKeyStart = "col_";
            // Prefix selection works the same way as in convertNodeToNewFormat.
            if (seq_left != null || col_left != null) {
                sequenceKeyStart = "Seq_";
                collaborationKeyStart = "Collab_";
            }

            string seq_bounds = reference.getPropertyValue(sequenceKeyStart + "bounds");
            string col_bounds = reference.getPropertyValue(collaborationKeyStart + "bounds");
            if (seq_left != null) {
                string seq_top = reference.getPropertyValue(sequenceKeyStart + "Top");
                string seq_width = reference.getPropertyValue(sequenceKeyStart + "Width");
                string seq_height = reference.getPropertyValue(sequenceKeyStart + "Height");
                System.Text.StringBuilder bounds = new System.Text.StringBuilder(seq_left);
                bounds.Append(",");
                bounds.Append(seq_top);
                bounds.Append(",");
                bounds.Append(seq_width);
                bounds.Append(",");
                bounds.Append(seq_height);
                seq_bounds = bounds.ToString();
            }

            if (col_left != null) {
                string col_top = reference.getPropertyValue(collaborationKeyStart + "Top");
                string col_width = reference.getPropertyValue(collaborationKeyStart + "Width");
                string col_height = reference.getPropertyValue(collaborationKeyStart + "Height");
                System.Text.StringBuilder bounds = new System.Text.StringBuilder(col_left);
                bounds.Append(",");
                bounds.Append(col_top);
                bounds.Append(",");
                bounds.Append(col_width);
                bounds.Append(",");
                bounds.Append(col_height);
                col_bounds = bounds.ToString();
            }

            string seq_isUIUserSize = reference.getPropertyValue(sequenceKeyStart + "UserSize");
            string col_isUIUserSize = reference.getPropertyValue(collaborationKeyStart + "UserSize");
            string seq_backgroundColor = reference.getPropertyValue(sequenceKeyStart + "background_color");
            string col_backgroundColor = reference.getPropertyValue(collaborationKeyStart + "background_color");
            string seq_foregroundColor = reference.getPropertyValue(sequenceKeyStart + "foreground_color");
            string col_foregroundColor = reference.getPropertyValue(collaborationKeyStart + "foreground_color");
            seq_backgroundColor = this.verifyColor(seq_backgroundColor);
            col_backgroundColor = this.verifyColor(col_backgroundColor);
            seq_foregroundColor = this.verifyColor(seq_foregroundColor);
            col_foregroundColor = this.verifyColor(col_foregroundColor);

            try {
                // With lowercase prefixes the old and new keys coincide. Removal is therefore
                // skipped, and the writes below simply replace the values, with colors normalized.
                if (!"seq_".Equals(sequenceKeyStart)) {
                    if (seq_bounds != null) {
                        reference.setPropertyValue(sequenceKeyStart + "bounds", (string)null);
                    }

                    if (col_bounds != null) {
                        reference.setPropertyValue(collaborationKeyStart + "bounds", (string)null);
                    }

                    if (seq_isUIUserSize != null) {
                        reference.setPropertyValue(sequenceKeyStart + "UserSize", (string)null);
                    }

                    if (col_isUIUserSize != null) {
                        reference.setPropertyValue(collaborationKeyStart + "UserSize", (string)null);
                    }

                    if (seq_backgroundColor != null) {
                        reference.setPropertyValue(sequenceKeyStart + "background_color", (string)null);
                    }

                    if (col_backgroundColor != null) {
                        reference.setPropertyValue(collaborationKeyStart + "background_color", (string)null);
                    }

                    if (seq_foregroundColor != null) {
                        reference.setPropertyValue(sequenceKeyStart + "foreground_color", (string)null);
                    }

                    if (col_foregroundColor != null) {
                        reference.setPropertyValue(collaborationKeyStart + "foreground_color", (string)null);
                    }
                }

                if (seq_left != null) {
                    reference.setPropertyValue(sequenceKeyStart + "Left", (string)null);
                    reference.setPropertyValue(sequenceKeyStart + "Top", (string)null);
                    reference.setPropertyValue(sequenceKeyStart + "Width", (string)null);
                    reference.setPropertyValue(sequenceKeyStart + "Height", (string)null);
                }

                if (col_left != null) {
                    reference.setPropertyValue(collaborationKeyStart + "Left", (string)null);
                    reference.setPropertyValue(collaborationKeyStart + "Top", (string)null);
                    reference.setPropertyValue(collaborationKeyStart + "Width", (string)null);
                    reference.setPropertyValue(collaborationKeyStart + "Height", (string)null);
                }

                // New-format keys are always lowercase, whichever prefix the values were read
                // under.
                if (seq_bounds != null) {
                    reference.setPropertyValue("seq_bounds", seq_bounds);
                }

                if (col_bounds != null) {
                    reference.setPropertyValue("col_bounds", col_bounds);
                }

                if (seq_isUIUserSize != null) {
                    reference.setPropertyValue("seq_UserSize", seq_isUIUserSize);
                }

                if (col_isUIUserSize != null) {
                    reference.setPropertyValue("col_UserSize", col_isUIUserSize);
                }

                if (seq_backgroundColor != null) {
                    reference.setPropertyValue("seq_background_color", seq_backgroundColor);
                }

                if (col_backgroundColor != null) {
                    reference.setPropertyValue("col_background_color", col_backgroundColor);
                }

                if (seq_foregroundColor != null) {
                    reference.setPropertyValue("seq_foreground_color", seq_foregroundColor);
                }

                if (col_foregroundColor != null) {
                    reference.setPropertyValue("col_foreground_color", col_foregroundColor);
                }
            } catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) {
            }
        }
    }

    /// <summary>
    /// Strings with a comma pass through unchanged; anything else is treated as a color name.
    /// Example: a value such as "Red" goes through Color.FromName and is re-encoded by
    /// ColorUtils.getColorString.
    /// </summary>
    private string verifyColor(string colorString) {
        if (colorString == null) {
            return null;
        } else {
            // Only the presence of a comma is checked; the parts of a comma-separated value are
            // not validated.
            if (colorString.IndexOf(',') < 0) {
                System.Drawing.Color color = System.Drawing.Color.FromName(colorString);
                colorString = Elrevia.Together.OpenAPI3.Utils.ColorUtils.getColorString(color);
            }

            return colorString;
        }
    }

    /// <summary>
    /// Link points prefer the lowercase key and fall back to the capitalized one, separately for
    /// sequence and collaboration.
    /// </summary>
    private void convertLinkToNewFormat(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity, Elrevia.Together.OpenAPI3.Model.Elements.Reference reference) {
        string seq_points = entity.getPropertyValue("seq_LinkPoints");
        string col_points = entity.getPropertyValue("col_LinkPoints");
        // The fallback applies only when the lowercase key is absent.
        if (seq_points == null) {
            seq_points = entity.getPropertyValue("Seq_LinkPoints");
        }

        if (col_points == null) {
            col_points = entity.getPropertyValue("Collab_LinkPoints");
        }

        try {
            if (reference != null) {
                // Both values are written even when null.
                reference.setPropertyValue("seq_LinkPoints", seq_points);
                reference.setPropertyValue("col_LinkPoints", col_points);
            }

            // All four point keys are cleared on the entity, including the lowercase ones used
            // above.
            entity.setPropertyValue("seq_LinkPoints", (string)null);
            entity.setPropertyValue("col_LinkPoints", (string)null);
            entity.setPropertyValue("Seq_LinkPoints", (string)null);
            entity.setPropertyValue("Collab_LinkPoints", (string)null);
        } catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) {
        }
    }

    /// <summary>
    /// A message starts an old-style chain when its chain number is positive and its order number
    /// is zero or absent. Example: chain "3" with no order number gives true, and chain "3" with
    /// order "2" gives false.
    /// </summary>
    private bool checkIsOldMessageChain(Elrevia.Together.OpenAPI3.Model.Elements.Entity message) {
        string chainNumber = message.getPropertyValue("@ChainNumber");
        string orderNumber = message.getPropertyValue("@OrderNumber");
        // Convert.ToInt32 turns a null string into 0, so a missing chain number counts as zero and
        // the result is false. A non-numeric string throws a FormatException.
        return System.Convert.ToInt32(chainNumber) > 0 && System.Convert.ToInt32(orderNumber) == 0;
    }
}
