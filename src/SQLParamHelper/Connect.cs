using System;
using System.Runtime.InteropServices;
using Extensibility;
using EnvDTE;

namespace SQLParamHelper
{
	/// <summary>The object for implementing an Add-in.</summary>
	/// <seealso class='IDTExtensibility2' />
	[GuidAttribute("ACA49A93-55C8-4F17-9FE1-48647B1A90D0"), ProgId("SQLParamHelper.Connect")]
	public class Connect : IDTExtensibility2, IDTCommandTarget
	{
		/// <summary>Implements the constructor for the Add-in object.</summary>
		public Connect()
		{
		}
		/// <summary>Implements the OnConnection method of the IDTExtensibility2 interface.
		/// Receives notification that the Add-in is being loaded.</summary>
		/// <param term='application'>Root object of the host application.</param>
		/// <param term='connectMode'>Describes how the Add-in is being loaded.</param>
		/// <param term='addInInst'>Object representing this Add-in.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref Array custom)
		{
			// The host passes its root automation object and this add-in's own instance; both are
			// kept for later command registration and for Exec.
			applicationObject = (_DTE)application;
			addInInstance = (AddIn)addInInst;
			// Commands and menu controls are only created during UI setup, which the host runs
			// once, so a normal load does not add duplicate menu entries.
			if(connectMode == ext_ConnectMode.ext_cm_UISetup)
			{
				// No context GUIDs are given, so the command carries no UI context restrictions.
				object []contextGUIDS = new object[] { };
				Commands commands = applicationObject.Commands;
				Microsoft.Office.Core._CommandBars commandBars = (Microsoft.Office.Core._CommandBars)applicationObject.CommandBars;
				// Any failure here, such as the command already being registered or the Tools bar
				// not being found, is swallowed so that loading the add-in still succeeds.
				try
				{
					//Add a command to the Commands collection:
					Command command = commands.AddNamedCommand(addInInstance, "SQLParamHelper", "SQLParamHelper", "Executes the command for SQLParamHelper", true, 0, ref contextGUIDS, (int)vsCommandStatus.vsCommandStatusSupported+(int)vsCommandStatus.vsCommandStatusEnabled);

					//Add a control for the command to the tools menu:
					Microsoft.Office.Core.CommandBar toolsMenu = commandBars["Tools"];
					// Position 1 places the control at the top of the Tools menu.
					command.AddControl(toolsMenu, 1);
				}
				catch(System.Exception)
				{
				}
			}
		}
		/// <summary>Implements the OnDisconnection method of the IDTExtensibility2 interface.
		/// Receives notification that the Add-in is being unloaded.</summary>
		/// <param term='disconnectMode'>Describes how the Add-in is being unloaded.</param>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref Array custom)
		{
		}

		/// <summary>Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
		/// Receives notification that the collection of Add-ins has changed.</summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />		
		public void OnAddInsUpdate(ref Array custom)
		{
		}
		/// <summary>Implements the OnStartupComplete method of the IDTExtensibility2 interface.
		/// Receives notification that the host application has completed loading.</summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnStartupComplete(ref Array custom)
		{
		}
		/// <summary>Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
		/// Receives notification that the host application is being unloaded.</summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnBeginShutdown(ref Array custom)
		{
		}
		
		/// <summary>Implements the QueryStatus method of the IDTCommandTarget interface. This is called when the command's availability is updated</summary>
		/// <param term='commandName'>The name of the command to determine state for.</param>
		/// <param term='neededText'>Text that is needed for the command.</param>
		/// <param term='status'>The state of the command in the user interface.</param>
		/// <param term='commandText'>Text requested by the neededText parameter.</param>
		/// <seealso class='Exec' />
		public void QueryStatus(string commandName, vsCommandStatusTextWanted neededText, ref vsCommandStatus status, ref object commandText)
		{
			// Only plain status queries are answered; requests for name or status text leave
			// status unchanged.
			if(neededText == vsCommandStatusTextWanted.vsCommandStatusTextWantedNone)
			{
				// The full name is the ProgId followed by the command name given to
				// AddNamedCommand.
				if(commandName == "SQLParamHelper.Connect.SQLParamHelper")
				{
					// The command is reported as supported and enabled whether or not a solution
					// is open; Exec checks for a solution instead.
					status = vsCommandStatus.vsCommandStatusEnabled + (int)vsCommandStatus.vsCommandStatusSupported;
				}
			}
		}

		/// <summary>Implements the Exec method of the IDTCommandTarget interface. This is called when the command is invoked.</summary>
		/// <param term='commandName'>The name of the command to execute.</param>
		/// <param term='executeOption'>Describes how the command should be rendered.</param>
		/// <param term='varIn'>Parameters passed from the caller to the command handler.</param>
		/// <param term='varOut'>Parameters passed from the command handler to the caller.</param>
		/// <param term='handled'>Informs the caller if the command was handled or not.</param>
		/// <seealso class='Exec' />
		public void Exec(string commandName, vsCommandExecOption executeOption, ref object varIn, ref object varOut, ref bool handled)
		{
			// Other commands and non-default execute options stay unhandled so that the host can
			// route them elsewhere.
			handled = false;
			if(executeOption == vsCommandExecOption.vsCommandExecOptionDoDefault)
			{
				if(commandName == "SQLParamHelper.Connect.SQLParamHelper")
				{
					// Both objects receive the same automation object so that the dialog can reach
					// the open solution.
					Builder dlgMain = new  Builder();
					WinWrapper objWinWrapper = new WinWrapper();
					objWinWrapper.applicationObject = applicationObject ;
					dlgMain.applicationObject = applicationObject ;
					// Without an open solution the dialog is not shown, and an error message box
					// appears instead.
					if (applicationObject.Solution.IsOpen)
						dlgMain.ShowDialog(objWinWrapper);
					else
						System.Windows.Forms.MessageBox.Show("Solution/Project is not open", "SQL Parameter Builder by zallalor.example", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					
					// The command counts as handled even when only the error message was shown.
					handled = true;
					return;
				}
			}
		}
		private _DTE applicationObject;
		private AddIn addInInstance;
	}
}
