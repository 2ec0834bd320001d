/*
 * Two ICommand implementations that run a stored action when executed and ask an optional
 * predicate whether they may run; one passes the parameter on as object, the other as T. With no
 * predicate, CanExecute always answers true. CanExecuteChanged fires only through
 * RaiseCanExecuteChanged, so the owner must call it after the state its predicate reads has
 * changed.
 */
using System;
using System.Windows.Input;

namespace AbCommons.Commands
{
    /// <summary>
    /// A command that runs a delegate; it may be asked first whether it can run.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            // A missing action is rejected at construction, so Execute never calls a null
            // delegate; a missing predicate is allowed.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A command whose parameter has the type <typeparamref name="T"/>.
    /// </summary>
    public class RelayCommandGeneric<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Predicate<T> _canExecute;

        public RelayCommandGeneric(Action<T> execute, Predicate<T> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// The parameter is cast to T before the predicate sees it.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecute == null || _canExecute((T)parameter);

        /// <summary>
        /// A parameter that is not a T, such as null or an object of another type, reaches the
        /// action as default(T), e.g. 0 for int.
        /// </summary>
        public void Execute(object parameter) => _execute(parameter is T value ? value : default);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
