/*
 * Turns one discovery entry into service start-type recommendations. GetServiceRecommendation
 * compares the entry's name with a fixed set of names and passes the entry to the matching private
 * builder. Each builder creates ServiceRecommendation objects that share the AppInformation given
 * to the constructor, the Services category and a ChangeServiceStartType action whose Reason
 * repeats the entry name. Most builders choose the start type from the entry's Value, and some
 * also check the running Windows version through WindowsVersionHelper. Depending on the name and
 * the value, callers get a filled array, an empty array or null.
 */
using AbCommons.Helper;
using AbCommons.Models;
using DorraVik.Model.Enums;
using RecommendationProvider.Model;
using RecommendationProvider.Model.Enums;
using SystemCrawler.Model;
using System;

namespace RecommendationProvider.Services
{
	/// <summary>
	/// Its only state is the AppInformation, so one instance can handle any number of entries.
	/// </summary>
	class ServiceRecommendationCreator
    {
		#region .ctor
		/// <summary>
		/// The stored AppInformation is passed to every recommendation this instance builds.
		/// </summary>
		public ServiceRecommendationCreator(AppInformation appInfo)
		{
			_appInfo = appInfo;
		}
		#endregion

		/// <summary>
		/// Names are matched by exact, case-sensitive string equality, checked in order, and the
		/// first match decides. A name with no match returns null, and several matched names reach
		/// builders that also return null, so callers must handle null as well as an empty array. A
		/// null entry or null Name throws NullReferenceException here.
		/// </summary>
		public Recommendation[] GetServiceRecommendation(DiscoveryEntry entry)
        {
			var name = entry.Name;
			if (name.Equals("isSSD"))
				return Get_SSD_Recommendation(entry);

			if (name.Equals("hasITunes"))
				return Get_iTunes_Recommendation(entry);

			if (name.Equals("hasPrinters"))
				return Get_Printer_Recommendation(entry);

			if (name.Equals("hasScanner_Digicam"))
				return Get_Scanner_Recommendation(entry);

			if (name.Equals("hasTabletpen"))
				return Get_TabletPen_Recommendation(entry);

			if (name.Equals("hasVistaSidebar"))
				return Get_VistaSidebar_Recommendation(entry);

			if (name.Equals("isBackupEnabled"))
				return Get_Backup_Recommendation(entry);

			if (name.Equals("isWin8LockScreenEnabled"))
				return Get_Lockscreen_Recommendation(entry);

			if (name.Equals("isMediaShared"))
				return Get_SharedMedia_Recommendation(entry);

			if (name.Equals("isWifiEnabled"))
				return Get_Wifi_Recommendation(entry);

			if (name.Equals("isWinUpdateEnabled"))
				return Get_Update_Recommendation(entry);

			if (name.Equals("isErrorReportingEnabled"))
				return Get_ErrorReporting_Recommendation(entry);

			if (name.Equals("isTimeSyncEnabled"))
				return Get_TimeSync_Recommendation(entry);

			if (name.Equals("isWinFirewallEnabled"))
				return Get_Firewall_Recommendation(entry);

			if (name.Equals("isSearchIndexingEnabled"))
				return Get_SearchIndex_Recommendation(entry);
			
			if (name.Equals("hasVMware"))
				return Get_VMWare_Recommendation(entry);

			if (name.Equals("usesMozilla"))
				return Get_Mozilla_Recommendation(entry);

			return null;
		}

		#region Recommendation Functions

		/// <summary>
		/// A null value gives an empty array.
		/// </summary>
		private Recommendation[] Get_SSD_Recommendation(DiscoveryEntry source)
		{
			if (source.Value == null)
				return new Recommendation[0];

			// defragsvc example: Value true on Windows 10 gives Manual, and on an older version
			// gives Disabled. Value false on Windows 11 gives AutomaticWithDelay, and on Windows
			// 10 gives Automatic. Of the three SSD recommendations, only this one sets
			// ChangeCurrentState to true.
			var rec1 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "isSSD", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "defragsvc",
				StartTypeSuggestion = 
					((source.Value == true) 
						? (((WindowsVersionHelper.Version == WindowsVersion.Windows8_1) ||
							(WindowsVersionHelper.Version == WindowsVersion.Windows10) ||
							(WindowsVersionHelper.Version == WindowsVersion.Windows11))
								? ServiceStartType.Manual
								: ServiceStartType.Disabled)
						: GetAutoRecommendationBasedOnOS()),
				ChangeCurrentState = true
			};

