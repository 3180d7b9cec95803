using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Lanberia;
using Lanberia.GUI;
using Lanberia.SrService;
using Xunit;

// TraceManagerController holds a MainWindow field, so Mono (no PresentationFramework) cannot load
// it: these tests call what it calls, TraceProperties and SrService, which are internal.
public class LanberiaTests
{
    static readonly Assembly Lanberia = typeof(MainVM).Assembly;

    /// <summary>
    /// A method is chosen by name, argument count and argument types, so overloads such as
    /// SaveProperties with a path or a ConfigFileType resolve correctly. A null argument matches
    /// any parameter, and Single throws when no method or more than one matches.
    /// </summary>
    static object Call(string type, object target, string method, params object[] args)
    {
        var t = Lanberia.GetType(type);
        var m = t.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Single(x => x.Name == method && x.GetParameters().Length == args.Length
                         && x.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(ok => ok));
        try { return m.Invoke(target, args); }
        catch (TargetInvocationException e) { throw e.InnerException; }
    }

    /// <summary>
    /// The "+" separates a nested type from its enclosing type in a reflection type name.
    /// </summary>
    static object ConfigFileType(string name) => Enum.Parse(Lanberia.GetType("Lanberia.TraceManager.TraceProperties+ConfigFileType"), name);

    /// <summary>
    /// Notifications is given a collection so loading can add to it and tests can count the
    /// entries.
    /// </summary>
    static MainVM NewVm() => new MainVM { Notifications = new ObservableCollection<NotificationVM>() };

    [Fact]
    public void SettingsSavedAndLoadedAsEconf()
    {
        var file = Path.GetTempFileName();
        var saved = NewVm();
        saved.CategoryDeviceChecked = false;
        saved.PsrChecked = false;
        saved.NetshTraceChecked = true;
        saved.StartType = SessionProperties.SessionStartEnum.BootAndNow;
        saved.RunAsAdmin = true;
        Call("Lanberia.TraceManager.TraceProperties", null, "SaveProperties", saved, file);

        var loaded = NewVm();
        Call("Lanberia.TraceManager.TraceProperties", null, "LoadProperties", loaded, file);

        Assert.False(loaded.CategoryDeviceChecked);
        Assert.False(loaded.PsrChecked);
        Assert.True(loaded.NetshTraceChecked);
        // This was never set before saving, yet it comes back true through the round trip.
        Assert.True(loaded.CategoryNetworkChecked);
        Assert.Equal(SessionProperties.SessionStartEnum.BootAndNow, loaded.StartType);
        Assert.True(loaded.RunAsAdmin);
        Assert.Empty(loaded.Notifications);
        File.Delete(file);
    }

    [Fact]
    public void LoadRejectsDoctypeAndNotifies()
    {
        var file = Path.GetTempFileName();
        // The file declares a DOCTYPE with an internal entity, which loading must reject.
        File.WriteAllText(file, "<?xml version=\"1.0\"?><!DOCTYPE SessionProperties [<!ENTITY x \"y\">]><SessionProperties><RunAsAdmin>true</RunAsAdmin></SessionProperties>");
        var vm = NewVm();
        Call("Lanberia.TraceManager.TraceProperties", null, "LoadProperties", vm, file);

        // Nothing from the rejected file reaches the model, and exactly one error notification is
        // added.
        Assert.False(vm.RunAsAdmin);
        Assert.Equal(NotificationVM.EType.Error, Assert.Single(vm.Notifications).Type);
        Assert.Equal("The settings could not be loaded.", vm.Notifications[0].Message);
        File.Delete(file);
    }

    [Fact]
    public void AutoLoadPrefersTheCurrentSessionFile()
    {
        var user = NewVm();
        user.StartType = SessionProperties.SessionStartEnum.Boot;
        var session = NewVm();
        session.StartType = SessionProperties.SessionStartEnum.BootAndNow;
        // Both files go to fixed locations, so with both present, Auto must pick the current
        // session file.
        Call("Lanberia.TraceManager.TraceProperties", null, "SaveProperties", user, ConfigFileType("User"));
        Call("Lanberia.TraceManager.TraceProperties", null, "SaveProperties", session, ConfigFileType("CurrentSession"));

        var vm = NewVm();
        Call("Lanberia.TraceManager.TraceProperties", null, "LoadProperties", vm, ConfigFileType("Auto"));
        Assert.Equal(SessionProperties.SessionStartEnum.BootAndNow, vm.StartType);

        // Once the session file is gone, Auto falls back to the user file.
        Call("Lanberia.TraceManager.TraceProperties", null, "DeleteCurrentPropertiesFile");
        Call("Lanberia.TraceManager.TraceProperties", null, "LoadProperties", vm, ConfigFileType("Auto"));
        Assert.Equal(SessionProperties.SessionStartEnum.Boot, vm.StartType);
        File.Delete(Path.Combine(Path.GetTempPath(), "LanberiaConf.econf"));
    }

