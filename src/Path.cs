using System;

namespace CALRIBEX.TELRARA
{
    /// <summary>
    /// A dotted model path, e.g. "Core.Reports" for a type (assembly quick name and type name) or
    /// "Address.City" for a property. Two paths are equal when their text is equal.
    /// </summary>
    /// <remarks>
    /// Inside CALRIBEX.TELRARA namespaces this name hides System.IO.Path; file system calls there
    /// have to be written as System.IO.Path.
    /// </remarks>
    public sealed class Path : IEquatable<Path>
    {
        public static readonly Path Empty = new Path();

        private readonly string _value;

        /// <summary>
        /// Joins the parts with dots: new Path("Core", "Reports") is "Core.Reports".
        /// </summary>
        public Path(params string[] parts)
        {
            _value = String.Join(".", parts);
        }

        /// <summary>
        /// A string is taken as the dotted path text; null stays null.
        /// </summary>
        public static implicit operator Path(string path)
        {
            if (path == null)
            {
                return null;
            }
            return new Path(path);
        }

        public static bool operator ==(Path left, Path right)
        {
            return Object.Equals(left, right);
        }

        public static bool operator !=(Path left, Path right)
        {
            return !Object.Equals(left, right);
        }

        public bool Equals(Path other)
        {
            return !Object.ReferenceEquals(other, null) && String.Equals(_value, other._value, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Path);
        }

        public override int GetHashCode()
        {
            return StringComparer.Ordinal.GetHashCode(_value);
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