			// SysMain goes Manual when Value is true and Automatic when false, and this is the
			// only SSD recommendation that ignores the Windows version.
			var rec2 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "isSSD", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "SysMain",
				StartTypeSuggestion = ((source.Value == true) ? ServiceStartType.Manual : ServiceStartType.Automatic),
				ChangeCurrentState = false
			};

			// When Value is false, WSearch takes the same OS-dependent fallback as defragsvc, but
			// when Value is true it stays Manual on every version.
			var rec3 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "isSSD", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "WSearch",
				StartTypeSuggestion = ((source.Value == true) ?
					ServiceStartType.Manual : GetAutoRecommendationBasedOnOS()),
				ChangeCurrentState = false
			};

			// The order is fixed: defragsvc, SysMain, WSearch.
			return new Recommendation[]
			{
				rec1, rec2, rec3
			};
		}

		/// <summary>
		/// All three Apple-related services follow one rule: Value true gives Manual and false
		/// gives Disabled, each also asks to change the current state, and a null Value gives an
		/// empty array.
		/// </summary>
		private Recommendation[] Get_iTunes_Recommendation(DiscoveryEntry source)
		{
			if (source.Value == null)
				return new Recommendation[0];

			var rec1 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "hasITunes", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "iPod Service",
				StartTypeSuggestion = (source.Value == true) ? ServiceStartType.Manual : ServiceStartType.Disabled,
				ChangeCurrentState = true
			};

			var rec2 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "hasITunes", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "Bonjour Service",
				StartTypeSuggestion = (source.Value == true) ? ServiceStartType.Manual : ServiceStartType.Disabled,
				ChangeCurrentState = true
			};

			var rec3 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "hasITunes", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "Apple Mobile Device Service",
				StartTypeSuggestion = (source.Value == true) ? ServiceStartType.Manual : ServiceStartType.Disabled,
				ChangeCurrentState = true
			};

			return new Recommendation[]
			{
				rec1, rec2, rec3
			};
		}

		/// <summary>
		/// Builds a single Spooler recommendation: Automatic when Value is true, Manual when false,
		/// with the running state left unchanged. A null Value gives an empty array.
		/// </summary>
		private Recommendation[] Get_Printer_Recommendation(DiscoveryEntry source)
		{
			if (source.Value == null)
				return new Recommendation[0];

			var rec1 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "hasPrinters", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "Spooler",
				StartTypeSuggestion = (source.Value == true) ? ServiceStartType.Automatic : ServiceStartType.Manual,
				ChangeCurrentState = false
			}; 

			return new Recommendation[]
			{
				rec1
			};
		}

		/// <summary>
		/// Returns null whatever the entry holds, which is the same result GetServiceRecommendation
		/// gives for an unknown name.
		/// </summary>
		private Recommendation[] Get_Scanner_Recommendation(DiscoveryEntry source)
		{
			return null;
		}

		private Recommendation[] Get_TabletPen_Recommendation(DiscoveryEntry source)
		{
			return null;
		}

		private Recommendation[] Get_VistaSidebar_Recommendation(DiscoveryEntry source)
		{
			return null;
		}

		private Recommendation[] Get_Backup_Recommendation(DiscoveryEntry source)
		{
			return null;
		}

		private Recommendation[] Get_Lockscreen_Recommendation(DiscoveryEntry source)
		{
			return null;
		}

		private Recommendation[] Get_SharedMedia_Recommendation(DiscoveryEntry source)
		{
			return null;
		}

		/// <summary>
		/// WlanSvc becomes Automatic for true and Manual for false, and its current state is
		/// changed as well. A null Value gives an empty array.
		/// </summary>
		private Recommendation[] Get_Wifi_Recommendation(DiscoveryEntry source)
		{
			if (source.Value == null)
				return new Recommendation[0];

			var rec1 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "isWifiEnabled", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "WlanSvc",
				StartTypeSuggestion = (source.Value == true) ? ServiceStartType.Automatic : ServiceStartType.Manual,
				ChangeCurrentState = true
			};

			return new Recommendation[]
			{
				rec1,
			};
		}

		/// <summary>
		/// wuauserv uses the same mapping as WlanSvc (true gives Automatic, false gives Manual) and
		/// also changes the current state.
		/// </summary>
		private Recommendation[] Get_Update_Recommendation(DiscoveryEntry source)
		{
			if (source.Value == null)
				return new Recommendation[0];

			var rec1 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "isWinUpdateEnabled", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "wuauserv",
				StartTypeSuggestion = (source.Value == true) ? ServiceStartType.Automatic : ServiceStartType.Manual,
				ChangeCurrentState = true
			};

			return new Recommendation[]
			{
				rec1,
			};
		}

		/// <summary>
		/// Returns null regardless of the entry, so callers see no recommendations for this name.
		/// </summary>
		private Recommendation[] Get_ErrorReporting_Recommendation(DiscoveryEntry source)
		{
			return null;
		}

		/// <summary>
		/// This reverses the SSD pattern: the OS-dependent automatic choice is used when Value is
		/// true. W32Time then becomes AutomaticWithDelay on Windows 11 and Automatic elsewhere.
		/// False gives Manual, and the current state is never changed.
		/// </summary>
		private Recommendation[] Get_TimeSync_Recommendation(DiscoveryEntry source) 
		{
			if (source.Value == null)
				return new Recommendation[0];

			var rec1 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "isTimeSyncEnabled", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "W32Time",
				StartTypeSuggestion = (source.Value == true) ? GetAutoRecommendationBasedOnOS() : ServiceStartType.Manual,
				ChangeCurrentState = false
			};

			return new Recommendation[]
			{
				rec1,
			};
		}

		private Recommendation[] Get_SearchIndex_Recommendation(DiscoveryEntry source)
		{
			return null;
		}

		private Recommendation[] Get_Firewall_Recommendation(DiscoveryEntry source)
		{
			return null;
		}

		/// <summary>
		/// Never reads source or its Value, so even a null Value yields four recommendations. All
		/// are Manual, and each leaves the current state unchanged.
		/// </summary>
		private Recommendation[] Get_VMWare_Recommendation(DiscoveryEntry source)
		{
			var rec1 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "hasVMware", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "VMAuthdService",
				StartTypeSuggestion = ServiceStartType.Manual,
				ChangeCurrentState = false
			};

			var rec2 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "hasVMware", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "VMnetDHCP",
				StartTypeSuggestion = ServiceStartType.Manual,
				ChangeCurrentState = false
			};

			var rec3 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "hasVMware", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "VMUSBArbService",
				StartTypeSuggestion = ServiceStartType.Manual,
				ChangeCurrentState = false
			};

			var rec4 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "hasVMware", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "VMware NAT Service",
				StartTypeSuggestion = ServiceStartType.Manual,
				ChangeCurrentState = false
			};

			// The array order is VMAuthdService, VMnetDHCP, VMware NAT Service, VMUSBArbService,
			// which differs from the order the variables are built in.
			return new Recommendation[]
			{
				rec1,
				rec2,
				rec4,
				rec3
			};
		}

		/// <summary>
		/// Like the VMware builder, this ignores the entry's value and always returns one
		/// MozillaMaintenance recommendation set to Manual.
		/// </summary>
		private Recommendation[] Get_Mozilla_Recommendation(DiscoveryEntry source)
		{
			var rec1 = new ServiceRecommendation(_appInfo)
			{
				ActionScope = new RecommendedActionScope
				{ Reason = "usesMozilla", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "MozillaMaintenance",
				StartTypeSuggestion = ServiceStartType.Manual,
				ChangeCurrentState = false
			};

			return new Recommendation[]
			{
				rec1
			};
		} 
		#endregion

		/// <summary>
		/// Shared fallback for defragsvc, WSearch and W32Time: Windows 11 gets AutomaticWithDelay,
		/// and every other version value, including unrecognised ones, gets Automatic.
		/// </summary>
		private ServiceStartType GetAutoRecommendationBasedOnOS() 
		{
			return ((WindowsVersionHelper.Version == WindowsVersion.Windows11) ? ServiceStartType.AutomaticWithDelay : ServiceStartType.Automatic);
		}

		/// <summary>
		/// Assigned once in the constructor and never reassigned.
		/// </summary>
		private readonly AppInformation _appInfo;
    }
}
