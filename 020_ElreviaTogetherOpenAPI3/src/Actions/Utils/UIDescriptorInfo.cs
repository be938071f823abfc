namespace Elrevia.Together.OpenAPI3.Actions.Utils
{
    /// <summary>
    /// A simple implementation of IUIDescriptorInfo. It holds either a ready UI descriptor
    /// or only a priority for a use area and a metaclass.
    /// </summary>
    public class UIDescriptorInfo : IUIDescriptorInfo
    {
        private ActionUseArea myUseArea;
        private string myMetaclass;
        private int myPriority;
        private IActionUIDescriptorEx myDescriptor;
        /// <summary>
        /// The default is PriorityOnly, but both constructors overwrite it with the type passed in.
        /// </summary>
        private DescriptorInfoType myType = DescriptorInfoType.PriorityOnly;

        /// <summary>
        /// Creates the new instance with a UI descriptor.
        /// </summary>
        /// <param name="type">the kind of information held</param>
        /// <param name="area">the use area</param>
        /// <param name="metaclass">the metaclass the descriptor belongs to</param>
        /// <param name="descriptor">the UI descriptor</param>
        public UIDescriptorInfo(DescriptorInfoType type, ActionUseArea area, string metaclass, IActionUIDescriptorEx descriptor)
        {
            myType = type;
            myUseArea = area;
            myMetaclass = metaclass;
            myDescriptor = descriptor;
        }

        /// <summary>
        /// Creates the new instance with a priority.
        /// </summary>
        /// <param name="type">the kind of information held</param>
        /// <param name="area">the use area</param>
        /// <param name="metaclass">the metaclass the priority belongs to</param>
        /// <param name="priority">the priority</param>
        public UIDescriptorInfo(DescriptorInfoType type, ActionUseArea area, string metaclass, int priority)
        {
            myType = type;
            myUseArea = area;
            myMetaclass = metaclass;
            myPriority = priority;
        }

        /// <summary>
        /// Indicates the kind of information held.
        /// </summary>
        public DescriptorInfoType InfoType
        {
            get { return myType; }
        }

        /// <summary>
        /// Gets the UI descriptor.
        /// </summary>
        public IActionUIDescriptorEx UIDescriptor
        {
            get { return myDescriptor; }
        }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        public int Priority
        {
            get { return myPriority; }
        }

        /// <summary>
        /// Gets the use area.
        /// </summary>
        public ActionUseArea UseArea
        {
            get { return myUseArea; }
        }

        /// <summary>
        /// Gets the metaclass.
        /// </summary>
        public string Metaclass
        {
            get { return myMetaclass; }
        }
    }//End public class UIDescriptorInfo
}
