using System.Collections.Generic;
using AbCommons.ViewModels;
using AdjustmentsManager.Model.ActionItems;
using AdjustmentsManager.Model.Entries;

namespace PCFresh.ViewModel.ViewModels.Controls
{
    /// <summary>
    /// One row of the Adjustments screen. The state is read from the registry on every get, so after a switch the
    /// row shows what was really written.
    /// </summary>
    public class AdjustmentEntryViewModel : BaseViewModel
    {
        private readonly AdjustmentSimpleEntry _entry;

        internal AdjustmentEntryViewModel(AdjustmentSimpleEntry entry)
        {
            _entry = entry;
        }

        /// <summary>
        /// The catalogue's entry, for the ControlVisibilityConverter that picks the row's control.
        /// </summary>
        public object Entry => _entry;

        public string Description => _entry.Description;

        public bool MustRestart => _entry.MustRestart;

        /// <summary>
        /// A checkmark row: on or off. Rows without a registry item (buttons) are off.
        /// </summary>
        public bool IsActivated
        {
            get => _entry.RegistryItem?.IsActivated() == true;
            set
            {
                _entry.RegistryItem?.SetActivated(value);
                InvokePropertyChanged();
            }
        }

        /// <summary>
        /// The candidate values of a combo-box row.
        /// </summary>
        public List<object> Values => (_entry.RegistryItem as SimpleRegistryItem)?.Values;

        /// <summary>
        /// The stored value of a combo-box row; setting it writes the chosen candidate.
        /// </summary>
        public object SelectedValue
        {
            get => (_entry.RegistryItem as SimpleRegistryItem)?.GetValue();
            set
            {
                (_entry.RegistryItem as SimpleRegistryItem)?.SetValue(value);
                InvokePropertyChanged();
            }
        }
    }
}
