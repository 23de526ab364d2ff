/*
 * Checks ExtendedEnum<T> through public calls and dynamic access. A board shows its label and
 * converts back to its enum value. Attributes on a member turn into read-only dynamic properties.
 * A member with no display name prints as its own name, and a value with no member prints as its
 * number.
 */
using System;
using System.Linq;
using CodeProjectForumAnalyzer;
using Microsoft.CSharp.RuntimeBinder;
using WpfEnumExtensions;
using Xunit;

namespace Tests
{
    public class ExtendedEnumTests
    {
        public enum Fruit
        {
            /// <summary>
            /// Banana has both kinds of attribute, so it gets a display name and an extra Colour
            /// property; Apple has none and tests the fallback.
            /// </summary>
            [EnumDisplayName("Ripe banana"), StandardExtendedEnum("Colour", "Yellow")]
            Banana,
            Apple,
        }

        [Fact]
        public void BoardHasItsLabelAndConvertsBack()
        {
            ExtendedEnum<Forums> board = ExtendedEnum<Forums>.GetValue(Forums.CSharp);
            dynamic dynamicBoard = board;
            // Implicit conversion back to the enum value.
            Forums forum = board;

            Assert.Equal("C#", board.ToString());
            Assert.Equal("C#", (string)dynamicBoard.EnumDisplayName);
            Assert.Equal(Forums.CSharp, forum);
        }

        [Fact]
        public void AttributesBecomePropertiesAndNoneGivesMemberName()
        {
            dynamic banana = ExtendedEnum<Fruit>.GetValue(Fruit.Banana);

            Assert.Equal("Yellow", (string)banana.Colour);
            Assert.Equal("Ripe banana", (string)banana.EnumDisplayName);
            // Exactly these two dynamic members exist; they are sorted because their order is not
            // part of the check.
            Assert.Equal(new[] { "Colour", "EnumDisplayName" }, ((ExtendedEnum<Fruit>)banana).GetDynamicMemberNames().Order());
            Assert.Equal("Apple", ExtendedEnum<Fruit>.GetValue(Fruit.Apple).ToString());
            // 5 names no member of Fruit, so ToString gives the number.
            Assert.Equal("5", ExtendedEnum<Fruit>.GetValue((Fruit)5).ToString());
        }

        [Fact]
        public void OtherEnumTypeAndSetAreRefused()
        {
            dynamic banana = ExtendedEnum<Fruit>.GetValue(Fruit.Banana);

            Assert.Throws<ArgumentException>(() => ExtendedEnum<Fruit>.GetValue(Forums.CSharp));
            // Properties that come from attributes can be read but not set.
            Assert.Throws<RuntimeBinderException>(() => banana.Colour = "Green");
        }
    }
}
