// Stand-in for the network camera: a small HTTP server on 127.0.0.1 that answers the calls
// CameraConfiguration makes (param.cgi and com/ptz.cgi) behind Basic authentication. Its
// parameters come from parameters.xml beside it; they and the PTZ position are kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace VapixCamera
{
	public class Camera
	{
		/// <summary>
		/// The commands this camera lists; those after gotodevicepreset have no class in
		/// VAPIXProtocol.
		/// </summary>
		private static readonly string[] Commands = new string[] {
			"pan=[-180..180]", "tilt=[-180..180]", "zoom=[1..9999]", "focus=[1..9999]", "iris=[1..9999]",
			"rpan=[-360..360]", "rtilt=[-360..360]", "rzoom=[-9999..9999]", "rfocus=[-9999..9999]",
			"riris=[-9999..9999]", "rbrightness=[-9999..9999]", "speed=[1..100]",
			"move={home|up|down|left|right|upleft|upright|downleft|downright|stop}",
			"ircutfilter={on|off|auto}", "gotoserverpresetname=<string>", "gotoserverpresetno=<int>",
			"gotodevicepreset=<int>", "center=<int>,<int>", "areazoom=<int>,<int>,<int>" };

		/// <summary>
		/// Commands whose value is kept as given; every other one needs a whole number.
		/// </summary>
		private static readonly string[] TextCommands = new string[] { "move", "ircutfilter", "gotoserverpresetname", "center", "areazoom" };

		private readonly HttpListener _listener = new HttpListener();

		private readonly string _authorization;

		private readonly XmlDocument _definitions = new XmlDocument();

		private readonly Dictionary<string, XmlElement> _parameters = new Dictionary<string, XmlElement>();

		/// <summary>
		/// The PTZ state: pan, tilt, zoom, focus, iris and brightness as numbers, the other
		/// commands' last values as given.
		/// </summary>
		public readonly Dictionary<string, string> Ptz = new Dictionary<string, string>();

		public Camera(int port, string user, string password)
		{
			this._authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
			this._definitions.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "parameters.xml"));
			this.AddParameters(this._definitions.DocumentElement, "");
			this._listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			this._listener.Start();
			new Thread(this.Serve) { IsBackground = true }.Start();
		}

		public static void Main(string[] args)
		{
			new Camera(int.Parse(args[0]), args[1], args[2]);
			Console.WriteLine("Camera stand-in on http://127.0.0.1:" + args[0] + "/");
			Thread.Sleep(Timeout.Infinite);
		}

		public void Stop()
		{
			this._listener.Close();
		}

		private void AddParameters(XmlElement group, string path)
		{
			foreach (XmlElement element in group.ChildNodes)
			{
				string name = path + element.GetAttribute("name");
				if (element.Name == "group")
				{
					this.AddParameters(element, name + ".");
				}
				else if (element.Name == "parameter")
				{
					this._parameters[name] = element;
				}
			}
		}

		private void Serve()
		{
			try
			{
				while (true)
				{
					HttpListenerContext context = this._listener.GetContext();
					string reply = this.Answer(context.Request, context.Response);
					Console.WriteLine(context.Request.RawUrl + " -> " + context.Response.StatusCode + " " + (reply.Contains("\n") || reply.Length > 80 ? reply.Length + " bytes" : reply));
					byte[] bytes = Encoding.UTF8.GetBytes(reply);
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
			}
			catch (Exception) when (!this._listener.IsListening)
			{
			}
		}

		private string Answer(HttpListenerRequest request, HttpListenerResponse response)
		{
			// Only a request that already carries exactly this Basic header is answered; any other
			// gets 401 with a Basic challenge, so a client that answers challenges with Basic
			// still works. A real camera can also offer Digest authentication, which this stub
			// never does.
			if (request.Headers["Authorization"] != this._authorization)
			{
				response.StatusCode = 401;
				response.AddHeader("WWW-Authenticate", "Basic realm=\"camera\"");
				return "Unauthorized";
			}
			if (request.Url.AbsolutePath == "/axis-cgi/param.cgi")
			{
				return this.Param(request.QueryString);
			}
			if (request.Url.AbsolutePath == "/axis-cgi/com/ptz.cgi")
			{
				return this.PtzCommand(request.QueryString);
			}
			response.StatusCode = 404;
			return "Not found";
		}

		private string Param(NameValueCollection query)
		{
			string action = query["action"];
			if (action == "listdefinitions")
			{
				return this._definitions.OuterXml;
			}
			if (action == "list")
			{
				XmlElement parameter;
				if (!this._parameters.TryGetValue(query["group"] ?? "", out parameter))
				{
					return "# Error: no parameter " + query["group"];
				}
				return query["group"] + "=" + parameter.GetAttribute("value");
			}
			if (action == "update")
			{
				foreach (string path in query.AllKeys)
				{
					string error = (path == "action" ? null : this.Update(path, query[path]));
					if (error != null)
					{
						return "# Error: " + error;
					}
				}
				return "OK";
			}
			return "# Error: unknown action " + action;
		}

		/// <summary>
		/// Stores the value and returns null, or returns why it was refused.
		/// </summary>
		private string Update(string path, string value)
		{
			XmlElement parameter;
			if (!this._parameters.TryGetValue(path, out parameter))
			{
				return "no parameter " + path;
			}
			XmlElement type = parameter["type"];
			if (!string.IsNullOrEmpty(type.GetAttribute("readonly")))
			{
				return path + " is read-only";
			}
			XmlElement limits = (XmlElement)type.FirstChild;
			bool fits = true;
			int number;
			IPAddress address;
			switch (limits.Name)
			{
				case "string":
					fits = limits.GetAttribute("maxlen") == "" || value.Length <= int.Parse(limits.GetAttribute("maxlen"));
					break;
				case "ip":
					fits = IPAddress.TryParse(value, out address);
					break;
				case "bool":
					fits = value == limits.GetAttribute("true") || value == limits.GetAttribute("false");
					break;
				case "int":
					fits = int.TryParse(value, out number) && number >= int.Parse(limits.GetAttribute("min")) && number <= int.Parse(limits.GetAttribute("max"));
					break;
				case "enum":
					fits = false;
					foreach (XmlElement entry in limits.ChildNodes)
					{
						fits = fits || entry.GetAttribute("value") == value;
					}
					break;
			}
			if (!fits)
			{
				return "'" + value + "' does not fit " + path;
			}
			parameter.SetAttribute("value", value);
			return null;
		}

		private string PtzCommand(NameValueCollection query)
		{
			if (this._parameters["PTZ.Enabled"].GetAttribute("value") != "yes")
			{
				return "Error: PTZ is disabled";
			}
			if (query["info"] == "1")
			{
				// Four header lines, the commands, a line starting with a space that is no
				// command, and the empty line that ends the list.
				return "Available commands:\ncamera=<int>\ninfo=1\nquery=position\n" + string.Join("\n", Commands)
					+ "\n  The values above are the ranges this camera takes.\n\nEnd of list\n";
			}
			foreach (string command in query.AllKeys)
			{
				string value = query[command];
				if (command == "camera")
				{
					continue;
				}
				if (Array.Find(Commands, c => c.StartsWith(command + "=")) == null)
				{
					return "Error: unknown command " + command;
				}
				int number;
				if (Array.IndexOf(TextCommands, command) < 0 && !int.TryParse(value, out number))
				{
					return "Error: " + command + " needs a number, not '" + value + "'";
				}
				if (command == "gotoserverpresetname" && string.IsNullOrEmpty(value))
				{
					return "Error: empty preset name";
				}
				if (command.StartsWith("r"))
				{
					// A relative command adds to the absolute value of the same name.
					string target = command.Substring(1);
					string current;
					this.Ptz.TryGetValue(target, out current);
					value = (int.Parse(current ?? "0") + int.Parse(value)).ToString();
					this.Ptz[target] = value;
				}
				else
				{
					this.Ptz[command] = value;
				}
			}
			return "OK";
		}
	}
}
