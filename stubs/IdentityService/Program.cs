// Stand-in for the identity web service: starts the local server on the loopback prefix given as the first
// argument, with users given as token=analyticsId, and serves until its input ends.
namespace IdentityService
{
    using System;

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: IdentityService.exe http://127.0.0.1:<port>/ [token=analyticsId ...]");
                return 1;
            }
            using (var server = new IdentityServer(args[0]))
            {
                for (int i = 1; i < args.Length; i++)
                {
                    int equals = args[i].IndexOf('=');
                    if (equals > 0)
                    {
                        server.AddUser(args[i].Substring(0, equals), args[i].Substring(equals + 1));
                    }
                }
                server.Start();
                Console.WriteLine("identity service at " + server.AnalyticsUrl + " until the input ends");
                while (Console.In.ReadLine() != null)
                {
                }
                Console.WriteLine("identity service stopped after " + server.RequestCount + " request(s)");
            }
            return 0;
        }
    }
}
