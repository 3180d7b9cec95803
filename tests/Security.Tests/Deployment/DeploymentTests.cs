using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DalsaVio._Controls;
using pelvoTro;
using pelvoTro.Forms;
using Xunit;

namespace Security.Tests.Deployment
{
    [Collection("WinForms")]
    public class DeploymentTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which is read back below and given to
        /// Configuration.
        /// </summary>
        readonly TcpListener _server = new TcpListener(IPAddress.Loopback, 0);
        readonly List<string> _served = new List<string> { "/dalsavio/index", "/agent_pro.msi" };
        readonly int _port, _workers, _ports;

        // A product server on 127.0.0.1 answering the paths in _served, on its own thread so that
        // a thread pool kept busy by the deployment doesn't stall it.
        public DeploymentTests()
        {
            // The limits are saved here and restored in Dispose, because one test lowers them for
            // the whole process.
            ThreadPool.GetMaxThreads(out _workers, out _ports);
            _server.Start();
            _port = ((IPEndPoint)_server.LocalEndpoint).Port;
            new Thread(() =>
            {
                try
                {
                    while (true)
                        using (var client = _server.AcceptTcpClient())
                        {
                            var stream = client.GetStream();
                            var reader = new StreamReader(stream);
                            // The request line reads "GET /path HTTP/1.1", so the second token is
                            // the path matched against _served.
                            var path = reader.ReadLine().Split(' ')[1];
                            // The headers are consumed up to the blank line, so the answer is
                            // written only after the whole request has been read.
                            while (reader.ReadLine() != "") { }
                            // With Content-Length 0 and Connection: close, the client never waits
                            // for a body or reuses the connection.
                            var answer = Encoding.ASCII.GetBytes("HTTP/1.1 " + (_served.Contains(path) ? "200 OK" : "404 Not Found") + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                            stream.Write(answer, 0, answer.Length);
                        }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            Configuration.ServerAddress = "127.0.0.1";
            Configuration.Port = _port.ToString();
            // The package URL points at the local server, so removing "/agent_pro.msi" from
            // _served makes the package check fail.
            Configuration.SetValue(Configuration.SKENV_RPCEXEC_URL_LABEL, "http://127.0.0.1:" + _port + "/agent_pro.msi");
        }

        public void Dispose()
        {
            _server.Stop();
            ThreadPool.SetMaxThreads(_workers, _ports);
        }

        static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }

        static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }

        // Runs the deployment page in the wizard until it offers to finish; returns the result list.
        static ListView Deploy()
        {
            using (var wizard = new WizardForm())
            {
                var page = new FormDeployement();
                wizard.AddForm(page);
                wizard.Show();
                var finish = (Button)wizard.Controls.Find("_finishButton", true)[0];
                // After 90 seconds the loop gives up and the assertion below fails rather than
                // hanging.
                var end = DateTime.Now.AddSeconds(90);
                while (!finish.Enabled && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.True(finish.Enabled);
                var list = (ListView)Field(page, "listView1");
                // The controls are detached first so that disposing the wizard leaves the returned
                // list readable.
                wizard.Controls.Clear();
                return list;
            }
        }

        [Fact]
        public void RangeIsExpandedFromItsTwoEnds()
        {
            Miscelaneous.DeserializeProductSrx();
            using (var page = new FormAgentParameter())
            {
                ((TextBox)Field(page, "textBoxFrom")).Text = "127.0.1.2";
                ((TextBox)Field(page, "textBoxTo")).Text = "127.0.0.254";
                Assert.Equal(eWizardAction.Go, Call(page, "ComputeAction", null, null));
                ((TextBox)Field(page, "textBoxFrom")).Text = "127.0.0.254";
                ((TextBox)Field(page, "textBoxTo")).Text = "127.0.1.1";
                Assert.Equal(eWizardAction.Next, Call(page, "ComputeAction", null, null));
            }
            var list = Deploy();
            // The range crosses the third octet: .254 and .255, then 1.0 and 1.1, four hosts
            // counting both ends.
            Assert.Equal(new[] { "127.0.0.254", "127.0.0.255", "127.0.1.0", "127.0.1.1" },
                list.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(a => a));
            Assert.True(Miscelaneous.Deployed);
        }

        [Fact]
        public void ServerAndPackageAreChecked()
        {
            using (var page = new FormDeployement())
            {
                Miscelaneous.SetVariables();
                Func<string> check = () =>
                {
                    // Both flags are reset before each call, so each result reflects that call
                    // alone.
                    foreach (var flag in new[] { "_serverIsOk", "_agentIsOk" })
                        page.GetType().GetField(flag, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, false);
                    Call(page, "ConnectToServerAndCheckMsi");
                    return Field(page, "_serverIsOk") + " " + Field(page, "_agentIsOk");
                };
                Assert.Equal("True True", check());
                // The index still answers 200 while the package now gets 404.
                _served.Remove("/agent_pro.msi");
                Assert.Equal("True False", check());
                _served.Clear();
                Assert.Equal("False False", check());
            }
        }

        // Listed addresses, two per worker and one more: the last block takes the remainder.
        [Fact]
        public void ListedAddressesAreDeployedThroughRpcUpExec()
        {
            new FormStart().Dispose();
            // SetMaxThreads refuses a worker count below the processor count, so this is the
            // lowest limit it accepts.
            ThreadPool.SetMaxThreads(Environment.ProcessorCount, _ports);
            Configuration.IpStart = Configuration.IpEnd = 0;
            Configuration.IpAddresses = Enumerable.Range(1, 2 * Environment.ProcessorCount + 1).Select(i => "127.0.0." + i).ToList();
            var log = Path.Combine(Miscelaneous.ApplicationPath, "pelvoTro.log");
            // Only what this run appends is searched; 0 when there is no log yet.
            var before = File.Exists(log) ? new FileInfo(log).Length : 0;

            var items = Deploy().Items.Cast<ListViewItem>().ToList();

            // Substring(8) drops "127.0.0.", so the addresses sort by last octet as numbers; a
            // text sort would put .10 before .2.
            Assert.Equal(Configuration.IpAddresses, items.Select(i => i.Text).OrderBy(a => int.Parse(a.Substring(8))));
            Assert.All(items, item => Assert.Equal(0, item.StateImageIndex));
            using (var reader = new StreamReader(log))
            {
                reader.BaseStream.Seek(before, SeekOrigin.Begin);
                Assert.Contains("-r 127.0.0.7 -e127.0.0.7: http://127.0.0.1:" + _port + "/agent_pro.msi", reader.ReadToEnd());
            }
        }
    }
}
