using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VideokeSB.ViewModels
{
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        // set the value of the data property with a property changed notification to any listener
        public void Set<T>(
          ref T valueHolder,
          T value,
          [CallerMemberName] string propertyName = null)
        {
            // Both null means unchanged, and Equals is never called on null.
            if (value == null && valueHolder == null) return;
            // Uses the new value's Equals; reference types without an override count as unchanged
            // only when it is the same instance.
            if (value != null && value.Equals(valueHolder)) return;
            valueHolder = value;
            OnPropertyChanged(propertyName);
        }
        // invoke the property changed event
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (string.IsNullOrEmpty(propertyName)) return;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
