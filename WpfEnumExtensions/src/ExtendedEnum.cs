using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;

namespace WpfEnumExtensions
{
    /// <summary>
    /// Simple dynamic object containing local properties built from attributes found on a specified enum value
    /// </summary>
    /// <typeparam name="T">Specify an enum type. The enum value supplied will come from this enum.</typeparam>
    public class ExtendedEnum<T> : DynamicObject
    {
        /// <summary>
        /// Simple flyweight caching dictionary which contains the extended enums created for each value of each extended enum
        /// </summary>
        private static Dictionary<T, ExtendedEnum<T>> enumMap = new Dictionary<T, ExtendedEnum<T>>();

        /// <summary>
        /// This is an instance of the enum value that this ExtendedEnum adds properties to
        /// </summary>
        private T enumValue;

        /// <summary>
        /// Field contains the local dictionary that has a reference to the full list of properties and their values
        /// </summary>
        private Dictionary<string, object> properties = new Dictionary<string, object>();

        /// <summary>
        /// Backing store for any EnumDisplayName attribute
        /// </summary>
        private EnumDisplayNameAttribute enumDisplayNameAttribute;

        /// <summary>
        /// Initializes a new instance of the ExtendedEnum class.
        /// This is a private constructor so that it can use the flyweight pattern to ensure an ExtendedEnum is only created once for each enum value.
        /// </summary>
        /// <param name="enumValue">The enum to examine</param>
        private ExtendedEnum(T enumValue)
        {
            this.enumValue = enumValue;
            this.ExtractAttributes();
        }

        /// <summary>
        /// Gets an ExtendedEnum for the supplied enum value
        /// </summary>
        /// <param name="enumValue">Any enum</param>
        /// <returns>An ExtendedEnum instance for the supplied enum value, this is cached for speed</returns>
        public static ExtendedEnum<T> GetValue(Enum enumValue)
        {
            // Only an exact type match is accepted. Another enum type, even one with the same
            // values, is rejected. A null argument throws NullReferenceException here.
            if (typeof(T) != enumValue.GetType())
            {
                throw new ArgumentException();
            }
            return GetValue((T)(object)enumValue);
        }

        /// <summary>
        /// Flyweight case for ExtendedEnum by enum value, name this is the one that actually goes and creates the new ExtendedEnum if required
        /// </summary>
        /// <param name="enumValue">The enum value to retrieve the ExtendedEnum for</param>
        /// <returns>The ExtendedEnum</returns>
        private static ExtendedEnum<T> GetValue(T enumValue)
        {
            ExtendedEnum<T> extendedEnum;
            // The lookup and insert happen under one lock, so concurrent callers always get the
            // same instance for a value. The constructor runs inside the lock, and each closed T
            // has its own static map.
            lock (enumMap)
            {
                if (!enumMap.TryGetValue(enumValue, out extendedEnum))
                {
                    extendedEnum = enumMap[enumValue] = new ExtendedEnum<T>(enumValue);
                }
            }
            return extendedEnum;
        }

        /// <summary>
        /// Examines the enum for all attributes that implement the IExtendedEnumAttribute interface and consumes the attribute, adding the name and value to the local dictionary
        /// </summary>
        private void ExtractAttributes()
        {
            // Lookup is by member name, so a value with no single named member, such as a combined
            // flags value or an undefined number, finds no field and gets no properties, only the
            // display name below.
            FieldInfo fi = typeof(T).GetField(this.enumValue.ToString());
            if (fi != null)
            {
                foreach (IExtendedEnumAttribute attr in fi.GetCustomAttributes(typeof(IExtendedEnumAttribute), false))
                {
                    // Unnamed attributes take their type name with the suffix removed, e.g.
                    // ColourAttribute exposes "Colour" and EnumDisplayNameAttribute exposes
                    // "EnumDisplayName".
                    string propertyName = (attr is INamedExtendedEnumAttribute) ? ((INamedExtendedEnumAttribute)attr).GetPropertyName() : this.GetCleanAttributeName(attr.GetType().Name);
                    // The indexer overwrites rather than adds, so a later attribute with the same
                    // property name replaces the earlier value.
                    this.properties[propertyName] = attr.GetValue();
                    if (attr is EnumDisplayNameAttribute)
                    {
                        this.enumDisplayNameAttribute = (EnumDisplayNameAttribute)attr;
                    }
                }
            }
            if (this.enumDisplayNameAttribute == null)
            {
                // The cast uses the implicit operator back to the enum, so with no display
                // attribute the display name falls back to the enum's own text: the member name,
                // or the flags list or number of a value with no single named member.
                this.enumDisplayNameAttribute = new EnumDisplayNameAttribute(((T)this).ToString());
            }
        }

        /// <summary>
        /// Helper method to strip the word attribute off the end of attributes if they are not named.
        /// </summary>
        /// <param name="name">The attribute name</param>
        /// <returns>The attribute name without the word attribute at the end if it was present</returns>
        private string GetCleanAttributeName(string name)
        {
            string upperName = name.ToUpperInvariant();
            // The suffix is matched in any case but cut from the original string, e.g.
            // "FooATTRIBUTE" gives "Foo" and "Attribute" alone gives an empty name.
            return upperName.EndsWith("ATTRIBUTE") ? name.Remove(upperName.LastIndexOf("ATTRIBUTE")) : name;
        }

        /// <summary>
        /// Implicit conversion to the original enum from an ExtendedEnum
        /// </summary>
        /// <param name="extendedEnum">The ExtendedEnum that should be implicitly converted to the original enum type</param>
        /// <returns>The wrapped enum</returns>
        public static implicit operator T(ExtendedEnum<T> extendedEnum)
        {
            return extendedEnum.enumValue;
        }

        /// <summary>
        /// Implicit conversion to an ExtendedEnum from any enum
        /// </summary>
        /// <param name="enumValue">Any enum</param>
        /// <returns>An ExtendedEnum wrapping the original enum</returns>
        public static implicit operator ExtendedEnum<T>(Enum enumValue)
        {
            return GetValue(enumValue);
        }

        /// <summary>
        /// Override for TryGetMember which returns any dynamic properties that are on the object
        /// </summary>
        /// <param name="binder">The member binder</param>
        /// <param name="result">The result object to return</param>
        /// <returns>True if the property exists, false otherwise</returns>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // Returning false for an unknown name makes the runtime binder raise its
            // missing-member error, and bindings report a failed path.
            return this.properties.TryGetValue(binder.Name, out result);
        }

        /// <summary>
        /// Override for TrySetMember. This always returns false; setting is not supported on an ExtendedEnum.
        /// </summary>
        /// <param name="binder">The member binder</param>
        /// <param name="value">The value to be set</param>
        /// <returns>Always returns false</returns>
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // Returning false makes any dynamic assignment fail at bind time, so cached instances
            // shared by all callers cannot be altered.
            return false;
        }

        /// <summary>
        /// Gets the 'dynamic' members of this ExtendedEnum; these are the properties created by each attribute on the enum value.
        /// </summary>
        /// <returns>An enumerable collection of the dynamic member names</returns>
        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return this.properties.Keys;
        }

        /// <summary>
        /// Returns the display name of this enum suitable for data binding
        /// </summary>
        /// <returns>The display name of the enum</returns>
        public override string ToString()
        {
            // This is what list controls show when they bind the object directly without a display
            // path.
            return this.enumDisplayNameAttribute.DisplayName;
        }
    }
}
