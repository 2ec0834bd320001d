/*
 * Application settings built on BaseSettings; both tray options default to true, while CBActivated
 * starts false.
 */
using AbCommons.Models;

namespace PCFresh.Model
{
    public class AppSettings : BaseSettings
    {
        public AppSettings(string path) : base(path) { }
        public AppSettings() { }

        public bool CBActivated { get; set; }
        public bool NotifyOnCloseToTray { get; set; } = true;
        public bool CloseToTray { get; set; } = true;
    }
}
