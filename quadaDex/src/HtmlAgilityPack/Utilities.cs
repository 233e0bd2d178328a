/*
 * Provides two small helpers: a dictionary lookup that falls back to a caller-supplied default,
 * and a conversion of an object to a given type that tries the value's own TypeConverter first,
 * then the target type's, and otherwise returns the value unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace HtmlAgilityPack
{
    internal static class Utilities
    {
        /// <summary>
        /// 取字典中的值，不存在时返回默认值
        /// </summary>
        public static TValue GetDictionaryValueOrDefault<TKey, TValue>(Dictionary<TKey, TValue> dict, TKey key, TValue defaultValue = default(TValue)) where TKey : class
        {
            TValue value;
            if (!dict.TryGetValue(key, out value))
                return defaultValue;
            return value;
        }

        /// <summary>
        /// 将对象转换为指定类型
        /// </summary>
        internal static object To(this object @this, Type type)
        {
            if (@this != null)
            {
                Type targetType = type;

                // An exact runtime type match returns the same instance without any conversion.
                if (@this.GetType() == targetType)
                {
                    return @this;
                }

                TypeConverter converter = TypeDescriptor.GetConverter(@this);
                if (converter != null)
                {
                    if (converter.CanConvertTo(targetType))
                    {
                        return converter.ConvertTo(@this, targetType);
                    }
                }

                // Reached only when the value's converter cannot produce the target type, so the
                // target side is asked to convert from the value's type.
                converter = TypeDescriptor.GetConverter(targetType);
                if (converter != null)
                {
                    if (converter.CanConvertFrom(@this.GetType()))
                    {
                        return converter.ConvertFrom(@this);
                    }
                }

                // DBNull becomes null only if neither converter handled it.
                if (@this == DBNull.Value)
                {
                    return null;
                }
            }

            // Null input, or a value no converter could handle, comes back as it was.
            return @this;
        }
    }
}
