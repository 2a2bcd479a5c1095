using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Caliburn.Micro;

namespace ComTalk.ViewModels
{
    /// <summary>
    /// Base of the view models that validate their input: the validation attributes on T's
    /// properties ([Required], [IntValidator], [DecimalValidator]) are checked through
    /// IDataErrorInfo, so a view bound with ValidatesOnDataErrors shows the error messages.
    /// </summary>
    public class ViewModelBase<T> : PropertyChangedBase, IDataErrorInfo where T : ViewModelBase<T>
    {
        /// <summary>
        /// The error messages of one property, one per line; empty when its value is valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var property = typeof(T).GetProperty(columnName);
                if (property == null)
                    return string.Empty;

                var results = new System.Collections.Generic.List<ValidationResult>();
                var context = new ValidationContext(this, null, null) { MemberName = columnName };
                Validator.TryValidateProperty(property.GetValue(this, null), context, results);
                return string.Join(Environment.NewLine, results.Select(r => r.ErrorMessage));
            }
        }

        /// <summary>
        /// The error messages of every property.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Join(Environment.NewLine, typeof(T).GetProperties()
                    .Where(p => p.IsDefined(typeof(ValidationAttribute), true))
                    .Select(p => this[p.Name]).Where(m => m.Length > 0));
            }
        }
    }
}
