/*
 * Runs the WPF application; its startup override only passes the event on to the base class.
 */
namespace CONTAM3DExport {
    using System.Windows;
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        
        protected override void OnStartup(StartupEventArgs e) {
            base.OnStartup(e);
        }
    }
}
