/*
 * Gathers several shared pieces: two property attributes that mark how a property takes part in
 * diffing, a type converter for short version numbers, and a small editor panel for a list of IP
 * items. VersionConverter parses user text into a version with three decimals and shows an empty
 * value as a localized limit message. AgentVersionConverter changes only that message. The editor
 * wraps a nested list control that shows one column and removes entries when Delete is pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using DalsaVio._Logging;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio.VelraBex._Types;
using DalsaVio._Controls;
namespace DalsaVio.VelraBex._Types
{
	#region SkyDiff 
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class SkyDiffBrowsableAttribute : Attribute
	{
		#region attributs
		private bool _browsable=true;
		#endregion

		#region Properties
		[Browsable(false)]
		public bool Browsable { get { return _browsable;}}
		#endregion

		#region Methodes
		/// <summary>
		/// The parameterless constructor is private, so the attribute must be written with an
		/// explicit flag; _browsable defaults to true.
		/// </summary>
		private SkyDiffBrowsableAttribute ()
		{ 
		}  

		public SkyDiffBrowsableAttribute (bool browsable) : this()
		{ 
			_browsable=browsable;
		}  
		#endregion
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class SkyDiffKeyAttribute : Attribute
	{
		[Browsable(false)]
		public enum eDiffProperty
		{
			none=0,
			convertible=1,
			enumerable=2,
		}
		#region attributs
		private eDiffProperty _property;
		#endregion

		#region Properties
		[Browsable(false)]
		public eDiffProperty Property { get { return _property;}}
		#endregion

		#region Methodes
		/// <summary>
		/// Used without an argument, Property stays at none.
		/// </summary>
		public SkyDiffKeyAttribute ()
		{ 
		}  

		public SkyDiffKeyAttribute (eDiffProperty property) : this()
		{ 
			_property=property;
		}  
		#endregion
	}
	#endregion

	#region converteur
		public class VersionConverter : CustomTypeConverter
		{

			protected static System.Globalization.NumberFormatInfo nfi;
			protected static System.Text.RegularExpressions.Regex _reg;

			#region constructor
			/// <summary>
			/// One regex and one number format shared by all instances. The pattern accepts one to
			/// three digits, optionally followed by a point and one to three digits. A new
			/// NumberFormatInfo is culture-independent and uses '.' as its decimal separator, so
			/// parsing does not depend on the user's culture.
			/// </summary>
			static VersionConverter()
			{
				nfi = new System.Globalization.NumberFormatInfo();
				_reg = new System.Text.RegularExpressions.Regex(@"^(\d{1,3}(\.\d{1,3})?)$");
				nfi.CurrencyDecimalSeparator = ".";
			}
			#endregion
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
			{
				if (destType == typeof(System.String) && value is string)
				{
					string str=(string)value;
					// An empty version is shown as the localized server limit text rather than as
					// blank.
					if (string.IsNullOrEmpty(str))
						return Messages.GetString("__server_limit__");
					return str;
				}
				//// Pass unhandled cases to base class
				return base.ConvertTo(context, culture, value, destType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context,
				System.Globalization.CultureInfo culture,
				object value)
			{
				if (value is string) 
				{
					// Surrounding whitespace and leading zeros are removed before matching. For
					// example, " 007.5" becomes "7.5", which parses to 7.5 and comes back as
					// "7.500". "0" or "0.5" lose their leading digit, fail the pattern and yield
					// an empty string.
					string valueString=((string)value).Trim().TrimStart('0');
					
					System.Text.RegularExpressions.Match m = _reg.Match(valueString);

					if (m.Success && m.Groups.Count>0)
					{

						return Convert.ToDecimal(m.Groups[0].Value,nfi).ToString("#.000",nfi);
					}
				}
				// Any non-string or non-matching input becomes an empty string, which ConvertTo
				// then displays as the limit text.
				return string.Empty;
			}
		}

		public sealed class AgentVersionConverter : VersionConverter
		{
			/// <summary>
			/// Same as the base converter except that an empty value shows the agent limit text;
			/// anything else goes to VersionConverter.ConvertTo.
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
			{
				if (destType == typeof(System.String) && value is string)
				{
					string str=(string)value;
					if (string.IsNullOrEmpty(str))
						return Messages.GetString("__agent_limit__");
					return str;
				}
				//// Pass unhandled cases to base class
				return base.ConvertTo(context, culture, value, destType);
			}
		}
	#endregion

	public class IpListEditor : BasePanelOkCancel
	{
		#region controls

		private MyListEditor _myList;
		private System.ComponentModel.IContainer components;


		#endregion

		#region atributs
		private System.Windows.Forms.Panel panelFill;
		List<IpItem> _collection;
		#endregion

		#region constructeurs
		/// <summary>
		/// InitializeComponent must run first because it creates _myList. The caller's list is then
		/// passed straight to the list control, so edits there act on that same list.
		/// </summary>
		public IpListEditor(List<IpItem> from)
		{
			InitializeComponent();
			DalsavioLoadComponent();
			_collection=from;
			_myList.SetCollection(_collection);
		}
		#endregion

		#region methodes

		private void DalsavioLoadComponent()
		{
			GroupBoxLabel=Messages.GetString("__g_combo_servers__");
		}

		/// <summary>
		/// Libérer les ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// The list control fills a panel anchored on all sides, and that panel is given to the
		/// base panel as its group box content.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelFill = new System.Windows.Forms.Panel();
			this._myList = new MyListEditor();
			this.panelFill.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelFill
			// 
			this.panelFill.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panelFill.Controls.Add(this._myList);
			this.panelFill.Location = new System.Drawing.Point(3, 23);
			this.panelFill.Name = "panelFill";
			this.panelFill.Size = new System.Drawing.Size(321, 228);
			this.panelFill.TabIndex = 2;
			// 
			// _myList
			// 
			this._myList.Dock = System.Windows.Forms.DockStyle.Fill;
			this._myList.Location = new System.Drawing.Point(0, 0);
			this._myList.Name = "_myList";
			this._myList.Size = new System.Drawing.Size(321, 228);
			this._myList.TabIndex = 0;
			// 
			// IpPortListEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(327, 278);
			this.GroupBoxControl = this.panelFill;
			this.ImageIndex = 19;
			this.Name = "IpPortListEditor";
			this.panelFill.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
			  
		#endregion

		#region MyList
		internal sealed class MyListEditor : DalsaVio.VelraBex._Controls.ListEditor<IpItem, DalsaVio._Controls.PropertyListView>
		{
			private DalsaVio._Controls.ListViewColumnEx listViewColumnExName;
			#region methodes
			/// <summary>
			/// Builds the single column and hooks Delete-key handling before the localized header
			/// text is applied.
			/// </summary>
			public MyListEditor()
			{
				listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
				listViewColumnExName.ImageIndex=204;
				ListView.KeyDown+=new System.Windows.Forms.KeyEventHandler(ListView_KeyDown);
				Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
																			   this.listViewColumnExName												   });
				DalsavioLoadComponent();
			}

			/// <summary>
			/// Delete removes entries only while the list view is not locked. Any exception is
			/// logged with its stack rather than escaping the key event handler.
			/// </summary>
			private void ListView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
			{
				try
				{
					if (ListView.Locked)
						return;
					if (e.KeyCode == System.Windows.Forms.Keys.Delete)
					{
						this.Remove(false,false);
					}
				}
				catch (Exception ex)
				{
					Logger.Instance.ShowException(ex, Logger.eLogMode.stack);
				}
			}

			private void DalsavioLoadComponent()
			{
				this.listViewColumnExName.Text =Messages.GetString("__g_column_ip__");
			}
			
			#endregion
		}

		#endregion
	}
}
