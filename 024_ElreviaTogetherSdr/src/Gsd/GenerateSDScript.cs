/*
 * Builds a sequence diagram from one selected operation. run takes the first context element and
 * checks that it is a method inside a package that can hold a sequence diagram. It then builds a
 * call model rooted at that method and collects the classes the model reaches. It shows a dialog
 * that supplies a class filter. If the dialog returns OK, an undoable command sets up the diagram
 * model, adds an actor, the initial message and the visited child events, and can link the method
 * to the diagram. One progress object is shared by these steps and is restarted for model building
 * and again for generation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Elrevia.Together;
using Elrevia.Together.Sdr.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Gsd.Dsp;
using Elrevia.Together.Sdr.Gsd.Ui;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.HyperLinks;

namespace Elrevia.Together.Sdr.Gsd {
    internal class GenerateSDScript {
        // Not making sense to display progress for generating up to 10 items
        private const int MAX_ELEMENTS_TO_SHOW_PROGRESS = 10;

        /// <summary>
        /// The first progress phase is sized as CallDepth times this value, so a CallDepth of 3
        /// gives a bar of 21 steps.
        /// </summary>
        private const int PROGRESS_BAR_MULTIPLIER = 7;

        private SdrOptions myOptions;
        /// <summary>
        /// run replaces this instance, but it starts non-null so stopProgress can be called before
        /// run.
        /// </summary>
        private SdrProgress myProgress = new SdrProgress();

        /*============= IMPLEMENTATION =============*/
        /// <summary>
        /// Generates a sequence diagram that executes the given operation and all operation subsequently called.
        /// </summary>
        /// <param name="contextElements"></param>
        internal ReferenceCollection run(IList contextElements) {
            //------- READ INITMETHOD -------
            Entity model = null;
            SciMethod myInitMethod = null;
            // Only the first element is examined, because every path through the body either
            // returns or breaks.
            foreach(Entity entity in contextElements) {
                SciElement element = ModelUtils.convertToSciElement(entity);
                if(!(element is SciMethod)) {
                    Diagnostic.printError(ResourceGate.loadString("$noOperationSelected"));
                    return null;
                }

                model = ModelUtils.getContainingPackageForElement(entity);
                if(model == null) {
                    Diagnostic.printError(ResourceGate.loadString("$messageCouldntFindContainingPackage"));
                    return null;
                }
                // Unlike the checks above, a refusal here prints no error; the method simply
                // returns null.
                if(!canCreateDiagram(model)) {
                    return null;
                }
                myInitMethod = (SciMethod)element;
                break;
            }

            myOptions = new SdrOptions(model);
            // The name is "Class.method": a method save on class Order gives "Order.save". It also
            // appears in the command's undo Description.
            myOptions.DiagramName = myInitMethod.ContainingClass.Name + "." + myInitMethod.Name;
            myProgress = new SdrProgress();
            myProgress.start(myOptions.CallDepth * PROGRESS_BAR_MULTIPLIER);

            // The reset comes before createDspModel, which gets its initial context from
            // ClassContextFactory.Instance.
            ClassContextFactory.Reset();
            DspMessage myDspModel = createDspModel(myInitMethod);

            // create dictionary of contained classes
            Dictionary<SciClass, Object> contClassesDict = new Dictionary<SciClass, Object>();
            // The dictionary is used as a set with null values, so a class reached by many
            // messages is recorded once.
            collectClasses(myDspModel, contClassesDict);

            GsdExpert myGsdExpert = new GsdExpert(contClassesDict.Keys, myOptions);

            // The filter is read before the dialog is shown, and this same reference is later
            // handed to GenseqCommand.
            ClassFilter myClassFilter = myGsdExpert.Filter;

            // The model-building phase ends before the modal dialog opens.
            myProgress.finish();

            ReferenceCollection createdRC = null;

            if(System.Windows.Forms.DialogResult.OK == myGsdExpert.ShowDialog()) {
                try {
                    // how many elements we are going to generate in total
                    int totalChildEvents = this.countChildEvents(myDspModel);
                    // A bar appears only above 10 events: 10 events show none, and 11 start a bar
                    // of 11 steps.
                    if(totalChildEvents > MAX_ELEMENTS_TO_SHOW_PROGRESS) {
                        myProgress.start(totalChildEvents);
                    }

                    GenseqCommand myCommand = new GenseqCommand(model, myDspModel, myClassFilter, myOptions);
                    // Going through the command processor lets the whole generation be undone as
                    // one command.
                    CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(myCommand);

                    // SdaModel stays null when Execute could not set up the model, so createdRC
                    // stays null.
                    SdaModel myGsdModel = myCommand.SdaModel;
                    if(myGsdModel != null) {
                        createdRC = myGsdModel.CorrespondingDiagram;
                    }
                } catch {
                    // do nothing, just put into finally block
                } finally {
                    // This ends the generation phase whether the command succeeded or threw; the
                    // exception itself is swallowed by the empty catch.
                    myProgress.finish();
                }
            }

            // The result is null after a failed check, a cancelled dialog, or an exception before
            // the diagram was read.
            return createdRC;
        }
        //------ implementation details -------

        internal DspMessage createDspModel(SciMethod initMethod) {
            // creates the dynamic system view
            EventProcessor myEventProcessor = new EventProcessor(null, myProgress);
            ClassContext initContext = ClassContextFactory.Instance.CreateVariableContext(initMethod.ContainingClass, false);
            // The starting context is labelled "initial" for display.
            initContext.PresentableName = "initial";
            DspMessage initDspMessage = DspEventFactory.CreateMessageForMethod(myEventProcessor.Event, initMethod, null, initContext);
            // Processing fills in the events under initDspMessage, which becomes the root walked
            // by collectClasses and countChildEvents.
            myEventProcessor.processChildMessage(initDspMessage);
            return initDspMessage;
        }

        private void showDiagram(SdaModel diagrams) {
            //----- model access -----
            DiagramManagerAccess.Manager.openDiagram(diagrams.CorrespondingDiagram);
        }

        private bool canCreateDiagram(Entity myContainingPackage) {
            if(myContainingPackage == null) {
                return false;
            }
            try {
                // Asks whether the package accepts a child of type "rc:Sequence Diagram". Any
                // exception from the query counts as a refusal.
                return myContainingPackage.canCreateChildReferenceCollection("rc:Sequence Diagram", null);
            } catch(Exception) {
                return false;
            }
        }

        /// <summary>
        /// Collects classes from the method and all called methods, groups them by classes
        /// </summary>
        /// <param name="dspParentEvent"></param>
        /// <param name="classes"></param>
        private void collectClasses(DspEvent dspParentEvent, Dictionary<SciClass, Object> classes) {
            // The walk is depth-first over every event. Only DspMessage events add their target
            // class, but recursion also enters non-message events, so messages nested under them
            // are still found.
            foreach(DspEvent dspEvent in dspParentEvent.ChildEvents) {
                if(dspEvent is DspMessage) {
                    classes[dspEvent.TargetContext.Clazz] = null;
                }
                this.collectClasses(dspEvent, classes);
            }
        }

        /// <summary>
        /// Counts every descendant but not the root itself. For example, a root with two children,
        /// one of which has three children, gives 5.
        /// </summary>
        private int countChildEvents(DspEvent dspParentEvent) {
            int result = 0;
            foreach(DspEvent dspEvent in dspParentEvent.ChildEvents) {
                ++result;
                result += countChildEvents(dspEvent);
            }
            return result;
        }

        internal void stopProgress() {
            // The null check guards against the field being cleared from outside run.
            if(this.myProgress != null) {
                this.myProgress.finish();
            }
        }

        /// <summary>
        /// Carries everything generation needs so that Execute can be run as an undoable command.
        /// The result is exposed through SdaModel after execution.
        /// </summary>
        private class GenseqCommand : IUndoableCommand {
            private Entity containingPackage;
            private DspMessage message;
            private ClassFilter filter;
            private SdrOptions options;
            private SdaModel sdaModel;
            private Elrevia.Together.OpenAPI3.Undo.IUndoContext[] myUndoContexts;

            public GenseqCommand(Entity containingPackage, DspMessage message, ClassFilter filter, SdrOptions options) {
                this.containingPackage = containingPackage;
                this.message = message;
                this.filter = filter;
                this.options = options;
                // A single undo context is registered for the command.
                this.myUndoContexts = new Elrevia.Together.OpenAPI3.Undo.IUndoContext[] { Elrevia.Together.InternalAPI.Util.Undo.UndoContext.ModelViewContext };
            }

            public string Description {
                get {
                    // The text is the loaded resource string followed by the diagram name, for
                    // example followed by "Order.save".
                    return ResourceGate.loadString("$generateSD") + this.options.DiagramName;
                }
            }

            public Elrevia.Together.OpenAPI3.Undo.IUndoContext[] GetUndoContexts() {
                return this.myUndoContexts;
            }

            public void Execute() {
                // The model element for the routine is resolved first; it is only used later as
                // the hyperlink owner.
                Element messageElement = ModelUtils.convertToElement(this.message.Routine);
                this.sdaModel = SdaModelAccess.Instance.setupModel(containingPackage, options.DiagramName);
                // When setup fails, an error is printed and sdaModel stays null, which run treats
                // as no diagram.
                if(this.sdaModel == null) {
                    Diagnostic.printError(ResourceGate.loadString("$coudntCreateSD"));
                    return;
                }
                SdaFactory mySdaFactory = this.sdaModel.Factory;
                SdaObject actorObject = mySdaFactory.createObject();
                // The actor object is the sender of the initial message.
                actorObject.setProperty(SdaProperties.STEREOTYPE, StereotypeValues.ACTOR);

                SdaObject destObject = DspToSdaUtil.GetDestinationObject(this.message, mySdaFactory);
                Elrevia.Together.OpenAPI3.SDA.Events.SdaMessage initMsg = mySdaFactory.createInitialMessage(actorObject, destObject);
                // Returning here leaves sdaModel set, so run still returns the partly built
                // diagram.
                if(initMsg == null) {
                    Diagnostic.printWarning(ResourceGate.loadString("$messageInitialMsgIsNull"));
                    return;
                }
                DspToSdaUtil.SetProperties(initMsg, this.message);
                DspToGsdVisitor myVisitor = new DspToGsdVisitor(mySdaFactory, options, filter);
                // The visitor adds the message's child events after initMsg, applying the chosen
                // filter and options.
                myVisitor.visitEventChildren(this.message, initMsg);

                ReferenceCollection correspondingDiagram = this.sdaModel.CorrespondingDiagram;
                // A link from the method to the new diagram is added only when the option is on
                // and a URL item could be created.
                if(this.options.CreateHyperlink) {
                    IUrlItem hlItem = HyperlinkManagerAccess.HyperlinkManager.CreateUrlItem(correspondingDiagram);

                    if(hlItem != null) {
                        HyperlinkManagerAccess.HyperlinkManager.AddHyperlink(messageElement, hlItem.Url);
                    }
                }

                if(correspondingDiagram != null) {
                    correspondingDiagram.references();
                }
            }

            public SdaModel SdaModel {
                get {
                    return this.sdaModel;
                }
            }
        }
    }
}
