/*
 * Turns a nullable struct into a database parameter value, using DBNull when it is empty.
 */
using System;

namespace AlnoLix.Mobile.Extensions
{
    public static class NullableExtensions
    {
        public static Object ToDbParameter<T>(this T? value) where T : struct
        {
            // Casting DBNull to Object gives both branches one common type.
            return value.HasValue ? value.Value : (Object)DBNull.Value;
        }
    }
}
