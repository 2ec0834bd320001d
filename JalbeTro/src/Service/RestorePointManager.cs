using JalbeTro.Interface;
using JalbeTro.Model.RestorePoint;
using AbLog.Commons.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;

namespace JalbeTro.Service
{
    internal class RestorePointManager
    {
        /// <summary>
        /// The description of the restore point made when the program is installed.
        /// </summary>
        internal const string InitialDescription = "Installation of PC Fresh from Contoso";

        /// <summary>
        /// How long to wait for a new restore point to appear after creating it.
        /// </summary>
        private static readonly TimeSpan _waitLimit = TimeSpan.FromMinutes(2);

        private readonly IAbLog _log;

        public RestorePointManager(IAbLog log)
        {
            _log = log;
        }

        /// <summary>
        /// Runs on a pool thread but waits on Result, so the caller blocks. It returns only after
        /// the newest sequence number differs from the one seen before creation, or after at most
        /// two minutes. When creation fails it does not wait.
        /// </summary>
        public long CreateRestorePoint_WMI(string description, RestoreType restoreType)
        {
            Task<long> task = Task<long>.Factory.StartNew(() =>
            {
                // CreateRestorePoint does not assign this, so the method returns 0.
                long restorePointId = 0;
                // Read before creating, so the loops below can tell when the new point appears.
                int newestIdBefore = GetNewestSystemRestorePointID();

                if (CreateRestorePoint(
                    description, restoreType, ref restorePointId) == 0)
                {
                    _log?.Info("Restorepoint has been created successfully");
                }
                else
                {
                    _log?.Warn("System Restore Point Creation Failed.");
                    return restorePointId;
                }

                // 0 means no points existed or the query failed. In that case, wait for any
                // positive id.
                DateTime deadline = DateTime.Now + _waitLimit;
                if (newestIdBefore != 0)
                {
                    while (newestIdBefore == GetNewestSystemRestorePointID() && DateTime.Now < deadline)
                    {
                        Thread.Sleep(500);
                    }
                }
                else
                {
                    while (GetNewestSystemRestorePointID() <= 0 && DateTime.Now < deadline)
                    {
                        Thread.Sleep(500);
                    }
                }
                return restorePointId;
            });

            return task.Result;
        }

        /// <summary>
        /// GetAllRestorePoints never returns null. Query failures arrive as an empty list.
        /// </summary>
        internal bool HasInitialRestorePoint()
        {
            var restorePoints = GetAllRestorePoints(InitialDescription);
            if (restorePoints == null)
            {
                return false;
            }
            return restorePoints.Any();
        }



        #region Settings for Restore Point
        /// <summary>
        /// Method that creates a restore point.
        /// </summary>
        /// <param name="restorePointName">Name of the restore point</param>
        /// <param name="restorePointType">Type of the restore point</param>
        /// <param name="restorePointID">Not set by this method.</param>
        /// <returns>
        /// Returns <value>0</value> if operation has been successful, else
        /// <value>999</value> if an unknown return value is located, else the WMI return value.
        /// </returns>
        public int CreateRestorePoint(string restorePointName, RestoreType restorePointType, ref long restorePointID)
        {
            // 999 remains when the call throws or the ReturnValue type has no branch below.
            int returnValue = 999;
            try
            {
                var mgmtScope = new ManagementScope(@"\\localhost\root\default");
                var mgmtPath = new ManagementPath("SystemRestore");
                var objectGetOptions = new ObjectGetOptions();
                //ManagementClass to call the WMI
                using (var mgmtClass = new ManagementClass(mgmtScope, mgmtPath, objectGetOptions))
                {
                    using (var inParams = mgmtClass.GetMethodParameters("CreateRestorePoint"))
                    {

                        inParams["Description"] = restorePointName;
                        inParams["RestorePointType"] = restorePointType;
                        inParams["EventType"] = 100;//prepare the system for change

                        var outParams = mgmtClass.InvokeMethod("CreateRestorePoint", inParams, null);
                        _log?.Info($"Created System Restore Point ({restorePointName}).");

                        var rawReturnValue = outParams["ReturnValue"];
                        _log?.Info($"ReturnValue type: {rawReturnValue.GetType()}");

                        // ReturnValue comes back boxed. A boxed uint cast straight to int throws
                        // InvalidCastException, so each type is unboxed to its own type first.
                        if (rawReturnValue.GetType() == typeof(string))
                        {
                            returnValue = int.Parse((string)rawReturnValue);
                        }
                        else if (rawReturnValue.GetType() == typeof(int))
                        {
                            returnValue = (int)rawReturnValue;
                        }
                        else if (rawReturnValue.GetType() == typeof(long))
                        {
                            returnValue = (int)(long)rawReturnValue;
                        }
                        else if (rawReturnValue.GetType() == typeof(uint))
                        {
                            returnValue = (int)(uint)rawReturnValue;
                        }
                        else
                        {
                            _log?.Error("Cannot convert " + rawReturnValue.GetType().ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _log?.Error("Could not create system restore point", e);
            }
            return returnValue;
        }

        /// <summary>
        /// The list is sorted by descending Id, so [0] is the newest. An empty list throws, and the
        /// catch turns that into 0. Ids above int.MaxValue wrap negative.
        /// </summary>
        private int GetNewestSystemRestorePointID()
        {
            var restorePoints = GetAllRestorePoints();
            try
            {
                return (int)restorePoints[0].Id;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// Returns a list of dates (and descriptions) of the restore points
        /// matching the filter
        /// </summary>
        /// <param name="filter"></param>
        public static List<IBackupSet> GetAllRestorePoints(string filter = "")
        {
            List<IBackupSet> backupSets = new List<IBackupSet>();
            try
            {
                ManagementObjectSearcher searcher;
                if (filter.Any() == false)
                {
                    searcher = new ManagementObjectSearcher("root\\DEFAULT",
                "SELECT * FROM SystemRestore");
                }
                else
                {
                    // Backslashes and single quotes are escaped so the filter cannot end the
                    // quoted WQL string.
                    string escapedFilter = filter.Replace("\\", "\\\\").Replace("'", "\\'");
                    searcher = new ManagementObjectSearcher("root\\DEFAULT",
                string.Format("SELECT * FROM SystemRestore WHERE Description LIKE '{0}'"
                , escapedFilter));
                }

                using (searcher)
                using (ManagementObjectCollection found = searcher.Get())
                foreach (ManagementObject item in found.Cast<ManagementObject>())
                {
                    // The display text prefixes the description with the raw CreationTime in
                    // brackets.
                    backupSets.Add(new AbRestorePoint(string.Format("[{0}] {1}", (string)item["CreationTime"], (string)item["Description"])
                        , (string)item["CreationTime"]
                        , Convert.ToUInt32(item["SequenceNumber"])));
                }

            }
            catch (ManagementException) { }


            return backupSets.OrderByDescending(p => p.Id).ToList();
        }
        #endregion
    }
}
