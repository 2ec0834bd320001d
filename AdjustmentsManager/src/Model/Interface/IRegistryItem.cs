namespace AdjustmentsManager.Model.Interface
{
   /// <summary>
   /// Interface for a registry item enabled. The key should ByPass the WOW64 registry.
   /// So the HKEY_LOCAL_MACHINE\SOFTWARE\... should be instancized in accordance to x32 or x64
   /// </summary>
   public interface IRegistryItem
   {
      /// <summary>
      /// Reports whether the adjustment backed by this registry item is currently in effect.
      /// </summary>
      bool IsActivated();

      /// <summary>
      /// Switches the adjustment on or off; false when it could not be written.
      /// </summary>
      bool SetActivated(bool activated);
   }
}
