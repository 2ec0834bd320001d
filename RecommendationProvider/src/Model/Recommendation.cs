/*
 * Base recommendation that notifies bindings of changes. Ignore, Category and ActionScope go
 * through SetProperty, while Name is a plain auto-property and raises no notification.
 */
using RecommendationProvider.Model.Enums;

using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RecommendationProvider.Model
{
    public class Recommendation : INotifyPropertyChanged
    {
        private bool _ignore;
        private RecommendationCategory _category;
        private RecommendedActionScope _actionScope;
        public event PropertyChangedEventHandler PropertyChanged;
        public bool Ignore { get => _ignore; set => SetProperty(ref _ignore, value); }
        public string Name { get; set; }
        public RecommendationCategory Category { get => _category; set => SetProperty(ref _category, value); }
        public RecommendedActionScope ActionScope { get => _actionScope; set => SetProperty(ref _actionScope, value); }

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs under the default
        /// equality comparer, and returns whether it changed. CallerMemberName fills in the calling
        /// property's name, so setting Ignore to its current value fires nothing.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string property = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
            return true;
        }
    }
}
