namespace MSChartWiz{


   /// <summary>
   /// Default interface of the chart wizard control, which AxSubWizard.AttachInterfaces casts the
   /// control to.
   /// </summary>
   public interface _SubWizard
   {
   }

   /// <summary>
   /// Event source interface of the chart wizard control; it has no events, so the multicaster
   /// implements none.
   /// </summary>
   [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
   public interface __SubWizard
   {
   }
}
