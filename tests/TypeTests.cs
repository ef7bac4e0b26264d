/*
 * These xUnit tests fix how Bridge.Type is expected to behave. Looking up by value or by type
 * parameter should give one shared wrapper per type. The tests also cover assignability, names and
 * relatives, flags, array types, instance creation, enum parsing and equality.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Bridge.Tests
{
    /// <summary>
    /// Plain is internal so the flag test can expect IsNotPublic, and Nested gives a declaring type
    /// and a '+'-joined full name.
    /// </summary>
    internal class Plain
    {
        public class Nested
        {
        }
    }

    public class TypeTests
    {
        [Fact]
        public void OfValueUsesTheRuntimeType()
        {
            object s = "text";

            Assert.Equal("String", Type.Of(s).Name);
            Assert.Same(Type.Of(s), s.GetTypeOf());
            // A null value should throw NullReferenceException instead of returning a wrapper,
            // because it has no runtime type to read.
            Assert.Throws<NullReferenceException>(() => Type.Of<object>(null));
        }

        [Fact]
        public void OfDeclaredTypeIsOneCachedWrapper()
        {
            Assert.Same(Type.Of<Plain>(), TypeOf<Plain>.Type);
            // Assert.Same checks identity, so a wrapper reached from an instance must be the very
            // cached object for that type.
            Assert.Same(Type.Of<Plain>(), Type.Of(new Plain()));
        }

        [Fact]
        public void IsFollowsAssignability()
        {
            Assert.True(Type.Of<string>().Is(Type.Of<object>()));
            Assert.False(Type.Of<object>().Is(Type.Of<string>()));
            // Assignability covers implemented generic interfaces, and a null target should give
            // false instead of throwing.
            Assert.True(Type.Of<List<int>>().Is(Type.Of<IEnumerable<int>>()));
            Assert.False(Type.Of<string>().Is(null));
            Assert.True(Type.Of<object>().IsAssignableFrom(Type.Of<string>()));
            Assert.False(Type.Of<string>().IsAssignableFrom(Type.Of<object>()));
        }

        [Fact]
        public void DescribesNamesRelativesAndFlags()
        {
            var nested = Type.Of<Plain.Nested>();
            Assert.Equal("Nested", nested.Name);
            Assert.Equal("Bridge.Tests.Plain+Nested", nested.FullName);
            Assert.Equal("Bridge.Tests", nested.Namespace);
            Assert.Same(Type.Of<Plain>(), nested.DeclaringType);
            // A nested class still has object as its base type, while object itself has no base
            // type and a top-level class has no declaring type.
            Assert.Same(Type.Of<object>(), nested.BaseType);
            Assert.Null(Type.Of<object>().BaseType);
            Assert.Null(Type.Of<Plain>().DeclaringType);

            Assert.True(Type.Of<IDisposable>().IsInterface && Type.Of<IDisposable>().IsAbstract);
            Assert.True(Type.Of<DayOfWeek>().IsEnum && Type.Of<DayOfWeek>().IsValueType);
            Assert.True(Type.Of<int>().IsPrimitive && !Type.Of<decimal>().IsPrimitive);
            Assert.True(Type.Of<string>().IsSealed && Type.Of<string>().IsPublic);
            Assert.True(Type.Of<Plain>().IsNotPublic && !Type.Of<Plain>().IsPublic);
        }

        [Fact]
        public void MakesAndDescribesArrayTypes()
        {
            var array = Type.Of<int>().MakeArrayType();
            var grid = Type.Of<int>().MakeArrayType(2);

            Assert.Same(Type.Of<int[]>(), array);
            Assert.Same(Type.Of<int[,]>(), grid);
            Assert.Equal(2, grid.GetArrayRank());
            Assert.True(array.IsArray && array.HasElementType);
            Assert.Same(Type.Of<int>(), array.ElementType);
            Assert.False(Type.Of<int>().IsArray || Type.Of<int>().HasElementType);
            Assert.Null(Type.Of<int>().ElementType);
        }

        [Fact]
        public void CreatesInstances()
        {
            Assert.IsType<Plain>(Type.Of<Plain>().CreateInstance());
            // Value types give their boxed default, 0 for int, and an interface has no
            // constructor, so MissingMethodException is expected.
            Assert.Equal(0, Type.Of<int>().CreateInstance());
            Assert.Throws<MissingMethodException>(() => Type.Of<IDisposable>().CreateInstance());
        }

        [Fact]
        public void ParsesEnumValues()
        {
            var day = Type.Of<DayOfWeek>();

            Assert.Equal(DayOfWeek.Friday, day.EnumParse("Friday"));
            // Numeric strings parse as well as names, and "1" gives Monday because DayOfWeek
            // counts from Sunday as 0.
            Assert.Equal(DayOfWeek.Monday, day.EnumParse("1"));
            Assert.Equal(DayOfWeek.Sunday, day.EnumParse<DayOfWeek>("Sunday"));
            Assert.Throws<ArgumentException>(() => day.EnumParse("Someday"));
            Assert.Throws<ArgumentException>(() => day.EnumParse(""));
            // Unknown names, empty input and non-enum types each throw ArgumentException, while a
            // generic target the result cannot be cast to throws InvalidCastException.
            Assert.Throws<ArgumentException>(() => Type.Of<int>().EnumParse("1"));
            Assert.Throws<InvalidCastException>(() => day.EnumParse<string>("Sunday"));
        }

        [Fact]
        public void WrappersOfOneTypeAreEqual()
        {
            var first = Type.Of<string>();
            var second = Type.Of((object)"other");
            var names = new Dictionary<Type, string> { { first, "string" } };

            Assert.True(first.Equals(second));
            // Equal hash codes and equality let a dictionary keyed by one wrapper be read with the
            // other.
            Assert.Same(first, second);
            Assert.Equal(first.GetHashCode(), second.GetHashCode());
            Assert.Equal("string", names[second]);
            Assert.False(first.Equals(Type.Of<object>()));
            Assert.False(first.Equals(null));
        }
    }
}
