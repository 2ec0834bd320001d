using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JalbeTro.Model
{
    /// <summary>
    /// Base for the models. Listeners hear about a property only when its stored value really
    /// changes.
    /// </summary>
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called from a setter, the property name defaults to that setter's member name.
        /// </summary>
        protected void InvokePropertyChanged([CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// <para>Set the given property/storage to the new value and invoke the PropertyChanged event (only if the new value is not equal to the old value).</para>
        /// <para>Returns true if the value was successfully changed, false if the new value is equal to the current value.</para>
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="storage">Reference to a property with both getter and setter.</param>
        /// <param name="value">Desired value for the property.</param>
        /// <param name="property">Name of the property used to notify listeners. This value is optional and can be provided automatically when invoked from compilers that support <see cref="CallerMemberNameAttribute"/>.</param>
        /// <returns>True if value was changed, false if the existing value matched the desired value.</returns>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string property = null)
        {
            // The default comparer uses reference equality for List and object[]. A new array with
            // the same contents still counts as a change and raises the event.
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            InvokePropertyChanged(property);
            return true;
        }
    }
}
