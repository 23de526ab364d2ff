namespace WpfEnumExtensions
{
    /// <summary>
    /// Type that derives from Attribute and implements this interface will have the name (or property name) and value added to an ExtendedEnum object
    /// if they are decorated onto an enum value.
    /// </summary>
    public interface IExtendedEnumAttribute
    {
        /// <summary>
        /// Method to return the value of the property that will be added to the ExtendedEnum dynamic object.
        /// </summary>
        /// <returns>The value of the property which will be added to ExtendedEnum</returns>
        object GetValue();
    }
}
