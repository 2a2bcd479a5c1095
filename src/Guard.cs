/*
 * Argument checks that throw when a value is null or an empty string, taking the parameter name
 * from a lambda such as () => name so that the exception names the argument.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;

/// <summary>
/// The debugger does not step into these methods.
/// </summary>
[DebuggerStepThrough]
static class Guard
{
    public static void NotNull<T>(Expression<Func<T>> reference, T value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(GetParameterName(reference), "Parameter cannot be null.");
        }
    }

    public static void NotNullOrEmpty(Expression<Func<string>> reference, string value)
    {
        NotNull(reference, value);

        if (value.Length == 0)
        {
            throw new ArgumentException(GetParameterName(reference), "Parameter cannot be empty.");
        }
    }

    /// <summary>
    /// Expects a lambda whose body is a member access, such as () =&gt; x; with any other body the
    /// cast gives null and reading Member throws.
    /// </summary>
    private static string GetParameterName(Expression reference)
    {
        var lambda = reference as LambdaExpression;
        var member = lambda.Body as MemberExpression;
        return member.Member.Name;
    }
}
