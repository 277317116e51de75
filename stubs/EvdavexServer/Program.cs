// Starts the stand-in server (Server.cs) on the prefix given as the only argument.
namespace EvdavexServer;

public static class Program
{
    public static void Main(string[] args)
    {
        using var server = new Server(args[0]);
        server.Start();
        Console.WriteLine($"Evdavex stand-in server on {args[0]}");
        Thread.Sleep(Timeout.Infinite);
    }
}
