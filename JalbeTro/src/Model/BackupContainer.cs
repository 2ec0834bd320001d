/*
 * Groups the backup entries recorded under one name with a date and description. Each setter goes
 * through BaseModel.SetProperty, so PropertyChanged fires only when the value really changes.
 * Containers sort by Date.
 */
using JalbeTro.Interface;
using System;
using System.Collections.Generic;

namespace JalbeTro.Model
{
    /// <summary>
    /// Class containing a bunch of <see cref="BackupEntry"/>
    /// </summary>
    public class BackupContainer : BaseModel, IBackup, IComparable
    {
        private DateTime _date;
        private string _description;
        private string _name;
        private List<BackupEntry> _entries;
  
        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                SetProperty(ref _date, value);
            }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        /// <summary>
        ///  <see cref="BackupEntry"/>
        /// </summary>
        public List<BackupEntry> Entries
        {
            get { return _entries; }
            // The default comparer compares list references, so adding to or removing from the
            // same list raises no notification.
            set { SetProperty(ref _entries, value); }
        }

        /// <summary>
        /// Sorting puts the oldest container first. A bare DateTime argument is compared directly,
        /// null ranks below this container, and any other type makes DateTime.CompareTo throw
        /// ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is BackupContainer other)
            {
                return Date.CompareTo(other.Date);
            }
            return Date.CompareTo(obj);
        }
    }
}
