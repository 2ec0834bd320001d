/*
 * Builds a fixed list of four service recommendations during construction and exposes it through
 * WindowsRecommendations. Every entry shares the AppInformation passed in, the Services category
 * and a ChangeServiceStartType action with Reason "WindowsServiceRecommendations". Nothing depends
 * on discovered system data or on the Windows version.
 */
using AbCommons.Models;
using RecommendationProvider.Model;
using RecommendationProvider.Model.Enums;
using System.Collections.Generic;

namespace RecommendationProvider.Services
{
    public class WindowsRecommendationService
    {
		/// <summary>
		/// The property has no setter, but the List it returns is mutable, so callers can still add
		/// or remove entries after construction.
		/// </summary>
		public List<Recommendation> WindowsRecommendations { get; }
		
		public WindowsRecommendationService(AppInformation appInfo)
		{
			// The list order is PcaSvc, Fax, WPDBusEnum, DPS, which follows these calls rather
			// than the order of the methods below.
			WindowsRecommendations = new List<Recommendation>
			{
				GetApplicationCompatibilityRecommendation(appInfo),
				GetFaxRecommendation(appInfo),
				GetEnumeratorRecommendation(appInfo),
				GetDiagnosticPolicyRecommendation(appInfo)
			};
		}

		/// <summary>
		/// PcaSvc is set to Manual, and its current state is left as it is.
		/// </summary>
		private Recommendation GetApplicationCompatibilityRecommendation(AppInformation appInfo)
		{
			var rec = new ServiceRecommendation(appInfo)
			{
				ActionScope = new RecommendedActionScope { Reason = "WindowsServiceRecommendations", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType},
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "PcaSvc",
				StartTypeSuggestion = DorraVik.Model.Enums.ServiceStartType.Manual,
				ChangeCurrentState = false
			};

			return rec;
		}

		/// <summary>
		/// Fax is the only service in this list set to Disabled, and its current state is changed
		/// as well.
		/// </summary>
		private Recommendation GetFaxRecommendation(AppInformation appInfo)
		{
			var rec = new ServiceRecommendation(appInfo)
			{
				ActionScope = new RecommendedActionScope { Reason = "WindowsServiceRecommendations", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType},
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "Fax",
				StartTypeSuggestion = DorraVik.Model.Enums.ServiceStartType.Disabled,
				ChangeCurrentState = true
			};

			return rec;
		}
		/// <summary>
		/// Sets DPS to Manual and also changes its current state.
		/// </summary>
		private Recommendation GetDiagnosticPolicyRecommendation(AppInformation appInfo)
		{
			var rec = new ServiceRecommendation(appInfo)
			{
				ActionScope = new RecommendedActionScope { Reason = "WindowsServiceRecommendations", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "DPS",
				StartTypeSuggestion = DorraVik.Model.Enums.ServiceStartType.Manual,
				ChangeCurrentState = true
			};

			return rec;
		}
		/// <summary>
		/// WPDBusEnum is set to Manual and, unlike PcaSvc, its current state is changed too.
		/// </summary>
		private Recommendation GetEnumeratorRecommendation(AppInformation appInfo)
		{
			var rec = new ServiceRecommendation(appInfo)
			{
				ActionScope = new RecommendedActionScope { Reason = "WindowsServiceRecommendations", ActionSuggestion = RecommendationSuggestion.ChangeServiceStartType },
				Category = RecommendationCategory.Services,
				Ignore = false,
				Name = "WPDBusEnum",
				StartTypeSuggestion = DorraVik.Model.Enums.ServiceStartType.Manual,
				ChangeCurrentState = true
			};

			return rec;
		}
	}
}
