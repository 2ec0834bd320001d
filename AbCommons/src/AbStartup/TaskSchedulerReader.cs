/*
 * Reaches the Task Scheduler COM service only through reflection: Get, Set and Call wrap
 * InvokeMember. TaskSchedulerEntry also uses them to read the folder path and the Enabled flag, to
 * enable or disable a task and to delete it. GetEntries connects, then AddEntries walks the folder
 * tree depth first from the root, keeping each task that has an exec action and a boot or logon
 * trigger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AbStartup.Interfaces;
using AbStartup.Models;

namespace AbStartup
{
    /// <summary>
    /// The tasks of the Windows Task Scheduler (COM <c>Schedule.Service</c>, late bound) that start a
    /// program at boot or logon.
    /// </summary>
    internal static class TaskSchedulerReader
    {
        /// <summary>
        /// Task Scheduler API values: 1 lets GetTasks include hidden tasks, action type 0 runs a
        /// program, and trigger types 8 and 9 are boot and logon.
        /// </summary>
        private const int TaskEnumHidden = 1;
        private const int TaskActionExec = 0;
        private const int TaskTriggerBoot = 8;
        private const int TaskTriggerLogon = 9;

        /// <summary>
        /// None where the machine has no Task Scheduler or it cannot be read.
        /// </summary>
        internal static IEnumerable<IAutostartEntry> GetEntries()
        {
            var entries = new List<IAutostartEntry>();
            try
            {
                // GetTypeFromProgID gives null when the ProgID is not registered, and then an
                // empty list is returned.
                Type type = Type.GetTypeFromProgID("Schedule.Service");
                object service = type == null ? null : Activator.CreateInstance(type);
                if (service != null)
                {
                    Call(service, "Connect");
                    AddEntries(Call(service, "GetFolder", "\\"), entries);
                }
            }
            catch (Exception)
            {
                // A failure in any folder empties the list, so callers get either every entry or
                // none.
                entries.Clear();
            }

            return entries;
        }

        internal static object Get(object target, string name)
        {
            return target.GetType().InvokeMember(name, BindingFlags.GetProperty, null, target, null);
        }

        internal static void Set(object target, string name, object value)
        {
            target.GetType().InvokeMember(name, BindingFlags.SetProperty, null, target, new[] { value });
        }

        internal static object Call(object target, string name, params object[] args)
        {
            return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod, null, target, args);
        }

        private static void AddEntries(object folder, List<IAutostartEntry> entries)
        {
            foreach (object task in Items(Call(folder, "GetTasks", TaskEnumHidden)))
            {
                object definition = Get(task, "Definition");
                // Only the first exec action supplies path and parameters; tasks without one are
                // dropped.
                object action = Items(Get(definition, "Actions")).FirstOrDefault(a => (int)Get(a, "Type") == TaskActionExec);
                if (action != null && Items(Get(definition, "Triggers")).Any(t => (int)Get(t, "Type") is TaskTriggerBoot or TaskTriggerLogon))
                {
                    // The folder object is kept with the task because deleting goes through the
                    // folder's DeleteTask.
                    entries.Add(new TaskSchedulerEntry(folder, task, (string)Get(task, "Name"), (string)Get(action, "Path"), (string)Get(action, "Arguments")));
                }
            }

            foreach (object subFolder in Items(Call(folder, "GetFolders", 0)))
            {
                AddEntries(subFolder, entries);
            }
        }

        private static IEnumerable<object> Items(object collection)
        {
            return ((IEnumerable)collection).Cast<object>();
        }
    }
}
