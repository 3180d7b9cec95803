// Stand-in for RpcUpExec, the outside tool the agent deployment wizard (025) runs as
// "RpcUpExec -r <address> -e" to install the agent on a remote computer. It can't reach remote
// computers: it fetches the package named by SKENV_RPCEXEC_URL, reports the address, the package
// and the account on its output, and exits 0; on failure it writes <address>.err and exits 7.
using System;
using System.IO;
using System.Net;

internal static class Program
{
    private static int Main(string[] args)
    {
        int r = Array.IndexOf(args, "-r");
        string address = r >= 0 && r + 1 < args.Length ? args[r + 1] : null;
        if (address == null)
        {
            Console.WriteLine("usage: RpcUpExec -r <address> -e");
            return 4;
        }
        string url = Environment.GetEnvironmentVariable("SKENV_RPCEXEC_URL");
        try
        {
            WebRequest request = WebRequest.Create(url);
            request.Proxy = null;
            int timeout;
            if (int.TryParse(Environment.GetEnvironmentVariable("SKENV_RPCEXEC_TIMEOUT"), out timeout))
            {
                request.Timeout = timeout * 1000;
            }
            long length;
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                length = 0;
                byte[] buffer = new byte[8192];
                for (int n; (n = stream.Read(buffer, 0, buffer.Length)) > 0; )
                {
                    length += n;
                }
            }
            Console.WriteLine("{0}: {1} ({2} bytes) installed as {3}", address, url, length, Environment.GetEnvironmentVariable("SKENV_RPCEXEC_USERNAME"));
            return 0;
        }
        catch (Exception ex)
        {
            File.WriteAllText(address + ".err", ex.Message);
            Console.WriteLine("{0}: {1}", address, ex.Message);
            return 7;
        }
    }
}
