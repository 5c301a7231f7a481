using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace ContamBase.nsViewModel
{
    /// <summary>
    /// Base of a view model whose properties are checked by ValidateProperty: a property is valid
    /// when ValidateProperty returns null for its name, otherwise the message tells what is wrong.
    /// </summary>
    public abstract class ValidatedViewModel : INotifyPropertyChanged, IDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string PropertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(PropertyName));
        }

        /// <summary>The error message for the property's value; null when it is valid.</summary>
        protected abstract string ValidateProperty(string PropertyName);

        /// <summary>True when every public property of the view model is valid.</summary>
        public bool IsValid()
        {
            return GetErrorMessage().Length == 0;
        }

        /// <summary>The error messages of every public property, one a line; empty when all are valid.</summary>
        public string GetErrorMessage()
        {
            List<string> messages = new List<string>();
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                string message = ValidateProperty(property.Name);
                if (message != null)
                    messages.Add(message);
            }
            return string.Join(Environment.NewLine, messages);
        }

        string IDataErrorInfo.Error
        {
            get { return GetErrorMessage(); }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get { return ValidateProperty(columnName); }
        }
    }
}
