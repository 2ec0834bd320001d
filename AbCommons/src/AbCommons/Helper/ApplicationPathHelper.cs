using System;
using System.IO;
using System.Reflection;
using AbCommons.Models;

namespace AbCommons.Helper
{
    public static class ApplicationPathHelper
    {
        /// <summary>
        /// The company's folder in the local app data (created when missing).
        /// </summary>
        public static string GetCompanyLocalAppDataPath(string companyName)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), companyName ?? string.Empty);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The application's folder in the local app data, below its company's (created when missing).
        /// </summary>
        public static string GetApplicationLocalAppDataPath(AppInformation appInformation)
        {
            var path = Path.Combine(GetCompanyLocalAppDataPath(appInformation.CompanyName), appInformation.AppName ?? string.Empty);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The folder the program was started from.
        /// </summary>
        public static string GetApplicationPath()
        {
            return Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
        }
    }

    public static class ApplicationHelper
    {
        /// <summary>
        /// The application's JSON settings file in its local app-data folder.
        /// </summary>
        public static string GetApplicationJsonSettingsPath(AppInformation appInformation)
        {
            return Path.Combine(ApplicationPathHelper.GetApplicationLocalAppDataPath(appInformation), "settings.json");
        }
    }
}
