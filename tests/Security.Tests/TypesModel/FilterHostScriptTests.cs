/*
 * Exercises newer model types. It copies a fresh filter, maps a script name to its Guid through
 * the Script property's converter, and parses host names that contain an x. It also checks order
 * on inserted scripts and an XmlSerializer round trip of a zip index. The script converter reads a
 * static list that the test sets, so that list stays set for later tests in the run.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DalsaVio.VelraBex.Types.GpoIndexConfiguration;
using DalsaVio.VelraBex.Types.HostConfiguration.Enums;
using DalsaVio.VelraBex.Types.Monitoring.ActionOnDetection;
using DalsaVio.VelraBex.Types.Monitoring.Logs.Resources;
using Xunit;

namespace Security.Tests.TypesModel
{
	public class FilterHostScriptTests
	{
		// The log manager copies filters with the copy constructor; a new filter has no column list.
		[Fact]
		public void CopyingANewFilterKeepsItsSettings()
		{
			var filter = new FilterParams(true) { Actions = "BLOCK", Status = "OK" };

			var copy = new FilterParams(filter, true);

			Assert.Equal("BLOCK", copy.Actions);
			Assert.Empty(copy.ColumnText);
		}

		// The log manager lists the scripts by name; the filter keeps the chosen one's Guid.
		[Fact]
		public void ScriptChosenByNameIsKeptAsItsGuid()
		{
			var script = new DalsaVio.VelraBex.Types.SKGpo { Guid = Guid.NewGuid(), Name = "Logon" };
			DalsaVio.VelraBex.Types.CustomTypeConverters.ScriptGuidTypeConverter.ScriptList = new System.Collections.Generic.List<DalsaVio.VelraBex.Types.SKGpo> { script };
			// The converter is the one attached to FilterParams.Script, found through
			// TypeDescriptor rather than created directly.
			var converter = System.ComponentModel.TypeDescriptor.GetProperties(typeof(FilterParams))["Script"].Converter;

			Assert.Equal(script.Guid, converter.ConvertFrom("Logon"));
		}

		[Fact]
		public void HostNameWithLetterXIsAcceptedAsName()
		{
			var host = DalsaVio.VelraBex.Types.HostConfiguration.Host.ConvertFrom("mailbox", EHostAddressTypes.All);

			Assert.Equal("mailbox", host.strHost);
			// The name is kept exactly as typed and classed as a name, not as an address.
			Assert.Equal(EHostType.Name, host.Type);
		}

		// The older (010) host list converter turned such a name into "every address".
		[Fact]
		public void OlderHostListKeepsNameWithLetterX()
		{
			var hosts = DalsaVio.VelraBex._Types.HostCollection.ConvertFrom(typeof(DalsaVio.VelraBex._Types.HostCollection), "mailbox");

			Assert.Equal("mailbox", hosts.Cast<DalsaVio.VelraBex._Types.Host>().Single().strHost);
		}

		[Fact]
		public void InsertedScriptsKeepTheirOrder()
		{
			Guid a = Guid.NewGuid(), b = Guid.NewGuid(), c = Guid.NewGuid();
			var scripts = new ScriptCollection();
			scripts.Add(c);

			// Inserting at index 0 places a and b ahead of the existing c, in array order.
			scripts.InsertRange(0, new[] { a, b });

			Assert.Equal(new[] { a, b, c }, scripts.Cast<ScriptGuid>().Select(s => s.Value));
		}

		[Fact]
		public void ZipIndexReadsBackItsFiles()
		{
			var index = new ZipIndex(new System.Collections.ObjectModel.Collection<NameMD5Pono>
			{
				new NameMD5Pono("a.srxml", new byte[16], Guid.Empty, 3, default(ESyncType)),
			});
			var serializer = new XmlSerializer(typeof(ZipIndex));
			var text = new StringWriter();
			serializer.Serialize(text, index);

			// Deserializing the written text must rebuild the Files collection with its single
			// entry.
			var read = (ZipIndex)serializer.Deserialize(new StringReader(text.ToString()));

			Assert.Equal("a.srxml", read.Files.Single().Name);
		}
	}
}
