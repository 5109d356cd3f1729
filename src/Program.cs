/*
 * Entry point: enables visual styles and runs the Compiler window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace Compiler{
	internal static class Program{
		[STAThread]
		static void Main(){
			Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Compiler());
		}
	}
}
