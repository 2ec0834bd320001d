using JalbeTro.Interface;

namespace JalbeTro.Model
{
    /// <summary>
    /// Class describing single backup action
    /// </summary>
    public class BackupEntry : BaseModel, IBackup
    {
        /// <summary>
        /// One changed setting. OldValue holds the values from before the change and NewValue the
        /// values applied. Index i of one array pairs with index i of the other, and restore reads
        /// only OldValue[0].
        /// </summary>
        private string _description;
        private string _name;
        private BackupTargetType _type;
        private object[] _oldValue;
        private object[] _newValue;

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

        public BackupTargetType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        /// <summary>
        /// Value should be simple type (or string), otherwise you cannot serialize it properly
        /// </summary>
        public object[] OldValue
        {
            get { return _oldValue; }
            set { SetProperty(ref _oldValue, value); }
        }

        /// <summary>
        /// Value should be simple type (or string), otherwise you cannot serialize it properly
        /// </summary>
        public object[] NewValue
        {
            get { return _newValue; }
            set { SetProperty(ref _newValue, value); }
        }

        public override string ToString()
        {
            // Interpolating an array prints its type name, not its elements.
            return $"Backup Entry: {Name} ({Type}) - Old Value = {OldValue} - New Value = {NewValue}";
        }
    }
}
