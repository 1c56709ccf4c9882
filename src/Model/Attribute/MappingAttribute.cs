namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Base of the attributes that describe how the model is mapped.
    /// </summary>
    public abstract class MappingAttribute : System.Attribute
    {
    }
}
