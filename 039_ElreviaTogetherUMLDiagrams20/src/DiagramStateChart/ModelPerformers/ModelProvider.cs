/*
 * Wires the state chart's model behaviour into the base extension provider by registering
 * performers and default property data. The constructor runs registerPerformers and then
 * registerProperties, and both only call the base's addPerformer and addPropertyData. Performers
 * are registered under a category string such as CProperty, Create, Link, PasteElement,
 * ReferenceProperty, ChildReferences or GetRegistrationClass. A property name is added where the
 * category needs one, along with an element kind. The kind is either a metaclass such as State20
 * or a registration class string such as rc:pseudostate:choice. The rc: strings used here are the
 * ones PseudoStateRegPropertyPerformer returns for each pseudostate kind, so pseudostate
 * registrations depend on that mapping staying in step.
 */
namespace  Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers {

/**
 * <p>Contains specialized logic and behavior for DesignModel elements.</p>
 */
internal class ModelProvider : Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider
{
    /// <summary>
    /// Holds the link property keys for the three state activities. The same string values are
    /// passed as literals to the $doActivity, $entryActivity and $exitActivity registrations in
    /// registerPerformers, so a change here has to be matched there.
    /// </summary>
    private struct DSProperties
    {
        public const string DO_ACTIVITY = "@mod__doActivity";
        public const string EXIT_ACTIVITY = "@mod__exitActivity";
        public const string ENTRY_ACTIVITY = "@mod__entryActivity";
    }

    /// <summary>
    /// Performers are registered before the property defaults. The four $is...State defaults added
    /// afterwards use the same names that the shared StatePropertiesPerformer answers for.
    /// </summary>
    public ModelProvider(string group) : base(group)
    {
        registerPerformers();
        registerProperties();
    }

