/*
 * Two independent extension helpers: a list Append that adds in place and returns the same list so
 * calls can be chained, and an enum formatter that prefers a DescriptionAttribute text over the
 * member name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;

namespace Selleno.Velrirel.Core.Helpers
{
    public static class ExtensionMethods
    {
        //Append object to the end of the list
        public static List<T> Append<T>(this List<T> list, T item)
        {
            list.Add(item);
            return list;
        }
        public static string GetDescription(this Enum en)
        {
            Type type = en.GetType();
            // A combined flags value or an undefined number has no matching member, so GetMember
            // returns an empty array and the plain ToString text is returned.
            MemberInfo[] memInfo = type.GetMember(en.ToString());

            if (memInfo != null && memInfo.Length > 0)
            {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                    return ((DescriptionAttribute)attrs[0]).Description;
            }

            return en.ToString();
        }
    }
}
