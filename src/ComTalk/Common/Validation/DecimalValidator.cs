/*
 * Checks that a string property holds an unsigned decimal number by giving a fixed pattern to the
 * regex validation base.
 */
using System.ComponentModel.DataAnnotations;
using System;
namespace ComTalk.Common.Validation
{
    /// <summary>
    /// 验证字符串输入是否为数字
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DecimalValidator : RegularExpressionAttribute
    {
        /// <summary>
        /// Needs digits with an optional fraction: "3.14" passes, while "-1", ".5" and "5." fail.
        /// </summary>
        const string expression = @"^[0-9]\d*(\.\d+)?$";

        public DecimalValidator()
            : base(expression)
        {

        }
    }
}
