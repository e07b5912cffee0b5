/*
 * Hosts a COM ActiveX control, picked by its class ID, inside Windows Forms through AxHost.
 * AttachInterfaces casts the control to _SubWizard and stores it in ocx. CreateSink links a
 * multicaster to the control's __SubWizard events through a connection point cookie, and
 * DetachSink ends that link. Each step discards any exception it raises.
 */
namespace AxMSChartWiz{


   [System.Windows.Forms.AxHost.ClsidAttribute("{d5288403-e6c5-11d1-be7d-c63815000000}")]
   [System.ComponentModel.DesignTimeVisibleAttribute(true)]
   public class AxSubWizard : System.Windows.Forms.AxHost
   {
      private MSChartWiz._SubWizard ocx;
      
      /// <summary>
      /// Keeps a reference to this host and is the object CreateSink passes as the event sink.
      /// </summary>
      private AxSubWizardEventMulticaster eventMulticaster;
      
      private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
      
      public AxSubWizard() : 
               base("d5288403-e6c5-11d1-be7d-c63815000000")
      {
      }
      
     protected override void CreateSink() 
      {
         try 
         {
            this.eventMulticaster = new AxSubWizardEventMulticaster(this);
            // Uses the ocx set by AttachInterfaces, so the event link depends on that cast having
            // worked.
            this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(MSChartWiz.__SubWizard));
         }
         catch (System.Exception )
         {
         }
      }
      
      protected override void DetachSink()
       {
         try 
         {


             // If CreateSink never set cookie, this throws a NullReferenceException, which the
             // catch discards.
             this.cookie.Disconnect();
         }
         catch (System.Exception )
         {
         }
      }
      
      protected override void AttachInterfaces()
       {
         try
         {
            this.ocx = ((MSChartWiz._SubWizard)(this.GetOcx()));
         }
         catch (System.Exception )
         {
         }
      }
   }

   public class AxSubWizardEventMulticaster : MSChartWiz.__SubWizard
   {
      private AxSubWizard parent;
      
      public AxSubWizardEventMulticaster(AxSubWizard parent)
       {
         this.parent = parent;
      }

    }
}
