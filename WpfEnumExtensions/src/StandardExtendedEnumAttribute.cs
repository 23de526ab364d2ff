using System;
namespace WpfEnumExtensions
{
    /// <summary>
    /// Simple implementation of IExtendedEnumAttribute which holds a string property name and an object value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StandardExtendedEnumAttribute : Attribute, INamedExtendedEnumAttribute
    {
        /// <summary>
        /// Backing store for property name used by ExtendedEnum.
        /// </summary>
        private String propertyName;

        /// <summary>
        /// Backing store for value object
        /// </summary>
        private Object value;

        /// <summary>
        /// Initialises a new instance of the StandardExtendedEnumAttribute class.
        /// </summary>
        /// <param name="propertyName">This will be the property name in the ExtendedEnum dynamic object</param>
        /// <param name="value">This is the value that the dynamic property represents</param>
        public StandardExtendedEnumAttribute(String propertyName, Object value)
        {
            // The name becomes a dictionary key in ExtendedEnum, so a null name makes the indexer
            // throw ArgumentNullException when the enum value is first wrapped.
            this.propertyName = propertyName;
            this.value = value;
        }

        /// <summary>
        /// Gets the name of the property as enumerable in the ExtendedEnum dynamic object.
        /// </summary>
        /// <returns>String containing the property name</returns>
        public string GetPropertyName()
        {
            // Because this attribute implements INamedExtendedEnumAttribute, this name is used as
            // it stands, instead of a name taken from the attribute's type name.
            return this.propertyName;
        }

        /// <summary>
        /// Gets the value that the property will return from the ExtendedEnum dynamic object.
        /// </summary>
        /// <returns>The value of the property</returns>
        public object GetValue()
        {
            // Returned as stored. Two attributes with the same name on one field leave only the
            // last one read.
            return this.value;
        }
    }
}
