/*
 * Keeps one instance per type name together with a list of callbacks for each type name. Add
 * stores an instance and then calls every callback registered for its type with Added. Views call
 * Get for their current DataContext and RegisterForChanges to receive later instances. Clear and
 * Remove drop only instances; callbacks stay registered.
 */
using System;
using System.Collections.Generic;

namespace PrinoTia
{
    /// <summary>
    /// View Model Locator
    /// </summary>
    public static class PrinoTiaVMContainer
    {
        /// <summary>
        /// The key is typeof(T).ToString(), so an instance added as an interface is found only by
        /// Get with that same interface, never by its concrete type.
        /// </summary>
        private static Dictionary<string, Object> _viewModels = new Dictionary<string, object>();
        private static Dictionary<string, List<Action<ViewModelEventEnum, object>>> _notificationReceiver = new Dictionary<string, List<Action<ViewModelEventEnum, object>>>();

        /// <summary>
        /// A key that is already present makes Dictionary.Add throw before any receiver is called.
        /// </summary>
        public static void Add<T>(T instance)
        {

            string type = typeof(T).ToString();

            _viewModels.Add(type, instance);

            // Call receivers
            if (_notificationReceiver.ContainsKey(type))
            {
                foreach (Action<ViewModelEventEnum, object> action in _notificationReceiver[type])
                {
                    action(ViewModelEventEnum.Added, instance);
                }
            }
        }

        /// <summary>
        /// Gets instance of type T
        /// </summary>
        public static T Get<T>() where T : class
        {
            // A missing key returns null, the default for a class constraint, rather than
            // throwing.
            if (!_viewModels.ContainsKey(typeof(T).ToString()))
            {
                return default;
            }
            return (T)_viewModels[typeof(T).ToString()];
        }

        /// <summary>
        /// Does not notify receivers; removing a key that is absent does nothing.
        /// </summary>
        public static void Remove<T>()
        {
            _viewModels.Remove(typeof(T).ToString());
        }

        /// <summary>
        /// Receivers hear only about later Add calls, which is why views call Get first for the
        /// instance already stored.
        /// </summary>
        public static void RegisterForChanges<T>(Action<ViewModelEventEnum, object> callback)
        {
            string type = typeof(T).ToString();

            if (!_notificationReceiver.ContainsKey(type))
            {
                var receivers = new List<Action<ViewModelEventEnum, object>>();
                receivers.Add(callback);
                _notificationReceiver.Add(type, receivers);
            }
            else
            {
                bool alreadyRegistered = false;
                var receivers = _notificationReceiver[type];

                for (int i = 0; i < receivers.Count; i++)
                {
                    // Two callbacks count as the same when their declaring type and method name
                    // match, ignoring the target object: a second instance of one view takes the
                    // place of the first, so the view now shown receives the changes.
                    var receiverMethod = receivers[i];
                    if (receiverMethod.Method.DeclaringType.FullName + "." + receiverMethod.Method.Name
                        == callback.Method.DeclaringType.FullName + "." + callback.Method.Name)
                    {
                        receivers[i] = callback;
                        alreadyRegistered = true;
                    }
                }
                // The loop replaces every matching entry, so at most one callback per declaring
                // type and method name is kept.
                if (!alreadyRegistered)
                    _notificationReceiver[type].Add(callback);
            }

        }

        /// <summary>
        /// Leaves _notificationReceiver intact, so views registered before a Clear still receive
        /// the next Add for their type.
        /// </summary>
        public static void Clear()
        {
            _viewModels.Clear();
        }
    }
}
