/*
 * Hands out layout managers, algorithm and property infos, and diagram types. The algorithm keeper
 * and module properties manager are created on first access and then reused. Diagram types are
 * cached by name in a hashtable that is filled with predefined types on the first lookup. A null
 * name maps to "ANY", and any unknown name gets a new type with default constraints, which is
 * cached so later lookups return the same object.
 */
using System;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.util;
using com.tormera.modules.impl.nlayout.adjustment;
using com.tormera.modules.impl.nlayout.util;
using com.tormera.modules.nlayout.uml;

namespace com.tormera.modules.impl.nlayout
{
/// <summary> Static LayoutFactory - can be used to retrieve algorithms handlers,
/// which can be used for retrieving current algorithms and layout vertice
/// </summary>
public class LayoutFactoryImpl : LayoutFactory
{
    #region Property Access
    public virtual AlgorithmsKeeper AlgorithmsKeeper
    {
        get
        {
            if (myAlgorithmsKeeper == null)
            {
                myAlgorithmsKeeper = new AlgorithmsKeeperImpl();
            }
            return myAlgorithmsKeeper;
        }

    }
    public virtual ModulePropertiesManager ModulePropertiesManager
    {
        get
        {
            if (myModulePropertiesManager == null)
            {
                myModulePropertiesManager = new ModulePropertiesManagerImpl();
            }
            return myModulePropertiesManager;
        }

    }
    #endregion
    #region LayoutFactory interface
    public virtual LayoutManager createLayoutManager(DiagramType type, PropertyManager propertyManager)
    {
        return new LayoutManagerImpl(type, propertyManager);
    }
    public virtual AlgorithmInfo createAlgorithmInfo(LService service)
    {
        return new AlgorithmInfoImpl(service);
    }
    public virtual ModulePropertiesInfo createModulePropertiesInfo(LService service)
    {
        // The creator implementation is resolved through the service manager on each call.
        ModulePropertiesInfoCreator creator = (ModulePropertiesInfoCreator)LayoutAccess.ServiceManager.getImplementation(typeof(ModulePropertiesInfoCreator));
        return creator.createModulePropertiesInfo(service);
    }

    public virtual DiagramType getDiagramType(String dtName)
    {
        if (dtName == null)
        {
            dtName = "ANY";
        }
        if (myDaigramTypes == null)
        {
            initDiagramTypes();
        }
        // The hashtable lookup is case-sensitive, so "class" and "CLASS" give different types.
        DiagramType result = (DiagramType)myDaigramTypes[dtName];
        if (result == null)
        {
            result = new DiagramTypeImpl(dtName);
            myDaigramTypes[dtName] = result;
        }
        return result;
    }
    /// <summary>
    /// Registers eight types. USECASE gets constraint 2 and ACTIVITY and STATE get constraint 1;
    /// the other types keep all flags cleared.
    /// </summary>
    private void initDiagramTypes()
    {
        myDaigramTypes = new System.Collections.Hashtable();

        myDaigramTypes["CLASS"] = new DiagramTypeImpl("CLASS");
        myDaigramTypes["COMPONENT"] = new DiagramTypeImpl("COMPONENT");
        myDaigramTypes["SEQUENCE"] = new DiagramTypeImpl("SEQUENCE");
        myDaigramTypes["COLLABORATION"] = new DiagramTypeImpl("COLLABORATION");
        myDaigramTypes["ANY"] = new DiagramTypeImpl("ANY");

        DiagramTypeImpl type = new DiagramTypeImpl("USECASE");
        ((ConstraintSet)type.getConstraints()).setConstraint(2, true);
        myDaigramTypes["USECASE"] = type;

        type = new DiagramTypeImpl("ACTIVITY");
        ((ConstraintSet)type.getConstraints()).setConstraint(1, true);
        myDaigramTypes["ACTIVITY"] = type;

        type = new DiagramTypeImpl("STATE");
        ((ConstraintSet)type.getConstraints()).setConstraint(1, true);
        myDaigramTypes["STATE"] = type;
    }
    #endregion
    private AlgorithmsKeeperImpl myAlgorithmsKeeper;
    private ModulePropertiesManagerImpl myModulePropertiesManager;

    private System.Collections.Hashtable myDaigramTypes;

    /// <summary> This implementation of <code>DiagramType</code> can be created
    /// only by instance of the <code>LayoutFactoryImpl</code>. That is why
    /// it is private inner class of the <code>LayoutFactoryImpl</code>.
    /// Diagram type can be used for description of some constraits.
    /// </summary>
    private class DiagramTypeImpl : DiagramType
    {
        /// <summary>
        /// A constraint set for diagram types whose reset clears all boolean flags.
        /// </summary>
        public class DiagramTypeConstraints : ConstraintSetImpl, Constraints
        {
            public override void resetDefault()
            {
                // Zero clears every boolean constraint, including those set in initDiagramTypes.
                myBoolConstraints = 0;
            }
            #region Constructor(s)
            public DiagramTypeConstraints()
            {
            }
            #endregion
        }

        private string myName;
        private DiagramTypeConstraints myConstraints;
        #region DiagramType interface methodes
        public virtual System.String Name
        {
            get { return myName; }
        }
        public DiagramTypeImpl(System.String name)
        {
            myName = name;
            myConstraints = new DiagramTypeConstraints();
        }
        public virtual Constraints getConstraints()
        {
            return myConstraints;
        }
        #endregion
        #region Object methods overriding
        /// <summary>
        /// Used for logging and shows the name with the constraint set.
        /// </summary>
        public override System.String ToString()
        {
            return "name = " + myName + ", constraints = " + myConstraints;
        }
        #endregion
    }
}
}
