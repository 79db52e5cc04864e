namespace SQLParamHelper
{
	using System;
	using System.Collections;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using EnvDTE;

	/// <summary>
	/// The SQL Parameter Builder dialog: turns a SQL statement with @parameters into C# code that
	/// makes its SqlCommand and parameters, inserted at the cursor of the active document.
	/// </summary>
	public class Builder : Form
	{
		public _DTE applicationObject;
		private TextBox txtSQL;
		private Button btnBuild;
		/// <summary>@ and a name, where the @ follows neither @ nor a letter or digit.</summary>
		private static Regex rgxParameter = new Regex(@"(?<![@\p{L}\p{Nd}])@([\p{L}\p{Nd}_]+)");

		public Builder()
		{
			txtSQL = new TextBox();
			txtSQL.Multiline = true;
			txtSQL.ScrollBars = ScrollBars.Both;
			txtSQL.SetBounds(8, 8, 376, 200);
			btnBuild = new Button();
			btnBuild.Text = "Build";
			btnBuild.SetBounds(309, 216, 75, 23);
			btnBuild.Click += new EventHandler(btnBuild_Click);
			Controls.Add(txtSQL);
			Controls.Add(btnBuild);
			ClientSize = new System.Drawing.Size(392, 247);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Text = "SQL Parameter Builder";
		}

		/// <summary>Inserts the code for the statement at the cursor and closes the dialog;
		/// a blank statement only shows an error box.</summary>
		private void btnBuild_Click(object sender, EventArgs e)
		{
			if (txtSQL.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please enter a SQL statement", "SQL Parameter Builder by zallalor.example", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			string strCode = "SqlCommand command = new SqlCommand(@\"" + txtSQL.Text.Replace("\"", "\"\"") + "\", connection);" + Environment.NewLine;
			// Each distinct parameter gets one line, in order of first appearance.
			ArrayList lstNames = new ArrayList();
			foreach (Match objMatch in rgxParameter.Matches(txtSQL.Text))
			{
				string strName = objMatch.Groups[1].Value;
				if (lstNames.Contains(strName))
					continue;
				lstNames.Add(strName);
				strCode += "command.Parameters.Add(new SqlParameter(\"@" + strName + "\", " + strName + "));" + Environment.NewLine;
			}
			TextSelection objSelection = (TextSelection)applicationObject.ActiveDocument.Selection;
			objSelection.Insert(strCode, (int)vsInsertFlags.vsInsertFlagsCollapseToEnd);
			DialogResult = DialogResult.OK;
		}
	}
}
