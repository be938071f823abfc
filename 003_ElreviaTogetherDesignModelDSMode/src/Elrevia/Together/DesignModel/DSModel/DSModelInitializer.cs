namespace Elrevia.Together.DesignModel.DSModel {
    /// <exclude />
    /// <summary>
    /// Provides method to initialize the static instance of <see cref="DesignModelAccess.Model"/>.
    /// It will be usefull in kernel tests only!<br/>
    /// It's defined in this class to ensure that the static constructor
    /// of <see cref="DesignModelAccess"/> is called before
    /// setting the static instance of the model.
    /// </summary>
    public abstract class DSModelInitializer {

        /// <summary>
        /// The constructor is relied upon to register itself as the global model; the new instance
        /// is not stored here.
        /// </summary>
        public static void Init() {
            new Impl.DSModelImpl();
        }

    }
}
