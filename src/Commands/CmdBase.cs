using System;
using System.Windows.Forms;

using VAPIXProtocol.Properties;

namespace VAPIXProtocol.Commands
{
	/// <summary>
	/// One PTZ command of the camera: its controls in the bottom panel and the query that runs it.
	/// </summary>
	public abstract class CmdBase
	{
		protected TreeView _tvparams;

		/// <summary>
		/// The command's name as the camera lists it; the PTZ tree's key and the query key.
		/// </summary>
		public string Command { get; private set; }

		public event ExecuteCommand OnExecute;

		public CmdBase(string p, TreeView tvparams)
		{
			this._tvparams = tvparams;
			this.ReadParams();
		}

		/// <summary>
		/// Takes one line of the camera's PTZ list, "name=argument", and returns the class for the
		/// name with the argument as p, or null for a name that has no class here.
		/// </summary>
		public static CmdBase CreateCommand(string cmd, TreeView tvparams)
		{
			int eq = cmd.IndexOf('=');
			string name = (eq < 0 ? cmd : cmd.Substring(0, eq));
			string p = (eq < 0 ? "" : cmd.Substring(eq + 1));
			CmdBase cmdBase;
			switch (name)
			{
				case "focus": cmdBase = new CmdFocus(p, tvparams); break;
				case "gotodevicepreset": cmdBase = new CmdGotoDevicePreset(p, tvparams); break;
				case "gotoserverpresetname": cmdBase = new CmdGotoServerPresetName(p, tvparams); break;
				case "gotoserverpresetno": cmdBase = new CmdGotoServerPrestNo(p, tvparams); break;
				case "ircutfilter": cmdBase = new CmdIrCutFilter(p, tvparams); break;
				case "iris": cmdBase = new CmdIris(p, tvparams); break;
				case "move": cmdBase = new CmdMove(p, tvparams); break;
				case "pan": cmdBase = new CmdPan(p, tvparams); break;
				case "rbrightness": cmdBase = new CmdRBrightness(p, tvparams); break;
				case "rfocus": cmdBase = new CmdRFocus(p, tvparams); break;
				case "riris": cmdBase = new CmdRIris(p, tvparams); break;
				case "rpan": cmdBase = new CmdRPan(p, tvparams); break;
				case "rtilt": cmdBase = new CmdRTilt(p, tvparams); break;
				case "rzoom": cmdBase = new CmdRZoom(p, tvparams); break;
				case "speed": cmdBase = new CmdSpeed(p, tvparams); break;
				case "tilt": cmdBase = new CmdTilt(p, tvparams); break;
				case "zoom": cmdBase = new CmdZoom(p, tvparams); break;
				default: return null;
			}
			cmdBase.Command = name;
			return cmdBase;
		}

		/// <summary>
		/// Adds the Execute button, placed like ParamDefinition's Save button. Subclasses add
		/// their own controls after it.
		/// </summary>
		public virtual void CreateUI(Control container)
		{
			Button button = new Button()
			{
				Text = UIResources.BTN_EXECUTE
			};
			container.Controls.Add(button);
			button.Left = container.Width - (button.Width + 16);
			button.Top = (container.Height - button.Height) / 2;
			button.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			button.Click += new EventHandler(this.ExecuteClick);
		}

		private void ExecuteClick(object sender, EventArgs e)
		{
			if (this.OnExecute != null)
			{
				this.OnExecute(this);
			}
		}

		/// <summary>
		/// Returns "axis-cgi/com/ptz.cgi?Command=value" with the value taken from the controls
		/// that CreateUI added to the container.
		/// </summary>
		public abstract string GetCommandUri(Control container);

		protected abstract void ReadParams();
	}
}
