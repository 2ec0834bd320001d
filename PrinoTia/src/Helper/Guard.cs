using System;

namespace PrinoTia.Helper
{
    /// <summary>
    /// Argument checks.
    /// </summary>
    public static class Guard
    {
        /// <exception cref="ArgumentNullException">The value is null.</exception>
        public static void ThrowIfNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        /// <exception cref="ArgumentNullException">The value is null.</exception>
        /// <exception cref="ArgumentException">The value is empty or white space.</exception>
        public static void ThrowIfNullOrWhitespace(string value, string name)
        {
            ThrowIfNull(value, name);
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("The value must not be empty.", name);
            }
        }
    }
}
