// The host program's part, as a short example: shows the setup window for one camera.
// Usage: Example.exe URL USER PASSWORD
using System;
using System.Windows.Forms;
using VAPIXProtocol;

namespace Example
{
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			CameraConfiguration configuration = new CameraConfiguration()
			{
				URL = args[0],
				UserName = args[1],
				Password = args[2],
				Camera = new VAPIXCamera()
			};
			configuration.OnFrameSizeChanged += (sender, e) => Console.WriteLine("Frame size: " + configuration.CamWidth + "x" + configuration.CamHeight);
			configuration.ShowDialog();
		}
	}
}
