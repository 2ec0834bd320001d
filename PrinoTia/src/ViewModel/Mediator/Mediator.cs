/*
 * Keeps a list of callbacks for each message and calls them when that message is sent, so sender
 * and receivers need no reference to each other. Register and Send take the same lock, so they may
 * run on different threads.
 */
using System;
using System.Collections.Generic;
using PrinoTia.ViewModel.Enums;
using PrinoTia.ViewModel.Mediator.Interfaces;

namespace PrinoTia.ViewModel.Mediator
{
    public class Mediator : IMediator
    {
        private readonly Dictionary<MediatorMessage, List<Action<object>>> _callbacks = new Dictionary<MediatorMessage, List<Action<object>>>();

        /// <summary>
        /// A callback registered twice is called twice, and no member removes one.
        /// </summary>
        public void Register(MediatorMessage message, Action<object> callback)
        {
            lock (_callbacks)
            {
                if (!_callbacks.ContainsKey(message))
                {
                    _callbacks.Add(message, new List<Action<object>>());
                }

                _callbacks[message].Add(callback);
            }
        }

        /// <summary>
        /// Calls the message's callbacks on the caller's thread, in the order they registered.
        /// </summary>
        public void Send(MediatorMessage message, object parameter = null)
        {
            List<Action<object>> callbacks;
            lock (_callbacks)
            {
                if (!_callbacks.TryGetValue(message, out var registered))
                {
                    return;
                }

                // The copy lets a callback register more callbacks or send again while the loop
                // runs, and the lock is released before any callback runs.
                callbacks = new List<Action<object>>(registered);
            }

            foreach (var callback in callbacks)
            {
                callback(parameter);
            }
        }
    }
}
