/*
 * Removes a series of assemblies from the global assembly cache with gacutil, then unregisters
 * LightFX.dll from COM with regasm, one tool run at a time. Main reads two path prefixes from its
 * arguments, builds each command line, and hands it to runProcessAndWaitForExit, which starts the
 * tool hidden and blocks until it exits. A failure inside one run is swallowed there, so the later
 * steps still run. A failure in Main itself, such as missing arguments, is printed and ends the
 * sequence.
 */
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


				// Rejoining the arguments with single spaces puts a path that contains spaces back
				// together when it arrived as several arguments.
				string sArgs = "";
				foreach (string s in args)
				{
					sArgs = sArgs + " " + s;
				}
				string trimmedArgs = sArgs.Trim();

				// Text before the first '#' is ignored, and the first character after each '#' is
				// dropped: "run#:C:\sdk\#:D:\app\" gives gacutilDir "C:\sdk\" and lightFXDllFile
				// "D:\app\". With fewer than two '#', the next lines throw and nothing is run.
				string[] argsArray = trimmedArgs.Split('#');
				string gacutilDir = argsArray[1].Substring(1);
				string lightFXDllFile = argsArray[2].Substring(1);

				// LightFX
				string fileName = String.Format("{0}gacutil.exe", gacutilDir);
				// Both values are used as prefixes with a file name appended directly, so each
				// must end with a path separator. Each uninstall finishes before the next one
				// starts, in the order listed.
				string arguments = "/u LightFX";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u CyberelAlienFXTools";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = gacutilDir + "gacutil.exe";
				arguments = "/u CyberelAlienFXModelResources";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = gacutilDir + "gacutil.exe";
				arguments = "/u ICSharpCode.UAC";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = gacutilDir + "gacutil.exe";
				arguments = "/u GarriVelTools";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = gacutilDir + "gacutil.exe";
				arguments = "/u Garrivel.CommandCenter.Tools";
				runProcessAndWaitForExit(fileName, arguments);


				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u AlienFX.DeviceDiscovery";
				runProcessAndWaitForExit(fileName, arguments);


				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u AlienFX.Communication.XPS";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u AlienFX.Communication.PID0x516";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u AlienFX.Communication.PID0x515";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u AlienFX.Communication.PID0x514";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u AlienFX.Communication.PID0x513";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u AlienFX.Communication.PID0x512";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u AlienFX.Communication.PID0x511";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u AlienFX.Communication.Core";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u AlienFX.Communication";
				runProcessAndWaitForExit(fileName, arguments);


				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u GarriVel.MasterIOBoard.Communication";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u GarriVel.MasterIOBoard.Communication.Core";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u GarriVel.MasterIOBoard.Communication.PID0x513";
				runProcessAndWaitForExit(fileName, arguments);

				fileName = String.Format("{0}gacutil.exe", gacutilDir);
				arguments = "/u GarriVel.RemotingService";
				runProcessAndWaitForExit(fileName, arguments);


				// COM Interop
				fileName = @"C:\Windows\Microsoft.NET\Framework\v2.0.50727\regasm.exe";
				arguments = String.Format("/unregister \"{0}LightFX.dll\"", lightFXDllFile);
				runProcessAndWaitForExit(fileName, arguments);


				// IntPtr.Size is 8 only in a 64-bit process; in that case the Framework64 regasm
				// also removes the registration, after the 32-bit one has run.
				if (IntPtr.Size == 8)
				{
					fileName = @"C:\Windows\Microsoft.NET\Framework64\v2.0.50727\regasm.exe";
					arguments = String.Format("/unregister \"{0}LightFX.dll\"", lightFXDllFile);
					runProcessAndWaitForExit(fileName, arguments);
				}
			}
			catch (Exception ex)
			{
				// Only the message is printed, and every step after the failure is skipped.
				Console.WriteLine(ex.Message);
			}
		}


		/// <summary>
		/// Starts the tool without a window and blocks until it exits. Its exit code is not read,
		/// and any exception from starting it is discarded, so the caller goes on to the next step.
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

				// Each command is echoed before it runs, so the console shows which step was
				// reached.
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
