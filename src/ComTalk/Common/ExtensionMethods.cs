/*
 * Wraps Caliburn.Micro's ExpressionExtensions.GetMemberInfo so that callers can turn a lambda such
 * as x => x.Name or () => Name into a property name, a PropertyInfo or that property's current
 * value. The IsChangedProperty overloads use the same lookup to test whether a change notice names
 * that property. One overload instead finds a property by its string name through reflection, and
 * GetAttributes filters a member's custom attributes by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Caliburn.Micro;
using System.ComponentModel;

namespace ComTalk.Common
{
    public static class ExtensionMethods
    {
        public static T GetPropertyValue<T>(this Expression expression, object reference)
        {
            // The cast to PropertyInfo throws InvalidCastException when the expression names a
            // field or another kind of member; GetPropertyInfo below uses as and gives null in
            // that case.
            PropertyInfo val = (PropertyInfo)Caliburn.Micro.ExpressionExtensions.GetMemberInfo(expression);
            return (T)val.GetValue(reference, null);
        }

        public static string GetPropertyName(this Expression expression)
        {
            return Caliburn.Micro.ExpressionExtensions.GetMemberInfo(expression).Name;
        }

        public static string GetPropertyName<T, TResult>(this T obj, Expression<Func<T, TResult>> expression) where T : class
        {
            return Caliburn.Micro.ExpressionExtensions.GetMemberInfo(expression).Name;
        }

        public static TResult GetPropertyValue<T, TResult>(this T obj, Expression<Func<T, TResult>> expression) where T : class
        {
            PropertyInfo val = (PropertyInfo)Caliburn.Micro.ExpressionExtensions.GetMemberInfo(expression);
            return (TResult)val.GetValue(obj, null);
        }

        public static TResult GetPropertyValue<TResult>(this object obj, string name)
        {
            Type type = obj.GetType();
            PropertyInfo[] propertyInfo = type.GetProperties();
            // Matches the exact, case-sensitive name against the type's public properties; for
            // example, "count" does not find Count.
            PropertyInfo pinfo = Enumerable.FirstOrDefault<PropertyInfo>((IEnumerable<PropertyInfo>)propertyInfo, (Func<PropertyInfo, bool>)((PropertyInfo x) =>
            {
                return x.Name == name;
            }));
            if (pinfo == (PropertyInfo)null)
            {
                // An unknown name gives default(TResult), which is null or zero, rather than an
                // exception; a null obj throws earlier, at GetType.
                return default(TResult);
            }
            // The cast throws InvalidCastException when the stored value is not a TResult; a boxed
            // int read as long fails, for example.
            return (TResult)pinfo.GetValue(obj, null);
        }

        public static bool IsChangedProperty<TProperty>(this INotifyPropertyChanged propertyChanged, PropertyChangedEventArgs e, Expression<Func<TProperty>> property)
        {
            return IsChangedProperty<TProperty>(propertyChanged, e.PropertyName, property);
        }

        /// <summary>
        /// The result depends only on the two names; for example, changedPropertyName "Count" with
        /// () =&gt; Count returns true, and the comparison is case-sensitive.
        /// </summary>
        public static bool IsChangedProperty<TProperty>(this INotifyPropertyChanged propertyChanged, string changedPropertyName, Expression<Func<TProperty>> property)
        {
            string name = Caliburn.Micro.ExpressionExtensions.GetMemberInfo(property).Name;
            if (changedPropertyName != name)
            {
                return false;
            }
            return true;
        }

        public static bool IsChangedProperty<T, TProperty>(this T propertyChanged, PropertyChangedEventArgs e, Expression<Func<T, TProperty>> property) where T : INotifyPropertyChanged
        {
            string name = Caliburn.Micro.ExpressionExtensions.GetMemberInfo(property).Name;
            if (e.PropertyName != name)
            {
                return false;
            }
            return true;
        }

        public static PropertyInfo GetPropertyInfo(this Expression expression)
        {
            return Caliburn.Micro.ExpressionExtensions.GetMemberInfo(expression) as PropertyInfo;
        }

        public static IEnumerable<T> GetAttributes<T>(this MemberInfo member, bool inherit)
        {
            // Attribute.GetCustomAttributes returns every attribute on the member, and OfType
            // keeps those assignable to T, so T may be a base attribute type or an interface.
            return Enumerable.OfType<T>(Attribute.GetCustomAttributes(member, inherit));
        }
    }
}
