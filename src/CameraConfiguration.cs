/*
 * Shows a camera's settings in two trees: parameter definitions fetched as XML from the camera's
 * param.cgi, and PTZ commands read line by line from ptz.cgi. Selecting a node hands the bottom
 * value panel to that node's ParamDefinition or CmdBase, which builds its own editor. Their OnSave
 * and OnExecute callbacks come back here to send the change over HTTP with the stored credentials.
 * URL, UserName and Password must be set before loading. OnFrameSizeChanged fires with Camera as
 * sender whenever a WIDTHxHEIGHT resolution is read or saved.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using VAPIXProtocol.Commands;
using VAPIXProtocol.Properties;
using WatcherCommons.Interfaces;

namespace VAPIXProtocol
{
	public partial class CameraConfiguration : Form, ICameraSetupManager
	{
		private TreeView tvParameters;

		private Panel pValues;

		public VAPIXCamera Camera { get; set; }

		public string URL { get; set; }

		public string UserName { get; set; }

		public string Password { get; set; }

		/// <summary>
		/// Kept as text, as split from the resolution value, so "640x480" gives "640" and "480".
		/// </summary>
		public string CamWidth { get; set; }

		public string CamHeight { get; set; }

		public event EventHandler OnFrameSizeChanged;

		public CameraConfiguration()
		{
			this.InitializeComponent();
			base.Text = UIResources.TTL_CAMERACONTROL;
			this.tpParams.Text = UIResources.LAB_PARAMS;
		}

		/// <summary>
		/// Both fetches catch and show their own errors, so this catch only sees failures outside
		/// them; the cursor is reset on either path.
		/// </summary>
		public void ReloadSettings()
		{
			try
			{
				base.Cursor = Cursors.WaitCursor;
				this.GetCurrentSettings();
				this.GetPTZCommands();
				base.Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
				base.Cursor = Cursors.Default;
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Sends a GET with the form's credentials and returns the whole body read as UTF-8.
		/// Timeouts and HTTP error statuses surface as exceptions from GetResponse, which every
		/// caller catches. The timeout is in milliseconds.
		/// </summary>
		private string RequestCommand(string url, int timeout = 2000)
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			httpWebRequest.Method = "GET";
			httpWebRequest.Timeout = timeout;
			httpWebRequest.Credentials = new NetworkCredential(this.UserName, this.Password);
			WebResponse response = httpWebRequest.GetResponse();
			Stream responseStream = response.GetResponseStream();
			string reply = new StreamReader(responseStream, System.Text.Encoding.UTF8).ReadToEnd();
			response.Close();
			return reply;
		}

		/// <summary>
		/// Adds one element, and for a group all its children recursively, under nodes keyed by
		/// name; a name already present at that level is skipped with its whole subtree. path
		/// builds the dotted name used as the update key, e.g. "Image" then "I0" gives "Image.I0".
		/// Other elements get a plain node with no Tag.
		/// </summary>
		private void AddParameter(string name, string nicename, string path, TreeNodeCollection nodes, XmlElement ge)
		{
			if (!nodes.ContainsKey(name))
			{
				TreeNode treeNode = nodes.Add(name, (string.IsNullOrEmpty(nicename) ? name : nicename));
				if (string.Compare(ge.Name, "group", true) == 0)
				{
					foreach (XmlElement childNode in ge.ChildNodes)
					{
						this.AddParameter(childNode.GetAttribute("name"), childNode.GetAttribute("niceName"), string.Concat(path, ".", childNode.GetAttribute("name")), treeNode.Nodes, childNode);
					}
				}
				else if (string.Compare(ge.Name, "parameter", true) == 0)
				{
					ParamDefinition paramDefinition = new ParamDefinition(ge)
					{
						Node = treeNode,
						FullPath = path
					};
					// Read-only definitions are never wired to save, so their editor cannot reach
					// the camera.
					if (!paramDefinition.ReadOnly)
					{
						paramDefinition.OnSave += new SaveParameter(this.SaveParameterValue);
					}
					// This also runs while loading, so listeners learn the current frame size on
					// every reload and not only after a save.
					// A named resolution such as "D1" has no 'x' and gives no frame size.
					if (paramDefinition.FullPath.EndsWith("Image.I0.Appearance.Resolution") && paramDefinition.Value.Contains("x"))
					{
						string[] frameSize = paramDefinition.Value.Split(new char[] { 'x' });
						this.CamWidth = frameSize[0];
						this.CamHeight = frameSize[1];
						if (this.OnFrameSizeChanged != null)
						{
							this.OnFrameSizeChanged(this.Camera, EventArgs.Empty);
						}
					}
					treeNode.Tag = paramDefinition;
					// E.g. "Resolution (640x480)"; SaveParameterValue rebuilds this text from
					// NiceName after a save.
					treeNode.Text = string.Concat(treeNode.Text, " (", paramDefinition.Value, ")");
				}
			}
		}

		/// <summary>
		/// Only top-level group elements are walked. A failure, bad XML included, is shown and
		/// leaves the tree as far as it got.
		/// </summary>
		private void GetCurrentSettings()
		{
			try
			{
				this.tvParameters.Nodes.Clear();
				string slash = (this.URL.EndsWith("/") ? "" : "/");
				string url = string.Concat(this.URL, slash, "axis-cgi/param.cgi?action=listdefinitions&listformat=xmlschema");
				string xml = this.RequestCommand(url);
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(xml);
				XmlNodeList childNodes = xmlDocument.DocumentElement.ChildNodes;
				for (int i = 0; i < childNodes.Count; i++)
				{
					XmlElement item = (XmlElement)childNodes[i];
					if (string.Compare(item.Name, "group", true) == 0)
					{
						this.AddParameter(item.GetAttribute("name"), item.GetAttribute("niceName"), item.GetAttribute("name"), this.tvParameters.Nodes, item);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void AddCommand(string cmd)
		{
			CmdBase cmdBase = CmdBase.CreateCommand(cmd, this.tvParameters);
			if (cmdBase != null)
			{
				cmdBase.OnExecute += new ExecuteCommand(this.RunCommand);
				if (!this.tvPTZ.Nodes.ContainsKey(cmdBase.Command))
				{
					TreeNode treeNode = this.tvPTZ.Nodes.Add(cmdBase.Command, cmdBase.Command);
					treeNode.Tag = cmdBase;
				}
			}
		}

		/// <summary>
		/// A reply containing "Error" is thrown before the tree is cleared, so the old commands
		/// stay. Reading stops at the first empty line or the end of the reply.
		/// </summary>
		private void GetPTZCommands()
		{
			try
			{
				string slash = (this.URL.EndsWith("/") ? "" : "/");
				string url = string.Concat(this.URL, slash, "axis-cgi/com/ptz.cgi?info=1&camera=1");
				string reply = this.RequestCommand(url);
				StringReader stringReader = new StringReader(reply);
				if (reply.Contains("Error"))
				{
					throw new Exception(reply);
				}
				this.tvPTZ.Nodes.Clear();
				// The first four lines are discarded before command lines are read.
				stringReader.ReadLine();
				stringReader.ReadLine();
				stringReader.ReadLine();
				stringReader.ReadLine();
				string line = stringReader.ReadLine();
				while (!string.IsNullOrEmpty(line))
				{
					// Lines starting with a space are not made into commands.
					if (!line.StartsWith(" "))
					{
						this.AddCommand(line);
					}
					line = stringReader.ReadLine();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Sends full path = URL-escaped value. On success the node text and, for the resolution,
		/// the frame size are updated. On failure the error is shown and the value is read back
		/// from the camera, so pd matches what the camera holds.
		/// </summary>
		private void SaveParameterValue(ParamDefinition pd)
		{
			try
			{
				string slash = (this.URL.EndsWith("/") ? "" : "/");
				string url = string.Concat(this.URL, slash, "axis-cgi/param.cgi?action=update&", pd.FullPath, "=", Uri.EscapeDataString(pd.Value ?? ""));
				string reply = this.RequestCommand(url);
				if (reply.Contains("Error"))
				{
					throw new Exception(reply);
				}
				pd.Node.Text = string.Concat(pd.NiceName, " (", pd.Value, ")");
				if (pd.FullPath.EndsWith("Image.I0.Appearance.Resolution") && pd.Value.Contains("x"))
				{
					string[] frameSize = pd.Value.Split(new char[] { 'x' });
					this.CamWidth = frameSize[0];
					this.CamHeight = frameSize[1];
					if (this.OnFrameSizeChanged != null)
					{
						this.OnFrameSizeChanged(this.Camera, EventArgs.Empty);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				try
				{
					string slash = (this.URL.EndsWith("/") ? "" : "/");
					// The reply is split at its first '=' and the rest is taken, so
					// "Image.I0.Appearance.Resolution=640x480" gives "640x480".
					string[] nameAndValue = this.RequestCommand(string.Concat(this.URL, slash, "axis-cgi/param.cgi?action=list&group=", pd.FullPath)).Split(new char[] { '=' }, 2);
					pd.Value = nameAndValue[1];
				}
				catch (Exception ex1)
				{
					MessageBox.Show(ex1.Message);
				}
			}
		}

		/// <summary>
		/// The command object builds its URI from the controls it placed in pValues; the camera
		/// number is then appended after '&amp;'.
		/// </summary>
		private void RunCommand(CmdBase cb)
		{
			try
			{
				string slash = (this.URL.EndsWith("/") ? "" : "/");
				string url = string.Concat(this.URL, slash, cb.GetCommandUri(this.pValues), "&camera=1");
				string reply = this.RequestCommand(url, 4000);
				if (reply.Contains("Error"))
				{
					throw new Exception(reply);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void CameraConfiguration_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancelling keeps the form and its trees alive so it can be shown again; an
			// application exit or a Windows shutdown is let through.
			if (e.CloseReason != CloseReason.ApplicationExitCall && e.CloseReason != CloseReason.WindowsShutDown)
			{
				e.Cancel = true;
				base.Hide();
			}
		}

		/// <summary>
		/// Only parameters are fetched on load; PTZ commands are fetched when their tab is
		/// selected.
		/// </summary>
		private void CameraConfiguration_Load(object sender, EventArgs e)
		{
			try
			{
				base.Cursor = Cursors.WaitCursor;
				this.GetCurrentSettings();
				base.Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
				base.Cursor = Cursors.Default;
				MessageBox.Show(ex.Message);
			}
		}

		private void tcConfig_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Switching tabs drops the previous editor, and each switch to PTZ queries the camera
			// again.
			this.pValues.Controls.Clear();
			if (this.tcConfig.SelectedTab.Name == "tpPTZ")
			{
				this.GetPTZCommands();
			}
		}

		/// <summary>
		/// Group nodes carry no Tag, so selecting one just empties the panel.
		/// </summary>
		private void tvParameters_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node != null)
			{
				this.pValues.Controls.Clear();
				ParamDefinition paramDefinition = e.Node.Tag as ParamDefinition;
				if (paramDefinition != null)
				{
					paramDefinition.CreateEditor(this.pValues);
				}
			}
		}

		private void tvPTZ_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node != null)
			{
				this.pValues.Controls.Clear();
				CmdBase cmdBase = e.Node.Tag as CmdBase;
				if (cmdBase != null)
				{
					cmdBase.CreateUI(this.pValues);
				}
			}
		}
	}
}
