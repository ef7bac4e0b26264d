/*
 * Wraps System.Type behind an abstract Bridge.Type whose only implementation here, TypeofInfo,
 * forwards each member to the wrapped runtime type. Every wrapper is created through
 * TypeofInfo.Get, which caches one instance per System.Type in a shared locked dictionary, so
 * repeated lookups of a type return the same object. Of(t) resolves the runtime type of a value,
 * while Of<T>() resolves the static type argument through a per-T static field. Type results such
 * as BaseType or ElementType are wrapped again through the same cache.
 */
using System;
using System.Collections.Generic;

namespace Bridge
{
    public abstract class Type : IEquatable<Type>
    {
        public abstract bool Is(Type other);

        public abstract bool IsAssignableFrom(Type other);

        /// <summary>
        /// Uses the runtime type of t, not T, so a string passed as object yields the string
        /// wrapper; a null t throws NullReferenceException from GetType.
        /// </summary>
        public static Type Of<T>(T t)
        {
            return TypeofInfo.Get(t.GetType());
        }

        /// <summary>
        /// Reads the per-T static field, so after the first call for a given T no dictionary lookup
        /// or lock is taken.
        /// </summary>
        public static Type Of<T>()
        {
            return TypeCached<T>.Value;
        }

        /// <summary>
        /// Private, so the only Bridge.Type instances are those handed out by Get.
        /// </summary>
        private class TypeofInfo : Type
        {
            private readonly System.Type Type;

            private TypeofInfo(System.Type Type)
            {
                this.Type = Type;
            }

            /// <summary>
            /// Reverses the operands and asks other whether it is this, so
            /// Of&lt;object&gt;().IsAssignableFrom(Of&lt;string&gt;()) becomes string.Is(object)
            /// and returns true.
            /// </summary>
            public override bool IsAssignableFrom(Type other)
            {
                return other.Is(this);
            }
 
            /// <summary>
            /// True when a value of this type can be assigned to a variable of other's type. Any
            /// other that is not a TypeofInfo, including null, gives false.
            /// </summary>
            public override bool Is(Type other)
            {
                var r = other as TypeofInfo;
                return r != null && r.Type.IsAssignableFrom(Type);
            }

            /// <summary>
            /// Get maps a null base type, as for System.Object or an interface, to a null result
            /// instead of a wrapper.
            /// </summary>
            public override Type BaseType
            {
                get { return Get(Type.BaseType); }
            }

            public override string Name
            {
                get { return Type.Name; }
            }

            public override string FullName
            {
                get { return Type.FullName; }
            }

            public override Type DeclaringType
            {
                get { return Get(Type.DeclaringType); }
            }

            public override bool IsAbstract
            {
                get { return Type.IsAbstract; }
            }

            public override bool IsArray
            {
                get { return Type.IsArray; }
            }

            public override bool HasElementType
            {
                get { return Type.HasElementType; }
            }

            public override Type ElementType
            {
                get { return Get(Type.GetElementType()); }
            }

            public override bool IsEnum
            {
                get { return Type.IsEnum; }
            }

            public override bool IsInterface
            {
                get { return Type.IsInterface; }
            }

            public override bool IsPrimitive
            {
                 get { return Type.IsPrimitive; }
            }

            public override bool IsPublic
            {
                 get { return Type.IsPublic; }
            }

            public override bool IsNotPublic
            {
                get { return Type.IsNotPublic; }
            }

            public override bool IsSealed
            {
                get { return Type.IsSealed; }
            }

            public override bool IsValueType
            {
                get { return Type.IsValueType; }
            }

            public override int GetArrayRank()
            {
                return Type.GetArrayRank();
            }

            public override Type MakeArrayType()
            {
                return Get(Type.MakeArrayType());
            }

            public override Type MakeArrayType(int rank)
            {
                return Get(Type.MakeArrayType(rank));
            }

            public override string Namespace
            {
                get { return Type.Namespace; }
            }

            /// <summary>
            /// The loop only unwraps types that are abstract and also have an element type,
            /// stepping to the element type until one of those fails. Activator then needs a public
            /// parameterless constructor on the resulting type.
            /// </summary>
            public override object CreateInstance()
            {
                var type = Type;
                while (type.IsAbstract && type.HasElementType) type = type.GetElementType();

                return Activator.CreateInstance(type);
            }

            /// <summary>
            /// Compares the wrapped System.Type objects. Because Get caches one wrapper per type,
            /// this matches reference equality for wrappers it produced.
            /// </summary>
            public override bool Equals(Type other)
            {
                var r = other as TypeofInfo;

                if (r == null)
                    return false;

                return Type == r.Type;
            }

            /// <summary>
            /// Enum.Parse throws ArgumentException when the wrapped type is not an enum or the text
            /// names no member.
            /// </summary>
            public override object EnumParse(string value)
            {
                return Enum.Parse(Type, value);
            }

            /// <summary>
            /// Hashes the wrapped System.Type, consistent with Equals, so wrappers can serve as
            /// dictionary keys.
            /// </summary>
            public override int GetHashCode()
            {
                return Type.GetHashCode();
            }

            #region Helpers

            /// <summary>
            /// Shared by all threads and never emptied, so each distinct type looked up stays
            /// cached for the life of the process.
            /// </summary>
            static readonly Dictionary<System.Type, TypeofInfo> dict = new Dictionary<System.Type, TypeofInfo>();

            /// <summary>
            /// Returns null for null input so optional results such as DeclaringType or ElementType
            /// pass through as null.
            /// </summary>
            public static TypeofInfo Get(System.Type type)
            {
                if (type == null)
                    return null;

                TypeofInfo r;

                // The lookup and the insert happen under one lock, so two threads asking for the
                // same type cannot both add it.
                lock (dict)
                {
                    if (!dict.TryGetValue(type, out r))
                    {
                        r = new TypeofInfo(type);
                        dict.Add(type, r);
                    }
                }

                return r;
            }

            #endregion
        }

        /// <summary>
        /// The runtime runs the field initializer once per closed T, giving each generic argument
        /// its own cached wrapper.
        /// </summary>
        static class TypeCached<T>
        {
            public static readonly Type Value = TypeofInfo.Get(typeof(T));
        }

        public abstract Type BaseType { get; }

        /// <summary>
        /// Type name
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Full qualifed type name
        /// </summary>
        public abstract string FullName { get; }

        public abstract Type DeclaringType { get; }

        public abstract bool IsAbstract { get; }

        /// <summary>
        /// Is this type an array (true) or a (primite) type (false)?
        /// </summary>
        public abstract bool IsArray { get; }

        public abstract bool HasElementType { get; }

        /// <summary>
        /// An example: for an int[] type will return int (not an int array type!)
        /// </summary>
        public abstract Type ElementType { get; }

        public abstract int GetArrayRank();

        public abstract Type MakeArrayType();

        public abstract Type MakeArrayType(int rank);

        public abstract bool IsEnum { get; }

        /// <summary>
        /// Interface e.g System.IDisposable
        /// </summary>
        public abstract bool IsInterface { get; }

        /// <summary>
        /// Example: int, double, ...
        /// </summary>
        public abstract bool IsPrimitive { get; }

        public abstract bool IsPublic { get; }

        public abstract bool IsNotPublic { get; }

        public abstract bool IsSealed { get; }

        public abstract bool IsValueType { get; }

        public abstract string Namespace { get; }

        public abstract object CreateInstance();

        public abstract bool Equals(Type other);

        public abstract object EnumParse(string value);
    }
}