    [Fact]
    public void SessionConfigKeepsTheModulesOfTheCheckedCategories()
    {
        var vm = NewVm();
        vm.CategoryEncryptionChecked = false;
        vm.CategoryNetworkChecked = false;
        vm.StartType = SessionProperties.SessionStartEnum.Boot;
        var properties = Call("Lanberia.TraceManager.TraceProperties", null, "CreateSessionProperties", vm);
        // With Encryption and Network unchecked, only the crypto module is left out of the
        // generated XML.
        var modules = new[]
        {
            new PairNameGuid { Name = "device", Guid = Guid.NewGuid(), Flags = 8 },
            new PairNameGuid { Name = "crypto", Guid = Guid.NewGuid(), Flags = 4 },
            new PairNameGuid { Name = "kernel", Guid = Guid.NewGuid(), Flags = 1 | 2 },
        };
        var service = Activator.CreateInstance(Lanberia.GetType("Lanberia.SrService.SrService"), true);

        var xml = (string)Call("Lanberia.SrService.SrService", service, "GenerateXmlConfigString", properties, modules);

        // The Boot start type appears as logType 2.
        Assert.Contains("<logType>2</logType>", xml);
        Assert.Contains("<Name>device</Name>", xml);
        Assert.Contains("<Name>kernel</Name>", xml);
        Assert.DoesNotContain("crypto", xml);
    }

    [Fact]
    public async Task StopTraceAsksTheServiceOverItsPipes()
    {
        var service = Activator.CreateInstance(Lanberia.GetType("Lanberia.SrService.SrService"), true);
        // The test holds the server ends of both pipes: the client writes its request to
        // sr_servicer and reads the reply from sr_servicew.
        using (var request = new NamedPipeServerStream("sr_servicer", PipeDirection.In))
        using (var answer = new NamedPipeServerStream("sr_servicew", PipeDirection.Out))
        {
            var fake = Task.Run(() =>
            {
                // Both connections are awaited before reading, since the client opens both pipes
                // before it sends.
                request.WaitForConnection();
                answer.WaitForConnection();
                var body = ReadFrame(request);
                var path = Encoding.ASCII.GetBytes("C:\\trace.etl");
                // The reply parameter is four zero bytes followed by the path, which the client
                // returns as Success with the path as Data.
                var reply = Frame("traces\0stop_etw_trace\0", new byte[] { 0, 0, 0, 0 }.Concat(path).ToArray());
                answer.Write(reply, 0, reply.Length);
                answer.Flush();
                // The body begins with 10 header bytes (repeated size, two zero bytes, parameter
                // length); the rest is the names, since the request has no parameter.
                return Encoding.ASCII.GetString(body, 10, body.Length - 10);
            });

            var res = Call("Lanberia.SrService.SrService", service, "StopEtwTrace");

            Assert.Equal("traces\0stop_etw_trace\0", await fake);
            Assert.Equal("Success", res.GetType().GetProperty("StatusCode").GetValue(res).ToString());
            Assert.Equal("C:\\trace.etl", Encoding.ASCII.GetString((byte[])res.GetType().GetProperty("Data").GetValue(res)));
        }
    }

    static byte[] ReadFrame(Stream s)
    {
        var size = new byte[4];
        s.Read(size, 0, 4);
        // The length is big-endian, most significant byte first.
        var body = new byte[(size[0] << 24) | (size[1] << 16) | (size[2] << 8) | size[3]];
        for (int read = 0; read < body.Length;) read += s.Read(body, read, body.Length - read);
        return body;
    }

    static byte[] Frame(string names, byte[] param)
    {
        var n = Encoding.ASCII.GetBytes(names);
        // The size counts every byte after the first length word, 4 + 2 + 4 + names + param. For
        // example, 22 bytes of names and a 16-byte parameter give 48.
        int size = 10 + n.Length + param.Length;
        byte[] Be(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        return Be(size).Concat(Be(size)).Concat(new byte[] { 0, 0 }).Concat(Be(param.Length)).Concat(n).Concat(param).ToArray();
    }
}
