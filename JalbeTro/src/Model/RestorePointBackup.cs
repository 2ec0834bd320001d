/*
 * Holds one restore-point record for display as an IBackup: its date, description, name and event
 * type. Each value sits in a backing field and is set through BaseModel.SetProperty, so listeners
 * hear of a change only when the new value differs from the stored one.
 */
using JalbeTro.Interface;
using System;

namespace JalbeTro.Model
{
    public class RestorePointBackup : BaseModel, IBackup
    {
        private DateTime _date;
        private string _description;
        private string _name;
        private string _eventType;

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

        public string EventType
        {
            get { return _eventType; }
            set { SetProperty(ref _eventType, value); }
        }
    }
}
