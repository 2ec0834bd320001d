namespace AdjustmentsManager.Model.Enum
{
   /// <summary>
   /// Top-level groups that the sublist allocation fills with translated subcategories.
   /// </summary>
   public enum AdjustmentCategory
   {
      Visualisation,

      Startmenu,

      ExplorerOption,

      FilesFolders,     // Settings regarding files or folders

      OperatingSystem,

      Systemstart,

      Network              // Network related settings
   }

   /// <summary>
   /// Kinds of control a user operates to change an adjustment.
   /// </summary>
   public enum InteractionBehaviour
   {
      ClickButton,
      Checkmark,
      Textfield,
      ComboBox
   }
}
