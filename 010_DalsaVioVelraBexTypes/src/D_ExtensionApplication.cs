/*
 * Models an application entry inside a rule (a file name plus the state and description it
 * inherits), together with its collection, a converter that turns the collection into a summary
 * string, and a modal editor with its panel. ExtensionApplication filters itself against search
 * text, adds a line to a list view, orders itself by file name and reads and writes XML. The
 * collection's copy constructor builds new entries with the entry copy constructor, so each copy
 * gets its own ApplicationFilename object. The UI type editor shows the editor panel in a dialog,
 * and the panel's OK handler removes entries whose file names repeat, ignoring case.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using DalsaVio.VelraBex._Types;
using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio._Data;
using DalsaVio._Localization;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Globalization;
using DalsaVio._Utils;
using System.Collections.Generic;

namespace DalsaVio.VelraBex._Types {
	#region Application
	public sealed class ExtensionApplication : ApplicationConfBase {
		#region Properties
		private ApplicationFilename _ApplicationName = new ApplicationFilename();

		[Rank(2)]
		[LocalizableName("__g_column_name__")]
		[TypeConverter(typeof(ApplicationFilenameTypeConverter))]
		[SkyDiffKey(SkyDiffKeyAttribute.eDiffProperty.convertible )]
		public ApplicationFilename ApplicationName
		{
			get { return _ApplicationName; }
			set
			{
				_ApplicationName = value;
				// Trimming writes back into the object just assigned, so the caller's instance
				// changes too; for example " a.exe " becomes "a.exe".
				_ApplicationName.ApplicationRealFilename = _ApplicationName.ApplicationRealFilename.Trim();
			}
		}
		#endregion
		#region Override methods

		#region Contain
		internal override bool ContainString(TextBoxSearchArgs filter) {
			// An empty filter matches everything, so every entry is listed when there is no search
			// text.
			if (filter.IsNullOrEmpty) { return true; }
			if (filter.Matching(this.ApplicationName.ApplicationRealFilename)) { return true; }
			if (filter.Matching(this.Description)) { return true; }
			return false;
		}

		#endregion
		public override void AddLine(ListViewEx list, TextBoxSearchArgs filter) {
			try {
				// Entries that fail the filter add no line at all.
				if (!ContainString(filter)) { return; }
				ListViewLineEx lvLine = new ListViewLineEx(4, list.Lines, this);
				// The items hold property names, in the same State, Name, Description order as the
				// editor panel's columns.
				lvLine.Items.Add(new ListViewItemEx("State"));
				lvLine.Items.Add(new ListViewItemEx("ApplicationName"));
				lvLine.Items.Add(new ListViewItemEx("Description"));
			}
			catch (Exception exception) {
				Logger.Instance.ShowException(exception);
			}
		}

		/// <summary>
		/// to classify items into a tree
		/// </summary>
		/// <param name="conf"></param>
		/// <returns></returns>
		public override int CompareTo(ApplicationConfBase Conf) {
			try {
				// Anything that is not an ExtensionApplication compares as equal, and so does any
				// exception, such as a null file name.
				ExtensionApplication trustedApplicationControle = Conf as ExtensionApplication;
				if (trustedApplicationControle == null) { return 0; }
				// The other entry's name is compared with this one's, the reverse of the usual
				// order. With this "a.exe" and other "b.exe", the result is positive, so "a.exe"
				// sorts after "b.exe".
				return trustedApplicationControle._ApplicationName.ApplicationRealFilename.CompareTo(this._ApplicationName.ApplicationRealFilename);
			}
			catch {
			}
			return 0;
		}
		#endregion
		#region building
		public ExtensionApplication() : base() { }
		/// <summary>
		/// A parent that is not an ApplicationRule reaches the base constructor as null.
		/// </summary>
		public ExtensionApplication(string name, ApplicationConfBaseCollection collection, Rule parentRule):base( (parentRule as ApplicationRule), collection ) {
			this.ApplicationName.ApplicationRealFilename = name;
		}
		/// <summary>
		/// This constructor skips the collection-aware base constructor. It sets the fields
		/// directly, passing the name as the second ApplicationFilename argument with an empty
		/// first argument.
		/// </summary>
		public ExtensionApplication(string applicationName, string description, Rule parentExtension ) {
			this._ApplicationName = new ApplicationFilename("",applicationName);
			this._Description = description;

			this.ParentRule = parentExtension;
		}
		public ExtensionApplication(ExtensionApplication from, ApplicationConfBaseCollection collection)
			: base(from, collection) {

			// The copy constructor builds a new ApplicationFilename, so editing the copy's name
			// leaves the source entry untouched.
			this._ApplicationName = new ApplicationFilename(from._ApplicationName);
		}
		#endregion
		#region Xml methods
		public override void FromXml(XmlNode node, XmlGenerableEvent ev) {
			// Attributes are filled first, and then ApplicationName reads its own part from the
			// same node, mirroring what ToXmlCallBack writes.
			XmlUtils.FillObjectFromXml(this, node);
			XmlUtils.CallFromXmlFor(this.ApplicationName, node);
		}
		public override void ToXmlCallBack(object sender, XmlTextWriter w) {
			// State and Description are written as attributes, followed by the file name's own
			// XML.
			XmlUtils.WriteAttribute(this, "State", this.State, w );
			XmlUtils.WriteAttribute(this, "Description", this.Description, w );
			this.ApplicationName.ToXml(w);
		}
		public void ToConfXml(XmlTextWriter writer) {
		}
		#endregion
	}
	#endregion
	#region Collection
	public sealed class ExtensionApplicationCollection : ApplicationConfBaseCollection , IDiffCollection<ExtensionApplication> {
		public override string NewValidName() {
			// This is the default name given to newly created entries.
			return @"*\application.exe";
		}

		public ExtensionApplication this[int Index] {
            // The getter returns null if the stored item is not an ExtensionApplication.
            get { return (base[Index]) as ExtensionApplication; }
			set { base[Index] = value; }
		}
		[Browsable(false)]
		public override Type Type {
			get { return typeof(ExtensionApplication); }
		}
		#region building
		public ExtensionApplicationCollection() : base() { }
		public ExtensionApplicationCollection(Rule parent) : base(parent) { }
		public ExtensionApplicationCollection(ExtensionApplicationCollection from) : base(from) {
			// Each entry is copied with this collection as its owner.
			foreach (ExtensionApplication tmpE in from) {
				this.Add(new ExtensionApplication(tmpE, this));
			}
		}
		#endregion
        #region IDiffCollection Members

        public void PrepareDiffComparison() { }

        #endregion



        /// <summary>
        /// A linear search that returns the first entry whose ApplicationName equals the given
        /// one's, or null if none does.
        /// </summary>
        public ExtensionApplication GetElementByValue(ExtensionApplication obj)
        {
            foreach(ExtensionApplication item in this.List)
                if (item.ApplicationName.Equals(obj.ApplicationName))
                    return item;
            return null;
        }
}
	public sealed class ExtensionApplicationCollectionTypeConverter : CustomTypeConverter {

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			// Only enabled entries are listed. Every item, the last included, is followed by ", ".
			if ((value is ExtensionApplicationCollection) && (destinationType == typeof(string))) {
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				ExtensionApplicationCollection list = value as ExtensionApplicationCollection;
				foreach ( ApplicationConfBase apbase in list ) {
					ExtensionApplication app = apbase as ExtensionApplication;
					if (app == null || app.State != eState.Enabled) { continue; }
					sb.AppendFormat("{0}, ", app.ApplicationName);
				}
				return sb.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	public sealed class ExtensionApplicationCollectionUITypeEditor : UITypeEditor {
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// The using block disposes of the panel once the dialog closes.
			using ( ExtensionApplicationCollectionEditorControl editorControle = new ExtensionApplicationCollectionEditorControl((ExtensionApplicationCollection)value) ) {
				// Cancel returns null; any other result returns whatever the base editor gives.
				if (service.ShowDialog(editorControle) == DialogResult.Cancel) {
					return null;
				}
				return base.EditValue(context, provider, value);
			}
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
		}
		public override bool GetPaintValueSupported(ITypeDescriptorContext context) {
			return base.GetPaintValueSupported(context);
		}

		public override void PaintValue(PaintValueEventArgs e) {
			base.PaintValue(e);
		}
	}
	public sealed class ExtensionApplicationCollectionEditorControl : PanelEditor {
		#region contructor
		public ExtensionApplicationCollectionEditorControl() {
			this.InitializeComponent();
			this.TempCollection = new ExtensionApplicationCollection();
		}

		public ExtensionApplicationCollectionEditorControl(ExtensionApplicationCollection from)
			: base(from) {

			this.InitializeComponent();
			// Both constructors start with an empty TempCollection; this one also hands the source
			// collection to the base panel.
			this.TempCollection = new ExtensionApplicationCollection();
		}
		#endregion
		protected override void DalsavioLoadComponent(object sender, EventArgs e) {
			base.DalsavioLoadComponent(sender, e);

			// Localized headers replace the fixed texts set in InitializeComponent.
			this.listViewColumnExName.Text = Messages.GetString("__g_column_name__");
			this.listViewColumnExState.Text = Messages.GetString("__g_column_state__");
			this.listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");
			this.groupBox4.Label = Messages.GetString("__g_groupbox_extensionapplicationeditor__");
		}
		private void buttonExOk_Click(object sender, EventArgs e) {
			try {
				ExtensionApplicationCollection coll = this._ConfCollection as ExtensionApplicationCollection;
				bool needRedo = true;
				// Removing an item while a foreach runs invalidates the enumerator. The loop
				// therefore breaks after each removal and rescans until a pass finds no duplicate,
				// keeping the first occurrence. For example, "A.exe", "a.exe", "b.exe" loses
				// "a.exe" and then passes cleanly.
				while (needRedo) {
					needRedo = false;
					System.Collections.Generic.List<string> alreadyExist = new System.Collections.Generic.List<string>();
					foreach (ExtensionApplication exApp in coll) {
						string test = exApp.ApplicationName.ApplicationRealFilename;
						if (alreadyExist.Exists(delegate(string current) { return current.Equals(test, StringComparison.InvariantCultureIgnoreCase); })) {
							coll.Remove(exApp);
							needRedo = true;
							break;
						}
						else { alreadyExist.Add(test); }
					}
				}
			}
			catch (Exception) {
			}
		}

		private ListViewColumnEx listViewColumnExName;
		private ListViewColumnEx listViewColumnExState;
		private ListViewColumnEx listViewColumnExDescription;
		/// <summary>
		/// The three columns are laid side by side at x = 0, 70 and 170, with widths 70, 100 and
		/// 150.
		/// </summary>
		private void InitializeComponent() {
			this.listViewColumnExName = new ListViewColumnEx();
			this.listViewColumnExState = new ListViewColumnEx();
			this.listViewColumnExDescription = new ListViewColumnEx();
			this.groupBox4.SuspendLayout();
			this.propertyListViewPanelEditor.BeginInit();
			//
			// groupBox4
			//
			this.groupBox4.ImageIndex = 104;
			this.groupBox4.Label = "Applications";
			this.groupBox4.Name = "groupBox4";
			//
			// propertyListViewPanelEditor
			//
			this.propertyListViewPanelEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] { this.listViewColumnExState, this.listViewColumnExName, this.listViewColumnExDescription});
			this.propertyListViewPanelEditor.Name = "propertyListView1";
			//
			// listViewColumnExState
			//
			this.listViewColumnExState.Bounds = new System.Drawing.Rectangle(0, 0, 70, 218);
			this.listViewColumnExState.ImageIndex = 2;
			this.listViewColumnExState.Text = "State";
			//
			// listViewColumnExName
			//
			this.listViewColumnExName.Bounds = new System.Drawing.Rectangle(70, 0, 100, 218);
			this.listViewColumnExName.ImageIndex = 204;
			this.listViewColumnExName.Text = "Name";
			//
			// listViewColumnExDescription
			//
			this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(170, 0, 150, 218);
			this.listViewColumnExDescription.ImageIndex = 87;
			this.listViewColumnExDescription.Text = "Description";
			//
			// ExtensionApplicationCollectionEditorControl
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(506, 303);
			this.Name = "ExtensionApplicationCollectionEditorControl";
			this.ButtonExOkClick += new System.EventHandler(this.buttonExOk_Click);
			this.groupBox4.ResumeLayout(false);
			this.propertyListViewPanelEditor.EndInit();
		}
		/// <summary>
		/// Tells the base panel which element type it edits.
		/// </summary>
		public override Type RType {
			get { return typeof(ExtensionApplication); }
		}
	}
	#endregion

	public class EnabledDisabledCustomTypeConverter : CustomTypeConverter
	{
		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture,	object value, Type destinationType)
		{
			// Returns an empty string whatever the value.
			return string.Empty;
		}

		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string) {
				// Parsing ignores case, and a string that names no member makes Enum.Parse throw.
				// Values that are not strings give Disabled.
				return Enum.Parse(typeof(eEnabledDisabledCustom), (string)value, true);
			}
			return eEnabledDisabledCustom.Disabled;
		}

		/* status conversion interface implementation. */

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) 
		{
			// The standard values are the member names of eTrustEnabledDisabled, as strings.
			Array allEnableDisable = Enum.GetValues(typeof(eTrustEnabledDisabled));
			ArrayList enableDisable = new ArrayList();
			foreach ( eTrustEnabledDisabled item in allEnableDisable )
				enableDisable.Add(item.ToString());

			if ((enableDisable != null) && (enableDisable.Count > 0))
				return new StandardValuesCollection(enableDisable);

			// Reached only if that enum has no members.
			return null;
		}
	}

}