    /**
     * Registers performers.
     */
    private void registerPerformers()
    {
        //~ Begin custom performers

        var m_NotEmptyElementNamePP = new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.NotEmptyElementNamePropertyPerformer();

        // A single NotEmptyElementNamePropertyPerformer instance serves $name for all seventeen
        // element kinds below, so anything it holds is shared across states, regions, final
        // states, transitions and every pseudostate and connection point reference kind.
        addPerformer("CProperty", "$name", "State20", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "StateMachine", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "Region20", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "FinalState20", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "TransitionLink20", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "rc:pseudostate:initial", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "rc:pseudostate:deephistory", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "rc:pseudostate:shallowhistory", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "rc:pseudostate:join", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "rc:pseudostate:fork", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "rc:pseudostate:junction", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "rc:pseudostate:choice", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "rc:pseudostate:entryPoint", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "rc:pseudostate:exitPoint", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "rc:pseudostate:terminate", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "rc:cpreference:entryPoint", m_NotEmptyElementNamePP);
        addPerformer("CProperty", "$name", "rc:cpreference:exitPoint", m_NotEmptyElementNamePP);
        // Guards on transition links and internal transitions each get their own
        // TransitionGuardPropertyPerformer. That performer keeps the guard text in the body of a
        // Constraint child.
        addPerformer("CProperty", "@guard", "TransitionLink20", new TransitionGuardPropertyPerformer());
        addPerformer("CProperty", "@guard", "InternalTransition20", new TransitionGuardPropertyPerformer());
        // The state invariant is also kept as the body of the state's first Constraint child,
        // through StateInvariantPropertyPerformer.
        addPerformer("CProperty", "@stateInvariant", "State20", new StateInvariantPropertyPerformer());

        // One StatePropertiesPerformer answers all four derived state flags. It computes them from
        // the state's Region20 and submachine children and refuses writes to them.
        var m_StateKindPP = new StatePropertiesPerformer();

        addPerformer("CProperty", "$isCompositeState", "State20", m_StateKindPP);
        addPerformer("CProperty", "$isSimpleState", "State20", m_StateKindPP);
        addPerformer("CProperty", "$isOrthogonalState", "State20", m_StateKindPP);
        addPerformer("CProperty", "$isSubmachineState", "State20", m_StateKindPP);

        addPerformer("CProperty", "@isReentrant", "StateMachine", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("@isReentrant"));

        // Each activity is registered with its link kind, the property name, and the matching
        // DSProperties key as the third argument.
        addPerformer("CProperty", "$doActivity", "State20", new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.LinkedPropertyPerformer("DoActivityLink", "$doActivity", "@mod__doActivity"));
        addPerformer("CProperty", "$entryActivity", "State20", new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.LinkedPropertyPerformer("EntryActivityLink", "$entryActivity", "@mod__entryActivity"));
        addPerformer("CProperty", "$exitActivity", "State20", new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.LinkedPropertyPerformer("ExitActivityLink", "$exitActivity", "@mod__exitActivity"));

        // These three linked properties pass null as the third argument and add a true flag,
        // unlike the activity links above.
        addPerformer("CProperty", "$Submachine", "State20", new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.LinkedPropertyPerformer("submachine", "$Submachine", null, true));
        addPerformer("CProperty", "@statemachineContext", "StateMachine", new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.LinkedPropertyPerformer("SD20_Interaction_LinkToContext", "@statemachineContext", null, true));
        addPerformer("CProperty", "@specification", "StateMachine", new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.LinkedPropertyPerformer("SD20_Interaction_LinkToSpecification", "@specification", null, true));

        addPerformer("CProperty", "$Entry", "rc:cpreference:entryPoint", new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.CombinedPropertyPerformer("entry", "$Entry", null, false));
        addPerformer("CProperty", "$Exit", "rc:cpreference:exitPoint", new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.CombinedPropertyPerformer("exit", "$Exit", null, false));

        // The effect of both transition kinds is a linked property over the "effect" link with no
        // third key, and each kind gets its own performer instance.
        addPerformer("CProperty", "@__effect", "TransitionLink20", new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.LinkedPropertyPerformer("effect", "@__effect", null));
        addPerformer("CProperty", "@__effect", "InternalTransition20", new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.LinkedPropertyPerformer("effect", "@__effect", null));

        // Transition links have dedicated performers for linking, creating, pasting and child
        // entities. Creating a Constraint under them uses the four-argument form keyed by
        // TransitionLink20 as the parent kind.
        addPerformer("Link", "TransitionLink20", new TransitionLinkPerformer());
        addPerformer("Create", "TransitionLink20", new CreateTransitionLinkPerformer());
        addPerformer("Create", "Constraint", "TransitionLink20", new ConstraintCreatePerformer());
        addPerformer("PasteElement", "TransitionLink20", new TransitionLinkPastePerformer());
        // Initial pseudostates have two Create registrations: a general one, and one keyed by
        // Region20 that uses InitialStateCreatePerformer for creation inside a region.
        addPerformer("Create", "rc:pseudostate:initial", new CreatePseudoStatePerformer("initial"));
        addPerformer("Create", "rc:pseudostate:initial", "Region20", new InitialStateCreatePerformer());
        // Deep and shallow history use their own subclasses. ShallowHistoryCreatePerformer, for
        // example, refuses creation when the parent already holds a shallow history. The other
        // kinds use CreatePseudoStatePerformer with their kind string.
        addPerformer("Create", "rc:pseudostate:deephistory", new DeepHistoryCreatePerformer());
        addPerformer("Create", "rc:pseudostate:shallowhistory", new ShallowHistoryCreatePerformer());
        addPerformer("Create", "rc:pseudostate:join", new CreatePseudoStatePerformer("join"));
        addPerformer("Create", "rc:pseudostate:fork", new CreatePseudoStatePerformer("fork"));
        addPerformer("Create", "rc:pseudostate:junction", new CreatePseudoStatePerformer("junction"));
        addPerformer("Create", "rc:pseudostate:choice", new CreatePseudoStatePerformer("choice"));
        addPerformer("Create", "rc:pseudostate:entryPoint", new CreatePseudoStatePerformer("entryPoint"));
        addPerformer("Create", "rc:pseudostate:exitPoint", new CreatePseudoStatePerformer("exitPoint"));
        addPerformer("Create", "rc:pseudostate:terminate", new CreatePseudoStatePerformer("terminate"));
        addPerformer("Create", "rc:cpreference:entryPoint", new EntryPointReferenceCreatePerformer());
        addPerformer("Create", "rc:cpreference:exitPoint", new ExitPointReferenceCreatePerformer());

        addPerformer("ChildEntities", "TransitionLink20", new Elrevia.Together.ModelBasics.DesignPerformers.DMChildEntitiesPerformer());

        // For PseudoState20 elements, the rc: strings produced by PseudoStateRegPropertyPerformer
        // are the element kinds that the pseudostate registrations in this method are keyed by.
        addPerformer("GetRegistrationClass", "PseudoState20", new PseudoStateRegPropertyPerformer());
        addPerformer("GetRegistrationClass", "ConnectionPointReference", new ConnectionPointReferenceRegPropertyPerformer());

        // One ColorPropertyPerformer set to black is shared by the initial, fork, join and
        // junction pseudostates for background_color.
        var _BGCPP = new Elrevia.Together.ModelBasics.DesignPerformers.ColorPropertyPerformer("background_color", 
            System.Drawing.Color.Black);
        addPerformer("ReferenceProperty", "background_color", "rc:pseudostate:initial", _BGCPP);
        addPerformer("ReferenceProperty", "background_color", "rc:pseudostate:fork", _BGCPP);
        addPerformer("ReferenceProperty", "background_color", "rc:pseudostate:join", _BGCPP);
        addPerformer("ReferenceProperty", "background_color", "rc:pseudostate:junction", _BGCPP);
        // The trigger of a transition link is an in-place reference property. The ChildReferences
        // registration below is given the same "@__trigger" name.
        addPerformer("ReferenceProperty", "@__trigger", "TransitionLink20", new TransitionLinkInplacePropertyPerformer());
        addPerformer("ChildReferences", "TransitionLink20", new Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference.ChildPropertyReferencesPerformer("@__trigger"));

		// For choice, entry and exit points and both connection point references, the $name
		// reference property uses the shared DelegatingToEntityPropertyPerformer.Instance. Each of
		// these is paired with a ChildReferences registration over $name.
		addPerformer("ReferenceProperty", "$name", "rc:pseudostate:choice", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
        addPerformer("ChildReferences", "rc:pseudostate:choice", new Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference.ChildPropertyReferencesPerformer("$name"));

		addPerformer("ReferenceProperty", "$name", "rc:pseudostate:entryPoint", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
        addPerformer("ChildReferences", "rc:pseudostate:entryPoint", new Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference.ChildPropertyReferencesPerformer("$name"));
		addPerformer("ReferenceProperty", "$name", "rc:pseudostate:exitPoint", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
        addPerformer("ChildReferences", "rc:pseudostate:exitPoint", new Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference.ChildPropertyReferencesPerformer("$name"));
		addPerformer("ReferenceProperty", "$name", "rc:cpreference:exitPoint", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
        addPerformer("ChildReferences", "rc:cpreference:exitPoint", new Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference.ChildPropertyReferencesPerformer("$name"));
		addPerformer("ReferenceProperty", "$name", "rc:cpreference:entryPoint", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
        addPerformer("ChildReferences", "rc:cpreference:entryPoint", new Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference.ChildPropertyReferencesPerformer("$name"));
    }

    /**
     * Registers properties.
     */
    private void registerProperties()
    {
        //~ Begin data properties

        addPropertyData("$isCompositeState", false);
        // Together with the $isCompositeState line above, these set false as the default data for
        // the four derived flags that StatePropertiesPerformer computes and rejects writes to.
        addPropertyData("$isSimpleState", false);
        addPropertyData("$isOrthogonalState", false);
        addPropertyData("$isSubmachineState", false);

    }
}
}
