using System;
using System.ComponentModel;

namespace WpfEnumExtensions
{
    /// <summary>
    /// Extension to the System.ComponentModel.DisplayNameAttribute that meets the EnumExtensions interface requirements
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDisplayNameAttribute : DisplayNameAttribute, IExtendedEnumAttribute
    {
        /// <summary>
        /// Initialises a new instance of the EnumDisplayNameAttribute class.
        /// </summary>
        public EnumDisplayNameAttribute()
        {
        }

        /// <summary>
        /// Initialises a new instance of the EnumDisplayNameAttribute class.
        /// </summary>
        /// <param name="displayName">The display name for the enum value</param>
        public EnumDisplayNameAttribute(string displayName) : base(displayName)
        {
        }

        /// <summary>
        /// Gets the value which will be returned to the extended enum, the display name.
        /// </summary>
        /// <returns>The display name (aka the property's value)</returns>
        public object GetValue()
        {
            // The value is exposed under the derived property name "EnumDisplayName", since this
            // attribute does not implement INamedExtendedEnumAttribute. ExtendedEnum.ToString also
            // reads DisplayName directly from this attribute.
            return this.DisplayName;
        }
    }
}
