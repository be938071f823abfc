namespace Elrevia.SCI
{
    // base class for all template children:
    //  classes, attributes, methods, parameters, typedefs
    public interface SciTemplateChildInstantiation : SciObject
    {
        // if not an instantiation, null
        ///<S:TestingApiExcludeMethod/>
        SciObject InstantiatedObject { get; }
    }
}
