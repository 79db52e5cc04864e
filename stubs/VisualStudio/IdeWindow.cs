// Stand-in for Visual Studio: a window with a Tools menu and a text box as the active document. It
// loads the add-in as the IDE does on first load and answers the automation calls the add-in makes.
namespace VisualStudio
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using EnvDTE;
	using Extensibility;
	using Microsoft.Office.Core;
	using SQLParamHelper;

	/// <summary>The main window, and the object behind the automation objects.</summary>
	public class IdeWindow : Form, _CommandBars
	{
		public _DTE dte;
		public AddIn addIn;
		public Connect objConnect;
		/// <summary>The commands by full name.</summary>
		public Hashtable hshCommands = new Hashtable();
		public BarItem mnuTools;
		public TextBox txtDocument;
		private string strSolution;

		/// <summary>Opens the solution at the path, if any, and loads the add-in in the mode.</summary>
		public IdeWindow(string solution, ext_ConnectMode connectMode)
		{
			strSolution = solution;
			Text = (solution == null ? "" : solution + " - ") + "Visual Studio";
			txtDocument = new TextBox();
			txtDocument.Multiline = true;
			txtDocument.Dock = DockStyle.Fill;
			MainMenuStrip = new MenuStrip();
			mnuTools = new BarItem("Tools", "Tools", null);
			MainMenuStrip.Items.Add(mnuTools);
			Controls.Add(txtDocument);
			Controls.Add(MainMenuStrip);
			ClientSize = new System.Drawing.Size(640, 400);
			dte = (_DTE)Automation.Create(typeof(_DTE), this);
			addIn = (AddIn)Automation.Create(typeof(AddIn), this);
			objConnect = new Connect();
			Array custom = new object[0];
			objConnect.OnConnection(dte, connectMode, addIn, ref custom);
		}

		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new IdeWindow(args.Length > 0 ? args[0] : null, ext_ConnectMode.ext_cm_UISetup));
		}

		/// <summary>Runs a command as the IDE does: asks its status, and executes it when enabled.</summary>
		public bool Run(string commandName)
		{
			vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
			object objNone = null;
			bool handled = false;
			objConnect.QueryStatus(commandName, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref objNone);
			if ((status & vsCommandStatus.vsCommandStatusEnabled) != 0)
				objConnect.Exec(commandName, vsCommandExecOption.vsCommandExecOptionDoDefault, ref objNone, ref objNone, ref handled);
			return handled;
		}

		private void Command_Click(object sender, EventArgs e)
		{
			Run(((ToolStripItem)sender).Name);
		}

		// _DTE, Solution, Window, Document and TextSelection.
		public Commands Commands { get { return (Commands)Automation.Create(typeof(Commands), this); } }
		public object CommandBars { get { return this; } }
		public Solution Solution { get { return (Solution)Automation.Create(typeof(Solution), this); } }
		public bool IsOpen { get { return strSolution != null; } }
		public Window MainWindow { get { return (Window)Automation.Create(typeof(Window), this); } }
		public IntPtr HWnd { get { return Handle; } }
		public Document ActiveDocument { get { return (Document)Automation.Create(typeof(Document), this); } }
		public object Selection { get { return Automation.Create(typeof(TextSelection), this); } }

		/// <summary>TextSelection.Insert: puts the text in at the document's cursor.</summary>
		public void Insert(string Text, int Action)
		{
			txtDocument.SelectedText = Text;
		}

		/// <summary>Commands.AddNamedCommand: the command's name is the add-in's ProgId, a dot and the name.</summary>
		public Command AddNamedCommand(AddIn AddInInstance, string Name, string ButtonText, string Tooltip, bool MSOButton, int Bitmap, ref object[] ContextUIGUIDs, int vsCommandDisabledFlagsValue)
		{
			string strFullName = Marshal.GenerateProgIdForType(objConnect.GetType()) + "." + Name;
			if (hshCommands.Contains(strFullName))
				throw new ArgumentException("The command " + strFullName + " already exists");
			BarItem itmCommand = new BarItem(ButtonText, strFullName, AddInInstance);
			itmCommand.Click += new EventHandler(Command_Click);
			hshCommands[strFullName] = itmCommand;
			return (Command)Automation.Create(typeof(Command), itmCommand);
		}

		/// <summary>_CommandBars: the menu of the given name.</summary>
		public CommandBar this[object Index] { get { return (CommandBar)MainMenuStrip.Items[(string)Index]; } }
	}

	/// <summary>A menu, which is a command bar, or a command's item: the Command and its control.</summary>
	public class BarItem : ToolStripMenuItem, CommandBar
	{
		/// <summary>The add-in that registered the command; null for a menu.</summary>
		public AddIn AddIn;

		public BarItem(string text, string name, AddIn addIn) : base(text)
		{
			Name = name;
			AddIn = addIn;
		}

		/// <summary>Command.AddControl: puts the item on the bar at the position, 1 being the top.</summary>
		public object AddControl(object Owner, int Position)
		{
			((BarItem)Owner).DropDownItems.Insert(Position - 1, this);
			return this;
		}
	}
}
