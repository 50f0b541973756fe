/*
 * Splash form shown while the application starts. On load, it replaces the designer's placeholder
 * label text with the assembly version to three parts, for example "Ver. 2.5.1".
 */
using System;
using DevExpress.XtraSplashScreen;

using System.Reflection;

namespace NorneVio.Win {
	public partial class SplashScreen1 : SplashScreen {
		public SplashScreen1() {
			InitializeComponent();
		}

		#region Overrides

		public override void ProcessCommand(Enum cmd, object arg) {
			base.ProcessCommand(cmd, arg);
		}
		#endregion

        private void SplashScreen1_Load(object sender, EventArgs e)
        {
            labelControl2.Text = "Ver. " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
        }
    }
}
