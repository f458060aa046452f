/*
 * Reflection helpers that classify a type as numeric by its TypeCode and collect the instance
 * fields of a type. Field collection walks up the base types and also takes one level of fields
 * from class-typed fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Assets
{
    public static class TypeExtensions
    {
        public static bool IsNumericType(this Type o, bool includeEnums = false)
        {
            // An enum's TypeCode is that of its underlying integer type, so without this check
            // enums would count as numeric. With includeEnums true they fall through and are
            // judged by that underlying type. Char and Boolean are never numeric.
            if (!includeEnums && o.IsEnum)
            {
                return false;
            }
            
            switch (Type.GetTypeCode(o))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Single:
                    return true;
                default:
                    return false;
            }
        }
    
        /// <summary>
        /// The walk up the base types stops at typeToStop, whose fields are excluded.
        /// </summary>
        public static IEnumerable<FieldInfo> GetAllFields(this Type t, Type typeToStop = null, bool getFirstLevelNestedClassesFields = true)
        {
            if (t == null || t == typeToStop)
            {
                return Enumerable.Empty<FieldInfo>();
            }

            // DeclaredOnly makes each level return only its own fields; the recursion on BaseType
            // supplies the inherited ones without duplicates.
            var bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly;

            var fields = t.GetFields(bindingFlags);
            var nestedClassesFields = Enumerable.Empty<FieldInfo>();

            if (getFirstLevelNestedClassesFields)
            {
                foreach (var fieldInfo in fields)
                {
                    // IsClass is also true for string and array types, so their fields are
                    // included too.
                    if (fieldInfo.FieldType.IsClass)
                    {
                        nestedClassesFields = nestedClassesFields.Concat(GetAllFields(fieldInfo.FieldType, typeToStop, false));
                    }
                }
            }

            // Result order is this type's fields, then fields of its class-typed fields, then the
            // base types' fields.
            return fields.Concat(nestedClassesFields).Concat(GetAllFields(t.BaseType, typeToStop));
        }
    }
}
