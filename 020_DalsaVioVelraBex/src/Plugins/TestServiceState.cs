namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Types;
	using DalsaVio._Utils;

	/// <summary>Classe test vérifiant l'état d'un service</summary>
	public class TestServiceState: TestService
	{
		/// <summary>Etat du service</summary>
		private eServiceState m_serviceState = eServiceState.SERVICE_RUNNING;

		/// <summary>
		/// A new test checks for a running service, because the field defaults to SERVICE_RUNNING.
		/// </summary>
		public TestServiceState()
		{}

		/// <param name="test">Objet à dupliquer</param>
		public TestServiceState(TestServiceState test): base(test)
		{ ServiceState = test.ServiceState; }

		/// <summary>Etat du service</summary>
		[LocalizableCategoryAttribute("Properties", 0, 37)]
		[RankAttribute(1+1)]
		[LocalizableName("__g_column_state__")]
		[EnumDisplayControl(null, typeof(eServiceState), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		public eServiceState ServiceState
		{
			get { return m_serviceState; }
			set { m_serviceState = value; }
		}

		#region skEntity overridables

		/// <summary>Paramètres du test pour le skLabel associé</summary>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			// The label text is built exactly like the policy text, so both show the service name,
			// the escape separator and the state as its integer value (0 for stopped, 1 for
			// running), not its enum name.
			get { return GetConfParameters(string.Format("{0}{1}{2}", ((skEntity) this).Name, _escapes, (int) ServiceState)); }
		}

		/// <summary>Paramètres du test pour le fichier de politique</summary>
		[Browsable(false)]
		public override string ToConfParameters
		{
			// The state goes out as its integer value; changing the numbers in eServiceState
			// changes every policy written from then on.
			get { return GetConfParameters(string.Format("{0}{1}{2}", ((skEntity) this).Name, _escapes, (int) ServiceState)); }
		}

		#endregion

		#region IXmlGenerable overridables

		public override void ToXmlCallBack(object sender, XmlTextWriter writer)
		{
			base.ToXmlCallBack(sender, writer);

			// Called after the base class has written its own attributes, so this attribute always
			// follows them in the element.
			XmlUtils.WriteAttribute(this, "ServiceState", ServiceState, writer);
		}


		#endregion
	}
}

namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Types;
	using DalsaVio._Utils;

	/// <summary>Classe test vérifiant le type de démarrage d'un service</summary>
	public class TestServiceType: TestService
	{
		/// <summary>Type de démarrage du service</summary>
		private eServiceType m_serviceType;

		/// <summary>
		/// The start type defaults to SERVICE_AUTO_START, the enum member whose value is 0.
		/// </summary>
		public TestServiceType()
		{}

		/// <param name="test">Objet à dupliquer</param>
		public TestServiceType(TestServiceType test): base(test)
		{ ServiceType = test.ServiceType; }

		/// <summary>Type de démarrage du service</summary>
		[LocalizableCategoryAttribute("Properties", 0, 37)]
		[RankAttribute(1+1)]
		[LocalizableName("Type")]
		[EnumDisplayControl(null, typeof(eServiceType), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		public eServiceType ServiceType
		{
			get { return m_serviceType; }
			set { m_serviceType = value; }
		}

		#region skEntity overridables

		/// <summary>Paramètres du test pour le skLabel associé</summary>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			// Unlike TestServiceState, the start type is written by its enum name (for example
			// "SERVICE_DEMAND_START"), so renaming a member of eServiceType changes the label
			// text.
			get { return GetConfParameters(string.Format("{0}{1}{2}", ((skEntity) this).Name, _escapes, ServiceType.ToString())); }
		}

		/// <summary>Paramètres du test pour le fichier de politique</summary>
		[Browsable(false)]
		public override string ToConfParameters
		{
			// The policy text also carries the enum name rather than its number, so members of
			// eServiceType must keep their spelling.
			get { return GetConfParameters(string.Format("{0}{1}{2}", ((skEntity) this).Name, _escapes, ServiceType.ToString())); }
		}

		#endregion

		#region IXmlGenerable overridables

		public override void ToXmlCallBack(object sender, XmlTextWriter writer)
		{
			base.ToXmlCallBack(sender, writer);

			// The base attributes are written first, then the start type.
			XmlUtils.WriteAttribute(this, "ServiceType", ServiceType, writer);
		}

		#endregion
	}
}

namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Types;
	using DalsaVio._Utils;

	/// <summary>Classe test toujours vrai</summary>
	public sealed class TestTrue: Test
	{
		public TestTrue()
		{}

		/// <param name="test">Objet à dupliquer</param>
		public TestTrue(TestTrue test): base(test)
		{}

		#region skEntity overridables

		/// <summary>Paramètres du test pour le skLabel associé</summary>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			// This test takes no parameters, so the label and the policy text both get an empty
			// parameter part.
			get { return string.Empty; }
		}

		/// <summary>Paramètres du test pour le fichier de politique</summary>
		[Browsable(false)]
		public override string ToConfParameters
		{
			get { return string.Empty; }

		}

		#endregion
	}
}

namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Xml;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Types;
	using DalsaVio._Utils;

	/// <summary>Classe test vérifiant un nom d'utilisateur dans l'AD</summary>
	public class TestUserAD: TestStringName
	{
		public TestUserAD()
		{}

		/// <param name="test">Objet à dupliquer</param>
		public TestUserAD(TestUserAD test): base(test)
		{}

		/// <summary>Nom du groupe</summary>
		[RankAttribute(0+1)]
		[LocalizableCategoryAttribute("Properties", 0, 37)]
		[LocalizableName("Name")]
		[TypeConverter(typeof(TestUserADTypeConverter))]
		[Editor(typeof(TestUserADUITypeEditor), typeof(UITypeEditor))]
		
      public override string Name
      {
      	get
      	{
      		// The name comes back as stored; the type converter and the dialog editor attached
      		// above only change how it is shown and entered in the property grid.
      		return  _Name;
      	}
      	set
      	{
      		_Name = value;
      	}
      }
	
	}
}

namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using DalsaVio._Types;
	using DalsaVio._Utils;

	/// <summary>Classe controlant les conversiongs String -&gt; TestUserAD et TestUserAD -&gt; String</summary>
	public class TestUserADTypeConverter: CustomTypeConverter
	{
			/// <summary>Convertit un objet en chaîne de caractères</summary>
			/// <param name="context">Contexte de la conversion</param>
			/// <param name="culture">Culture à utiliser pour la conversion</param>
			/// <param name="value">Objet à convertir</param>
			/// <param name="destinationType">Type destination</param>
			/// <returns>Objet reçu, inchangé</returns>
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			try
			{
				// The value is handed back unchanged whatever destinationType asks for, so the
				// grid shows the stored name as it is.
				return value;
			}
			catch(Exception ex)
			{
				DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.Messagebox);
			}

			return string.Empty;
		}

		/// <summary>Convertion de la valeur en chaîne</summary>
		/// <param name="context">Contexte de la conversion</param>
		/// <param name="culture">Culture à utiliser pour la convesion</param>
		/// <param name="value">String à convertir</param>
		/// <returns>retourne la chaîne, ou null</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			try
			{
				// Anything that is not a string becomes null rather than raising an error, and
				// CanConvertFrom accepts every source type.
				return value as string;
			}
			catch(Exception ex)
			{
				DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.Messagebox);
			}

			return null;
		}

		/// <param name="context">Contexte de la conversion</param>
		/// <param name="sourceType">type source</param>
		/// <returns>toujours true</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{ return true; }
	}
}

namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using DalsaVio.VelraBex._Types;

	/// <summary>Editeur de nom d'utilisateur ereau</summary>
	public sealed class TestUserADUITypeEditor: System.Drawing.Design.UITypeEditor
	{
		/// <summary>Attache l'éditeur (horrible)</summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Required parameter destination of a delegate.")]
		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			// The editor service is taken from the provider that the property grid supplies when
			// it opens the editor.
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));

			// The dialog is disposed when the block ends, after PathResult has been read.
			using(ADEditor fEd = new ADEditor())
			{
				// Only user entries can be picked in the dialog.
				fEd.Filter = eAdType.user;
				
				// On Cancel the method returns null instead of the old value.
				if(edSvc.ShowDialog(fEd) == DialogResult.Cancel)
					return null;
				
				string Result = fEd.PathResult;
				// The result keeps the text starting two characters before the first "="; for
				// "CN=Name,OU=Unit" IndexOf gives 2, so the result starts at index 0 and the whole
				// string is kept.
				Result = Result.Substring(Result.IndexOf("=")-2);
				
				return base.EditValue(context, provider, Result);
			}
		}

		/// <summary>Retourne EditorStyle.Modal</summary>
		/// <param name="context">Contexte du style éditeur</param>
		/// <returns>Retourne EditorStyle.Modal</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{ return UITypeEditorEditStyle.Modal; }

		/// <summary>Repompe</summary>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{ return base.GetPaintValueSupported(context); }

		/// <summary>Repompe</summary>
		public override void PaintValue(PaintValueEventArgs e)
		{ base.PaintValue(e); }
	}
}

namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml;
	using DalsaVio._Utils;

	/// <summary>Classe test vérifiant la version d'un outil tierce</summary>
	public class TestVersion: Test
	{
		/// <summary>Version retournée</summary>
		protected uint _TVersion;

		/// <summary>
		/// A new version test starts at 0.
		/// </summary>
		public TestVersion()
		{}

		/// <param name="test">Objet à dupliquer</param>
		public TestVersion(TestVersion test): base(test)
		{ _TVersion = test._TVersion; }

		/// <summary>Valeur de retour du client  (uint) </summary>
		[LocalizableCategoryAttribute("Properties", 0, 37)]
		[LocalizableName("Value")]
		[RankAttribute(0+1)]
		public uint TVersion
		{
			get { return _TVersion; }
			set { _TVersion = value; }
		}

		#region skEntity overridables

		/// <summary>Paramètres du test pour le fichier de politique</summary>
		[Browsable(false)]
		public override string ToConfParameters
		{ get { return GetConfParameters(_TVersion.ToString()); } }

		#endregion

		#region IXmlGenerable overridables

		public override void ToXmlCallBack(object sender, XmlTextWriter writer)
		{
			base.ToXmlCallBack(sender, writer);

			// Written after the base attributes, just as the service tests do.
			XmlUtils.WriteAttribute(this, "TVersion", TVersion, writer);
		}

		#endregion
	}
}

namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml;
	using System.Windows.Forms.Design;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Utils;
	using DalsaVio._Localization;

	/// <summary>Classe test défini par l'utilisateur</summary>
	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification="Not sure to implement this")]
	public class UserDefinedTest: Test, IStackable
	{
		protected uint _lastDiffId;

		/// <summary>
		/// Each new user test starts with one KeyWord child; the copy constructor adds its own
		/// KeyWord instead of relying on the base copy.
		/// </summary>
		public UserDefinedTest()
		{
			Children.Add(new KeyWord());
		}

		/// <param name="test">Objet à dupliquer</param>
		public UserDefinedTest(UserDefinedTest test): base(test)
		{
			Children.Add(new KeyWord());
		}

		/// <summary>Nom du groupe</summary>
		[RankAttribute(0)]
		[LocalizableName("Name")]
		[LocalizableCategoryAttribute("Properties", 0, 37)]
		public override string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
		
		#region skEntity overridables

		/// <summary>Type d'entité</summary>
		[Browsable(false)]
		public override skStatement.eCheck Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		/// <summary>Retourne le label du test utilisateur.</summary>
		[Browsable(false)]
		public override string Label
		{ get { return string.Format("{0} : {1}", Messages.GetString("__g_desc_statementtest__"), ((skEntity) this).Name); } }
		#endregion

		#region IStackable properties

		/// <summary>Retourne this</summary>
		[Browsable(false)]
		public Statement DependsOn
		{
			get
			{
				try
				{	return this; }
				catch(Exception ex)
				{
					DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.Messagebox);
				}

				return null;
			}
		}

		/// <summary>Texte localisé du type</summary>
		[Browsable(false)]
		public string sType
		{
			// This returns the enum name as it is, not a text looked up from the localized
			// messages.
			get { return eBatchType.UserDefined.ToString(); }
		}

		/// <summary>Texte localisé du message d'attention du test utilisateur</summary>
		[Browsable(false)]
		public string WarningMessage
		{
			get { return DummyAction.TestWarningMessage; }
		}

		/// <summary>Niveau d'attention du message d'attention du test utilisateur</summary>
		[Browsable(false)]
		public eMessageSeverity WarningLevel
		{
			get { return eMessageSeverity.Warning; }
		}

		[Browsable(false)]
		public uint LastDiffId
		{
			get { return _lastDiffId; }
			set { _lastDiffId = value; }
		}

		#endregion

		#region IXmlGenerable overridables

		/// <summary>Initialisation à partir d'un flux xml</summary>
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// The counter is cleared before loading, so setFirstDiffId starts from the base state
			// once the children have been read.
			_lastDiffId = 0;

			base.FromXml(node, ev);

			// It runs after base.FromXml so that the children read from the XML are already in
			// place.
			setFirstDiffId(ref _lastDiffId);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter writer)
		{
			try
			{
				// DiffIds are set before anything is written, so LastDiffId and DiffId below match
				// the children that get serialized.
				setFirstDiffId(ref _lastDiffId);
				
				XmlUtils.WriteAttribute(this, "Name", ((skEntity) this).Name, writer);
				XmlUtils.WriteAttribute(this, "Guid", base.Guid, writer);
				XmlUtils.WriteAttribute(this, "LastDiffId", LastDiffId, writer);

				XmlUtils.WriteAttribute(this, "DiffId", DiffId, writer);

				// Children are written last, after all the attributes of the element.
				XmlUtils.WriteCollectionToXml(Children, writer);
			}
			catch(Exception ex)
			{
				// Any failure is reported in a message box and not passed on, so the caller cannot
				// tell that the element was written only in part.
				DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.Messagebox);
			}
		}

		#endregion

		#region IStackable Members

		/// <summary>Sérialisation de l'objet pour conf.inteno</summary>
		public override void ToConfXml(XmlTextWriter writer)
		{
			try
			{
				// The walk begins at this test with no parent; the StackHandler writes each
				// element into the same writer.
				DummyAction.StackWalk(this, null, new DummyAction.StackHandler(DummyAction.ToConfHandler), true, writer);
			}
			catch(Exception ex)
			{
				DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.Messagebox);
			}
		}

		/// <summary>Identifiant de l'élément empilable</summary>
		Guid IStackable.Guid
		{
			// The explicit implementation uses the Guid of the base class, so both views share one
			// identifier.
			get { return base.Guid; }
			set { base.Guid = value; }
		}

		#endregion
	}
}
