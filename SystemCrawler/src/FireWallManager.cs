using NetFwTypeLib;


namespace SystemCrawler
{
	/// <summary>
	/// Reads the firewall state through the Windows Firewall COM manager. Construction throws if
	/// the COM class cannot be created or queried.
	/// </summary>
	class FireWallManager
	{
        #region Properties.

        ///<summary>
        ///Gets whether the Windows firewall is enabled for the current profile.
        ///</summary>
        public bool? IsWinFWEnabled
        {
            get;
        }
        #endregion
        /// <summary>
        /// The state is read once, so a later firewall change needs a new instance.
        /// </summary>
        public FireWallManager()
		{
            var firewallType = System.Type.GetTypeFromProgID("HNetCfg.FwMgr");
            var fw = (INetFwMgr)System.Activator.CreateInstance(firewallType);
            IsWinFWEnabled = fw.LocalPolicy.CurrentProfile.FirewallEnabled;
        }
	}
}
