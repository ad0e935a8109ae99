/*
 * Maps between the enum members of T and their DescriptionAttribute text, using reflection over
 * the fields of T.
 */
using System;

using System.Reflection;



namespace Dradato.Commons.XML
{
    public class EnumHelper<T>
    {
        public EnumHelper()
        {
        }

        public static T getEnumFromDesc(string desc)
        {
            // A field with a description matches only on that description. A field without one
            // matches on its name. The first match wins.
            foreach (FieldInfo fi in typeof(T).GetFields())
            {
                System.ComponentModel.DescriptionAttribute dna = Attribute.GetCustomAttribute(fi, typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;
                if (dna != null)
                {
                    if (dna.Description == desc)
                    {
                        return (T)fi.GetValue(null);
                    }
                }
                else
                {
                    if (fi.Name == desc)
                    {
                        return (T)fi.GetValue(null);
                    }
                }
            }

            // No match gives default(T), which for an enum is its zero value.
            return default(T);


        }

        public static string GetDescFromEnum(Enum enumValue)
        {

            // A value that names no single member, such as an undefined number, gives no field, so
            // the result is the empty string.
            FieldInfo fi = enumValue.GetType().GetField(enumValue.ToString());
            if (fi != null)
            {
                Object[] attributes =
                fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), true);
                if (attributes != null && attributes.Length > 0)
                    return ((System.ComponentModel.DescriptionAttribute)attributes[0]).Description;
            }

            // Also returned when the member has no description.
            return String.Empty;

        }




    }
}
