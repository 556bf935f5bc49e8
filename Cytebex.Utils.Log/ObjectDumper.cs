/*
 * Turns any object into readable indented text for logs by recursive reflection. Dump starts the
 * walk at level zero, and Write calls itself for each collection item or public member, one level
 * deeper each time.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;

namespace Cytebex.Utils.Log
{
    /// <summary>
    /// Writes an object's public properties and fields as indented text, one "Name = value" per
    /// line, walking nested objects and collections down to MaxDepth levels.
    /// </summary>
    public class ObjectDumper
    {
        /// <summary>
        /// At level 4 a complex value still gets its "Name : Type" line, but nothing below it. This
        /// also stops reference cycles from recursing forever.
        /// </summary>
        private const int MaxDepth = 4;

        public string Dump(object value)
        {
            StringBuilder sb = new StringBuilder();
            // The root line is named after the value's own type, or "null" when there is none.
            Write(sb, value == null ? "null" : value.GetType().Name, value, 0);
            return sb.ToString();
        }

        private static void Write(StringBuilder sb, string name, object value, int level)
        {
            // Two spaces per level, so level 3 is indented by 6.
            string indent = new string(' ', level * 2);

            // Strings, numbers, dates, enums and the like are written as they are.
            if (value == null || value is string || value is bool || value is IFormattable)
            {
                // The string test must come before the IEnumerable branch. Otherwise a string
                // would be written one character per line.
                sb.AppendFormat("{0}{1} = {2}{3}", indent, name, value ?? "null", Environment.NewLine);
                return;
            }

            sb.AppendFormat("{0}{1} : {2}{3}", indent, name, value.GetType().Name, Environment.NewLine);
            if (level >= MaxDepth)
                return;

            // Collections write only their items, named [0], [1] and so on. Their own properties,
            // such as Count, are never written.
            IEnumerable items = value as IEnumerable;
            if (items != null)
            {
                int i = 0;
                foreach (object item in items)
                    Write(sb, "[" + i++ + "]", item, level + 1);
                return;
            }

            // GetMembers also returns methods, events and constructors, and the else branch below
            // skips these.
            foreach (MemberInfo member in value.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                object memberValue;
                PropertyInfo property = member as PropertyInfo;
                FieldInfo field = member as FieldInfo;
                if (field != null)
                    memberValue = field.GetValue(value);
                else if (property != null && property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    try
                    {
                        memberValue = property.GetValue(value, null);
                    }
                    catch (TargetInvocationException ex)
                    {
                        // A getter that throws is shown with its exception's type name as its
                        // value, so one bad property does not stop the dump.
                        memberValue = ex.InnerException.GetType().Name;
                    }
                }
                else
                    continue;

                Write(sb, member.Name, memberValue, level + 1);
            }
        }
    }
}
