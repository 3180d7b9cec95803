using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
	/// <summary>
	/// Opens ApplicationFileConfCollectionEditor on the file entries of a rule, edited in place;
	/// Cancel gives null.
	/// </summary>
	public class ApplicationFileConfCollectionUITypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// The editor changes the collection itself. A value of any other type makes the cast
			// throw.
			using (ApplicationFileConfCollectionEditor editor = new ApplicationFileConfCollectionEditor((ApplicationConfBaseCollection)value))
			{
				if (editorService.ShowDialog(editor) == DialogResult.Cancel)
					return null;
				// After OK, the same collection object is returned, already edited.
				return base.EditValue(context, provider, value);
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}

	/// <summary>
	/// Opens the port editor on the ports of a network entry, edited in place; Cancel gives null.
	/// </summary>
	public sealed class ApplicationPortUITypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// A value that is not a PortsCollection reaches the editor as null.
			using (PortEditor editor = new PortEditor(value as PortsCollection))
			{
				if (editorService.ShowDialog(editor) == DialogResult.Cancel)
					return null;
			}
			// The editor is disposed before the value is returned. OK gives back the same, now
			// edited, ports object.
			return base.EditValue(context, provider, value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}

	/// <summary>
	/// Summary of the network entries of a rule: the default rule, then "mode (ports - right)" for
	/// each entry not disabled, e.g. "Allowed - Client (80 - Allowed), Server (443 - Denied)".
	/// </summary>
	public sealed class ApplicationNetworkConfCollectionTypeConverter : CustomTypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			ApplicationNetworkConfCollection collection = value as ApplicationNetworkConfCollection;
			if (collection == null || destinationType != typeof(string))
				return base.ConvertTo(context, culture, value, destinationType);

			StringBuilder sb = new StringBuilder();
			// The default rule is shown only when a handler for DefaultRuleParam is found. " - "
			// is added only if entries follow.
			PropertyHandlerInfo info = PropertyHandlerInfo.GetPropertyHandlerInfo(collection, "DefaultRuleParam");
			if (info != null && info.info != null)
			{
				sb.Append(info.ConvertToString(collection));
				if (collection.Count != 0)
					sb.Append(" - ");
			}

			// The separator is written only between entries actually shown, so skipped entries
			// leave no empty ", " behind.
			bool first = true;
			foreach (object o in collection)
			{
				ApplicationNetworkConf conf = o as ApplicationNetworkConf;
				if (conf == null || conf.State == ERuleState.Disabled)
					continue;

				info = PropertyHandlerInfo.GetPropertyHandlerInfo(conf, "NetworkMode");
				// Without a handler, the enum name stands in for the display text. NetworkRight
				// below is handled the same way.
				string mode = (info != null && info.info != null) ? info.ConvertToString(conf) : conf.NetworkMode.ToString();
				info = PropertyHandlerInfo.GetPropertyHandlerInfo(conf, "NetworkRight");
				string right = (info != null && info.info != null) ? info.ConvertToString(conf) : conf.NetworkRight.ToString();

				if (!first)
					sb.Append(", ");
				first = false;
				// Invariant culture keeps the summary the same whatever the current culture.
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0} ({1} - {2})", mode, PortsCollection.ConvertTo(conf.Port), right);
			}
			return sb.ToString();
		}
	}
}
