/*
 * Exercises the add-in's Connect through the IdeWindow host: registering its command on UI setup,
 * answering status and Exec, and running the builder dialog end to end. Modal windows are answered
 * by Drive, which hooks Application.Idle so that each step runs while the dialog's own modal loop
 * is waiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EnvDTE;
using Extensibility;
using VisualStudio;
using Xunit;

// The add-in's jobs, through Connect as the stand-in host loads it and runs its command.
public class ConnectTests
{
	const string Command = "SQLParamHelper.Connect.SQLParamHelper", Other = "SQLParamHelper.Connect.Other";
	/// <summary>
	/// A null passed by ref for the variant arguments the add-in does not use.
	/// </summary>
	object none;

	[Fact]
	public void UISetupPutsTheCommandAtTheTopOfToolsOnce()
	{
		var ide = new IdeWindow(null, ext_ConnectMode.ext_cm_UISetup);
		var item = (BarItem)ide.hshCommands[Command];
		Assert.Same(ide.addIn, item.AddIn);
		Array custom = new object[0];
		// AddNamedCommand throws on a duplicate name, so this call passing means the second
		// connection adds neither a command nor a second item.
		ide.objConnect.OnConnection(ide.dte, ext_ConnectMode.ext_cm_UISetup, ide.addIn, ref custom); // already registered
		Assert.Equal(new object[] { item }, ide.mnuTools.DropDownItems.Cast<object>());
		Assert.Empty(new IdeWindow(null, ext_ConnectMode.ext_cm_Startup).mnuTools.DropDownItems);
	}

	[Fact]
	public void ExecShowsAnErrorWithoutSolutionAndAnswersOnlyItsCommand()
	{
		var ide = new IdeWindow(null, ext_ConnectMode.ext_cm_UISetup);
		// Latched is the starting value, so the assert shows that neither query changed it.
		var status = vsCommandStatus.vsCommandStatusLatched;
		ide.objConnect.QueryStatus(Command, vsCommandStatusTextWanted.vsCommandStatusTextWantedName, ref status, ref none);
		ide.objConnect.QueryStatus(Other, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref none);
		Assert.Equal(vsCommandStatus.vsCommandStatusLatched, status);
		bool handled = true;
		ide.objConnect.Exec(Other, vsCommandExecOption.vsCommandExecOptionDoDefault, ref none, ref none, ref handled);
		Assert.False(handled);
		string message = null;
		Drive(() => handled = ide.Run(Command), box => { message = MessageOf(box); box.Close(); });
		Assert.True(handled);
		Assert.Equal("Solution/Project is not open", message);
	}

	[Fact]
	public void BuilderInsertsTheCodeAndRefusesABlankStatement()
	{
		var ide = new IdeWindow("Demo.sln", ext_ConnectMode.ext_cm_UISetup);
		const string sql = "SELECT @@IDENTITY WHERE Id = @Id AND Mail <> \"a@b.com\" OR Boss = @Id OR @Code_1 = 1";
		string message = null, afterBlank = null, afterBuild = null;
		// The message box opens inside the builder step's first click, so its step runs from that
		// nested modal loop before the builder step goes on.
		Drive(() => ((ToolStripItem)ide.hshCommands[Command]).PerformClick(), builder =>
		{
			var build = builder.Controls.OfType<Button>().Single();
			var statement = builder.Controls.OfType<TextBox>().Single();
			statement.Text = " ";
			build.PerformClick();
			afterBlank = builder.DialogResult + ide.txtDocument.Text; // still open, nothing inserted
			statement.Text = sql;
			build.PerformClick();
			afterBuild = builder.DialogResult + " " + (builder.Owner == ide);
			builder.Close();
		}, box => { message = MessageOf(box); box.Close(); });
		Assert.Equal("Please enter a SQL statement", message);
		Assert.Equal("None", afterBlank);
		Assert.Equal("OK True", afterBuild);
		Assert.Equal("SqlCommand command = new SqlCommand(@\"" + sql.Replace("\"", "\"\"") + "\", connection);\n"
			+ "command.Parameters.Add(new SqlParameter(\"@Id\", Id));\ncommand.Parameters.Add(new SqlParameter(\"@Code_1\", Code_1));\n",
			ide.txtDocument.Text.Replace(Environment.NewLine, "\n"));
	}

	static string MessageOf(Form box)
	{
		// Reads the message box's text from its private msgbox_text field by reflection.
		return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
	}

	/// Runs start, answering the modal windows it opens with the steps in turn; a step that throws fails.
	static void Drive(Action start, params Action<Form>[] steps)
	{
		var answered = new List<Form>();
		Exception failure = null;
		EventHandler idle = (sender, e) =>
		{
			// The last open modal form is the innermost one, so a box opened from a dialog is
			// answered before its dialog.
			Form top = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal);
			if (top == null || answered.Contains(top) || answered.Count == steps.Length)
				return;
			answered.Add(top);
			try { steps[answered.Count - 1](top); }
			catch (Exception ex) { failure = ex; top.Close(); }
		};
		Application.Idle += idle;
		// Unhooking in finally keeps this handler from answering windows in later tests.
		try { start(); } finally { Application.Idle -= idle; }
		Assert.Null(failure);
		Assert.Equal(steps.Length, answered.Count);
	}
}
