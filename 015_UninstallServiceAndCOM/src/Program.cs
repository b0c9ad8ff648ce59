namespace UninstallServiceAndCOM
{
	using System;
	using System.Diagnostics;


	internal class Program
	{
		private static void Main(string[] args)
		{
			try
			{


				string sArgs = "";
				foreach (string s in args)
				{
					sArgs = sArgs + " " + s;
				}
				string sArgs2 = sArgs.Trim();

				// Arguments are joined with spaces and re-split on '#', so a path containing
				// spaces survives even if the shell split it into several args. Element 0 is
				// whatever precedes the first '#' and is ignored.
				string[] argsArray = sArgs2.Split('#');
				// Substring(1) drops the one character after each '#', a separating space under
				// the joining above. An input with fewer than two '#' throws here and the outer
				// catch only prints the message.
				string gacutilDir = argsArray[1].Substring(1);
				string lightFXDllFile = argsArray[2].Substring(1);

				// LightFX
				string fname = String.Format("{0}gacutil.exe", gacutilDir);
				string args2 = "/u LightFX";
				runProcessAndWaitForExit(fname, args2);

				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u CyberelAlienFXTools";
				runProcessAndWaitForExit(fname, args2);

				fname = gacutilDir + "gacutil.exe";
				args2 = "/u CyberelAlienFXModelResources";
				runProcessAndWaitForExit(fname, args2);

				fname = gacutilDir + "gacutil.exe";
				args2 = "/u ICSharpCode.UAC";
				runProcessAndWaitForExit(fname, args2);

				fname = gacutilDir + "gacutil.exe";
				args2 = "/u GarriVelTools";
				runProcessAndWaitForExit(fname, args2);

				fname = gacutilDir + "gacutil.exe";
				args2 = "/u Garrivel.CommandCenter.Tools";
				runProcessAndWaitForExit(fname, args2);


				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u AlienFX.DeviceDiscovery";
				runProcessAndWaitForExit(fname, args2);


				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u AlienFX.Communication.XPS";
				runProcessAndWaitForExit(fname, args2);

				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u AlienFX.Communication.PID0x516";
				runProcessAndWaitForExit(fname, args2);

				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u AlienFX.Communication.PID0x515";
				runProcessAndWaitForExit(fname, args2);

				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u AlienFX.Communication.PID0x514";
				runProcessAndWaitForExit(fname, args2);

				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u AlienFX.Communication.PID0x513";
				runProcessAndWaitForExit(fname, args2);

				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u AlienFX.Communication.PID0x512";
				runProcessAndWaitForExit(fname, args2);

				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u AlienFX.Communication.PID0x511";
				runProcessAndWaitForExit(fname, args2);

				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u AlienFX.Communication.Core";
				runProcessAndWaitForExit(fname, args2);

				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u AlienFX.Communication";
				runProcessAndWaitForExit(fname, args2);


				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u GarriVel.MasterIOBoard.Communication";
				runProcessAndWaitForExit(fname, args2);

				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u GarriVel.MasterIOBoard.Communication.Core";
				runProcessAndWaitForExit(fname, args2);

				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u GarriVel.MasterIOBoard.Communication.PID0x513";
				runProcessAndWaitForExit(fname, args2);

				fname = String.Format("{0}gacutil.exe", gacutilDir);
				args2 = "/u GarriVel.RemotingService";
				runProcessAndWaitForExit(fname, args2);


				// COM Interop
				fname = @"C:\Windows\Microsoft.NET\Framework\v2.0.50727\regasm.exe";
				// lightFXDllFile is likewise a folder prefix and must end with a separator, since
				// "LightFX.dll" is appended to it.
				args2 = String.Format("/unregister \"{0}LightFX.dll\"", lightFXDllFile);
				runProcessAndWaitForExit(fname, args2);


				// IntPtr.Size is 8 only when this process itself runs as 64-bit, so a 32-bit
				// process on a 64-bit system skips the Framework64 unregistration.
				if (IntPtr.Size == 8)
				{
					fname = @"C:\Windows\Microsoft.NET\Framework64\v2.0.50727\regasm.exe";
					args2 = String.Format("/unregister \"{0}LightFX.dll\"", lightFXDllFile);
					runProcessAndWaitForExit(fname, args2);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}


		/// <summary>
		/// Each tool runs to completion before the next starts, keeping the removals in the listed
		/// order. Any start failure, such as a missing executable, is swallowed so the remaining
		/// steps still run; exit codes are not checked.
		/// </summary>
		private static void runProcessAndWaitForExit(string fileName, string arguments)
		{
			try
			{
				ProcessStartInfo psi = new ProcessStartInfo ();
				psi.FileName = fileName;
				psi.Arguments = arguments;
				psi.CreateNoWindow = true;
				psi.WindowStyle = ProcessWindowStyle.Hidden;

				Console.WriteLine (String.Format("Running: {0} {1}", psi.FileName, psi.Arguments));



				Process p = new Process();
				p.StartInfo = psi;
				p.Start();
				p.WaitForExit();
			}
			catch
			{}
		}

	}
}
