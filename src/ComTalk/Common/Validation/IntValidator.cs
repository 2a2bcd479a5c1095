/*
 * Property attribute whose inherited regular-expression check accepts only one or more digits,
 * with no sign, spaces or decimal point.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ComTalk.Common.Validation
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class IntValidator : RegularExpressionAttribute
    {
        private const string expression = @"^\d+$";

        public IntValidator() : base(expression)
        {

        }
    }
}
