using System; using System.Diagnostics;
class P { static void Main(){ foreach (var p in Process.GetProcessesByName("keepalive")) Console.WriteLine("found " + p.Id + " " + p.ProcessName); Console.WriteLine(Process.GetProcessesByName("sleep").Length); } }
