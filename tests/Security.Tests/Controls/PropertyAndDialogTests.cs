using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;
using Xunit;

namespace Security.Tests.Controls
{
	public class PropertyAndDialogTests
	{
		public class Gauge
		{
			public double Ratio { get; set; }
		}

		public enum Level { Low, High }

		[Fact]
		public void PropertyHandlerInfo_DoubleWrittenToXmlReadsBackUnderCommaCulture()
		{
			CultureInfo saved = Thread.CurrentThread.CurrentCulture;
			try
			{
				// de-DE uses a comma as decimal separator; 1.5 must still come back as 1.5 after
				// the write and the read.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
				var source = new Gauge { Ratio = 1.5 };
				var text = new StringWriter();
				using (var w = new XmlTextWriter(text))
				{
					w.WriteStartElement("Gauge");
					XmlUtils.WriteAttribute(source, "Ratio", source.Ratio, w);
					w.WriteEndElement();
				}
				var doc = new XmlDocument();
				doc.LoadXml(text.ToString());

				var loaded = new Gauge();
				XmlUtils.FillObjectFromXml(loaded, doc.DocumentElement);

				Assert.Equal(1.5, loaded.Ratio);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = saved;
			}
		}

		[Fact]
		public void GenericEnumTypeConverter_NameWithoutTableEntryIsLocalizedUnderItsOwnText()
		{
			// The table names only Low. High has no entry, so it is shown as the localized text of
			// its own name.
			var converter = new GenericEnumTypeConverter(new[] { "__low__" }, typeof(Level));

			object shown = converter.ConvertTo(null, null, "High", typeof(string));

			Assert.Equal(DalsaVio._Localization.Messages.GetString("High", true), shown);
		}

		[Fact]
		public void MessageBoxYesNoAll_BuiltWithTheMainFormAsParent()
		{
			using (var main = new Form())
			{
				ConstructorInfo ctor = typeof(MessageBoxYesNoAll).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
					new[] { typeof(IWin32Window), typeof(string), typeof(string), typeof(System.Drawing.Icon) }, null);

				using (var box = (Form)ctor.Invoke(new object[] { main, "message", "title", null }))
				{
					// A top-level form cannot take a control parent, so the main form given to the
					// constructor must not become its Parent.
					Assert.Null(box.Parent);
				}
			}
		}
	}
}
