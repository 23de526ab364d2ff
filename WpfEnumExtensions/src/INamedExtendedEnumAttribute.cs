namespace WpfEnumExtensions
{
    /// <summary>
    /// This is an extension of IExtendedEnumAttribute to allow the specification of a property name that will look richer when
    /// accessed in XAML as a dynamic property
    /// </summary>
    public interface INamedExtendedEnumAttribute : IExtendedEnumAttribute
    {
        /// <summary>
        /// Method to return the name of the property that will be added to the ExtendedEnum dynamic object.
        /// </summary>
        /// <returns>The name of the property which will be added to ExtendedEnum</returns>
        string GetPropertyName();
    }
}
