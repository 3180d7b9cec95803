/*
 * Turns text typed into a property grid into an ApplicationFilename, and provides a modal dialog
 * editor for the same property. ConvertFrom checks the raw text with ValidateFilename and asks for
 * confirmation when the edited object's current name has a non-empty ApplicationName. It then
 * turns the text into a path pattern and stores it as ApplicationRealFilename, and
 * ValidateFilename checks that final string again. IsSpecialPath tells the normalisation which
 * prefixed paths to leave alone. The editor class passes the value to ApplicationFileSelectionForm
 * and returns null when the dialog is cancelled.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using System.Text.RegularExpressions; 

using DalsaVio.VelraBex._UIO;
using DalsaVio._Localization;
using DalsaVio._Logs;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types
{
	public class ApplicationFilenameTypeConverter : CustomTypeConverter
	{
		/// <summary>
		/// Accepted environment prefixes. IsValidEnvironmentPath compares them against a lowercased
		/// name, so they must stay lowercase and keep the trailing backslash.
		/// </summary>
		protected static string[] _envpath = new string[] 
				{
					"|programfiles|\\",
					"|systemdrive|\\",
					"|systemroot|\\"
				};

		protected static bool IsValidEnvironmentPath (string buffer)
		{
			foreach (string p in _envpath) {
				if (buffer.StartsWith (p)) return true;
			}

			return false;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom (context, sourceType);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;
			if (destinationType == typeof(ApplicationFilename))
				return true;
			return base.CanConvertTo (context, destinationType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string buffer = value as string;
				if (ValidateFilename (buffer) == false) {
					throw new DalsaVioException (Messages.FormatString("Invalid Filename : {0}\\r\\n",buffer));
				}
				ApplicationFilename af = new ApplicationFilename();
				// Reads the edited object's "ApplicationName" property by name through
				// TypeDescriptor, so context.Instance must expose a property with that name.
				ApplicationFilename current = TypeDescriptor.GetProperties(context.Instance)["ApplicationName"].GetValue(context.Instance) as ApplicationFilename;

				if (current != null && current.ApplicationName.Length != 0) {
					if (MessageBox.Show (Messages.FormatString (Messages.GetString ("The entry {0} comes from a profile\\r\\nEditing it without using the editor (Side button) will modify it to *\\{0}.exe\\r\\nAre you sure that you want to do this ?"), current.ApplicationName), Messages.Instance.Company, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No) {
						// Answering No returns the raw string instead of a new
						// ApplicationFilename.
						return value;
					}
				}
				// The new value has an empty ApplicationName, which is the change the prompt above
				// warns about.
				af.ApplicationName = "";
				// Pipes become underscores only for this extension test; the buffer keeps them. A
				// name ending in * gets no .exe, so "setup*" stays as typed.
				string extension = Path.GetExtension(buffer.Replace("|","_"));
				bool end_s = buffer.EndsWith("*");
				if (extension.Length == 0 && !end_s) {
					buffer += ".exe";
				}
				// Relative names become wildcard patterns. "notepad" becomes "notepad.exe" and
				// then "*\notepad.exe", and "\tools\a.exe" becomes "*\tools\a.exe". "C:\a.exe",
				// "*x.exe" and "|systemroot|\a.exe" are kept as they are.
				if (!buffer.StartsWith("*\\") && !buffer.StartsWith("*") && !IsSpecialPath(buffer))
				{
					if (((buffer.Length >= 2 && buffer[1] != ':') || buffer.Length < 2)) {
						buffer = (buffer.StartsWith("\\") ? "*" : "*\\") + buffer;
					}
				}
				af.ApplicationRealFilename = buffer;
				if (context.Instance is ApplicationRule)
				{
					ApplicationRule rule = (context.Instance as ApplicationRule);
					rule.ParentCollection.RuleExist(af.ApplicationRealFilename);
				}
				if (context.Instance is TrustedApplication)
				{
					TrustedApplication ta = (context.Instance as TrustedApplication);
					ta.ParentCollection.RuleExist(af.ApplicationRealFilename);
				}

				// Checks the normalised string again, because appending .exe or a "*\" prefix
				// changed it; a failure throws DalsaVioException.
				ValidateFilename (af.ApplicationRealFilename);
				return af;
			}
			return value;
		}  
		/// <summary>
		/// True for names that start with a |name|\ prefix, or with two backslashes followed by at
		/// least one character, such as "\\server\a.exe".
		/// </summary>
		public static bool IsSpecialPath(string filename)
		{
			string[] exps = {
								"^(\\|.+\\|)\\\\",
								"^(\\\\\\\\).+"
							};
			foreach(string exp in exps)
			{
				Regex rgx = new Regex(exp);
				if (rgx.Match(filename).Success) return true;
			}
			return false;
		}
		internal static bool ValidateFilename (string Str)
		{
			// Empty input throws. The lone wildcard "*" is accepted before the pattern checks run.
			if (Str.Length == 0) throw new DalsaVioException (Messages.FormatString (Messages.GetString ("invalid filename : {0}\\r\\nyou must type a filename"), Str));			
			if (Str == "*") return true;

			// Each pattern is a rejected form: a newline; a double quote, slash, < or >; a single
			// ? between two non-? characters, or three ? in a row ("a?b" fails, "a??b" passes);
			// two adjacent asterisks; a pipe pair after leading text; exactly one pipe; three or
			// more pipes.
			string[] exps = 
				{
					"^.*[\n]+.*",							
					"^.*[\"/<>]+.*$",						
					"[^\\?]\\?[^\\?]|\\?\\?\\?",
					"^.*[*][*].*$",
					"^[^\\|]+\\|.*\\|.*$",
					"^[^\\|]*\\|[^\\|]*$",
					"^.*\\|.*\\|.*\\|.*$"
				};

			foreach(string exp in exps)
			{
				Regex rgx = new Regex(exp);
				if (rgx.Match(Str).Success == true) throw new DalsaVioException (Messages.FormatString (Messages.GetString ("invalid filename : {0}\\r\\nyou must type a filename"), Str));			
			}
			
			// After the patterns, the only pipes left are a pair starting at position zero. That
			// prefix must match _envpath case-insensitively, so "|ProgramFiles|\a.exe" passes and
			// "|temp|\a.exe" throws.
			if (Str.StartsWith("|") && IsValidEnvironmentPath(Str.ToLower()) == false) 
				throw new DalsaVioException (Messages.FormatString (Messages.GetString ("invalid filename : {0}\\r\\nyou must type a filename"), Str));			
				
			return true;
		}
	}

	public sealed class ApplicationFilenameUITypeEditor : UITypeEditor
	{
		/// <summary>
		/// Shows ApplicationFileSelectionForm through the grid's editor service. On OK it returns
		/// what base.EditValue gives for the passed value; any other dialog result returns null.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			
			using (ApplicationFileSelectionForm f = new ApplicationFileSelectionForm(context.Instance as Rule, value as ApplicationFilename))
			{			
				if (edSvc.ShowDialog(f) == DialogResult.OK)
				{
 					return base.EditValue (context, provider, value);
				}
				else
				{
					return null;
				}
			}
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{			
			return base.GetPaintValueSupported (context);
		}
		public override void PaintValue(PaintValueEventArgs e)
		{
			base.PaintValue (e);
		}
	}
}
