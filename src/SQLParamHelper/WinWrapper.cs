/*
 * Exposes the host's main window handle as an IWin32Window owner.
 */
namespace SQLParamHelper
{
	using System;
	using System.Windows.Forms;
	using EnvDTE;

	public class WinWrapper : IWin32Window
	{
		/// <summary>
		/// Assign this before Handle is read.
		/// </summary>
		public _DTE applicationObject;
		IntPtr IWin32Window.Handle 
		{
			get
			{
				return applicationObject.MainWindow.HWnd; // Visual Studio 's window handl
			}
		}
	}
}
