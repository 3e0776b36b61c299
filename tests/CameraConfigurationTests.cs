/*
 * Runs CameraConfiguration against the in-process camera stub and checks its parameter and PTZ
 * trees, the editor built for each node, saves, PTZ commands and the error boxes they raise. xUnit
 * builds a new instance for each test, so each test gets its own camera on a newly found port with
 * user root and password pass, and its own box-closing timer. Create and Open make forms that
 * Dispose frees before stopping the camera. Find, Select and Editor reach controls by name, while
 * Request talks to the camera directly to set up or check its state behind the form's back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using VapixCamera;
using Xunit;

namespace VAPIXProtocol.Tests
{
	/// <summary>
	/// Drives CameraConfiguration as the host does, against the camera stand-in on a free
	/// loopback port. Message boxes are closed by a timer and counted in _shown.
	/// </summary>
	public class CameraConfigurationTests : IDisposable
	{
		private readonly Camera _camera;

		private readonly string _url;

		private readonly List<Form> _forms = new List<Form>();

		/// <summary>
		/// A Windows Forms timer ticks only from a running message loop on this thread, such as the
		/// one a modal box runs while shown, so a box is closed and counted before the call that
		/// showed it returns.
		/// </summary>
		private readonly Timer _closer = new Timer() { Interval = 50 };

		private int _shown;

		public CameraConfigurationTests()
		{
			// Binding port 0 lets the system pick a free port; the listener is stopped at once so
			// the camera can take that port.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			this._camera = new Camera(port, "root", "pass");
			this._url = "http://127.0.0.1:" + port;
			this._closer.Tick += (sender, e) =>
			{
				// ToList copies the list first, because closing a form removes it from
				// Application.OpenForms while it is being walked.
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => !(f is CameraConfiguration)).ToList())
				{
					this._shown++;
					box.Close();
				}
			};
			this._closer.Start();
		}

		public void Dispose()
		{
			this._closer.Dispose();
			this._forms.ForEach(f => f.Dispose());
			this._camera.Stop();
		}

		/// <summary>
		/// Builds the form without showing it, so a test can attach handlers before Show loads the
		/// settings.
		/// </summary>
		private CameraConfiguration Create(string password = "pass")
		{
			CameraConfiguration form = new CameraConfiguration() { URL = this._url, UserName = "root", Password = password, Camera = new VAPIXCamera() };
			this._forms.Add(form);
			return form;
		}

		private CameraConfiguration Open()
		{
			CameraConfiguration form = this.Create();
			form.Show();
			return form;
		}

		private static T Find<T>(Form form, string name) where T : Control
		{
			// Searches all nested controls; a name with no match throws here instead of giving
			// null.
			return (T)form.Controls.Find(name, true)[0];
		}

		private static TreeNode Select(Form form, string tree, string key)
		{
			TreeView view = Find<TreeView>(form, tree);
			// Nodes.Find matches node names (keys), not their text; setting SelectedNode is what
			// makes the form build that node's editor in pValues.
			view.SelectedNode = view.Nodes.Find(key, true)[0];
			return view.SelectedNode;
		}

		private static T Editor<T>(Form form) where T : Control
		{
			// Single fails the test when the panel holds none or more than one control of that
			// type.
			return Find<Panel>(form, "pValues").Controls.OfType<T>().Single();
		}

		private string Request(string query)
		{
			// WebClient sends these credentials only after the stub's 401 challenge names Basic,
			// so each call takes two requests.
			return new WebClient() { Credentials = new NetworkCredential("root", "pass") }.DownloadString(this._url + "/axis-cgi/" + query);
		}

		[Fact]
		public void OpeningFillsTheParameterTree()
		{
			CameraConfiguration form = this.Open();
			TreeView tree = Find<TreeView>(form, "tvParameters");
			Assert.Equal("Camera control", form.Text);
			Assert.Equal(new[] { "Brand", "Image", "Network", "PTZ" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.Equal("Video channel 1", tree.Nodes["Image"].Nodes["I0"].Text);
			// A node's text is the parameter's name with its current value in parentheses.
			Assert.Equal("Resolution (640x480)", tree.Nodes["Image"].Nodes["I0"].Nodes["Appearance"].Nodes["Resolution"].Text);
			Assert.Equal(0, this._shown);
		}

		[Fact]
		public void AWrongPasswordShowsAnErrorAndLeavesTheTreeEmpty()
		{
			CameraConfiguration form = this.Create("wrong");
			form.Show();
			Assert.Equal(1, this._shown);
			Assert.Empty(Find<TreeView>(form, "tvParameters").Nodes);
		}

		[Fact]
		public void FrameSizeIsRaisedOnLoadAndAfterSavingTheResolutionByItsRawValue()
		{
			CameraConfiguration form = this.Create();
			List<string> sizes = new List<string>();
			form.OnFrameSizeChanged += (sender, e) =>
			{
				// The sender is the VAPIXCamera given to the form, not the form itself.
				Assert.Same(form.Camera, sender);
				sizes.Add(form.CamWidth + "x" + form.CamHeight);
			};
			form.Show();
			TreeNode node = Select(form, "tvParameters", "Resolution");
			// The entry reads "1280x720 (HD)", but the saved and shown value is just "1280x720",
			// from which the frame size is taken.
			Editor<ComboBox>(form).SelectedItem = "1280x720 (HD)";
			Editor<Button>(form).PerformClick();
			Assert.Equal(new[] { "640x480", "1280x720" }, sizes);
			Assert.Equal("Resolution (1280x720)", node.Text);
			// A named resolution gives no frame size; it saves and loads like any other value.
			Editor<ComboBox>(form).SelectedItem = "D1 (720x576)";
			Editor<Button>(form).PerformClick();
			Assert.Equal("Resolution (D1)", node.Text);
			// ReloadSettings rebuilds the tree, so node is looked up again below; loading D1 gives
			// no frame size, so sizes keeps its two entries.
			form.ReloadSettings();
			Assert.Equal(4, Find<TreeView>(form, "tvParameters").Nodes.Count);
			Assert.Equal(new[] { "640x480", "1280x720" }, sizes);
			Assert.Equal(0, this._shown);
			// With no entry selected, Save sends the value as it is; this camera refuses it.
			node = Find<TreeView>(form, "tvParameters").Nodes.Find("Resolution", true)[0];
			((ParamDefinition)node.Tag).Value = "4CIF";
			// Selecting the node rebuilds the editor from the changed Value, where no combo entry
			// matches 4CIF, so Save sends 4CIF as it is.
			Select(form, "tvParameters", "Resolution");
			Editor<Button>(form).PerformClick();
			Assert.Equal(1, this._shown);
			// After the refusal the form reads the value back from the camera, so D1 replaces
			// 4CIF.
			Assert.Equal("D1", ((ParamDefinition)node.Tag).Value);
		}

		[Fact]
		public void EachParameterTypeGetsItsEditor()
		{
			CameraConfiguration form = this.Open();
			Select(form, "tvParameters", "String");
			TextBox text = Editor<TextBox>(form);
			Assert.Equal("Entrance", text.Text);
			// The limit comes from the string type's maxlen of 16.
			Assert.Equal(16, text.MaxLength);
			Select(form, "tvParameters", "DNSServer1");
			Assert.Equal("192.0.2.53", Editor<TextBox>(form).Text);
			Select(form, "tvParameters", "Enabled");
			Assert.True(Editor<CheckBox>(form).Checked);
			Select(form, "tvParameters", "Resolution");
			Assert.Equal(new[] { "320x240 (QVGA)", "640x480 (VGA)", "1280x720 (HD)", "D1 (720x576)" }, Editor<ComboBox>(form).Items.Cast<string>());
			Assert.Equal("640x480 (VGA)", Editor<ComboBox>(form).SelectedItem);
			Select(form, "tvParameters", "Compression");
			NumericUpDown number = Editor<NumericUpDown>(form);
			// Minimum, Maximum and Value come from the int type's min, max and the stored value.
			Assert.Equal(new decimal[] { 0, 100, 30 }, new[] { number.Minimum, number.Maximum, number.Value });
			Select(form, "tvParameters", "ProdShortName");
			Assert.Equal("Camera stand-in", Editor<Label>(form).Text);
			// A read-only parameter gets a Label and no Save button.
			Assert.Empty(Find<Panel>(form, "pValues").Controls.OfType<Button>());
			Select(form, "tvParameters", "Brand");
			// A group node gets no editor at all.
			Assert.Empty(Find<Panel>(form, "pValues").Controls);
		}

		[Fact]
		public void SavingAParameterSendsItAndShowsTheNewValue()
		{
			CameraConfiguration form = this.Open();
			TreeNode node = Select(form, "tvParameters", "String");
			Editor<TextBox>(form).Text = "Exit";
			Editor<Button>(form).PerformClick();
			Assert.Equal("Overlay text (Exit)", node.Text);
			Assert.Equal("Image.I0.Text.String=Exit", this.Request("param.cgi?action=list&group=Image.I0.Text.String"));
			Assert.Equal(0, this._shown);
		}

		[Fact]
		public void ARefusedSaveShowsTheErrorAndReadsTheValueBack()
		{
			// %3D is an encoded "=", so the list reply becomes Image.I0.Text.String=Zone=A, and
			// reading it back has to keep everything after the first "=" to get Zone=A.
			this.Request("param.cgi?action=update&Image.I0.Text.String=Zone%3DA");
			CameraConfiguration form = this.Open();
			TreeNode node = Select(form, "tvParameters", "String");
			// Setting Text in code is not cut by MaxLength, so all 19 characters reach the camera,
			// which refuses more than 16.
			Editor<TextBox>(form).Text = "longer than sixteen";
			Editor<Button>(form).PerformClick();
			Assert.Equal(1, this._shown);
			Assert.Equal("Zone=A", ((ParamDefinition)node.Tag).Value);
			Assert.Equal("Overlay text (Zone=A)", node.Text);
			// With the camera gone, the read-back fails too and shows its own error.
			this._camera.Stop();
			Editor<Button>(form).PerformClick();
			// Both the Save and the read-back fail, adding two boxes to the earlier one.
			Assert.Equal(3, this._shown);
		}

		[Fact]
		public void ThePtzTabListsTheCommandsThatHaveAClass()
		{
			CameraConfiguration form = this.Open();
			Find<TabControl>(form, "tcConfig").SelectedIndex = 1;
			// The camera also lists center, areazoom and header lines such as camera and info, but
			// those have no class, so 17 nodes remain in the camera's order.
			Assert.Equal(new[] { "pan", "tilt", "zoom", "focus", "iris", "rpan", "rtilt", "rzoom", "rfocus", "riris", "rbrightness", "speed", "move", "ircutfilter", "gotoserverpresetname", "gotoserverpresetno", "gotodevicepreset" },
				Find<TreeView>(form, "tvPTZ").Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.Equal(0, this._shown);
		}

		[Fact]
		public void AnErrorReplyToThePtzListKeepsTheOldList()
		{
			CameraConfiguration form = this.Open();
			TabControl tabs = Find<TabControl>(form, "tcConfig");
			tabs.SelectedIndex = 1;
			tabs.SelectedIndex = 0;
			Select(form, "tvParameters", "Enabled");
			Editor<CheckBox>(form).Checked = false;
			// Saving PTZ.Enabled unchecked makes the camera answer the next PTZ list request with
			// an error line.
			Editor<Button>(form).PerformClick();
			tabs.SelectedIndex = 1;
			Assert.Equal(1, this._shown);
			// The error shows one box, and the 17 nodes from the first visit stay.
			Assert.Equal(17, Find<TreeView>(form, "tvPTZ").Nodes.Count);
		}

		[Fact]
		public void ExecuteSendsTheCommandAndShowsARefusal()
		{
			CameraConfiguration form = this.Open();
			Find<TabControl>(form, "tcConfig").SelectedIndex = 1;
			Select(form, "tvPTZ", "pan");
			Editor<NumericUpDown>(form).Value = 90;
			Editor<Button>(form).PerformClick();
			Select(form, "tvPTZ", "move");
			// The move entries come in the order of the camera's braced list.
			Assert.Equal("home", Editor<ComboBox>(form).Items[0]);
			Editor<ComboBox>(form).SelectedItem = "upleft";
			Editor<Button>(form).PerformClick();
			Assert.Equal("90", this._camera.Ptz["pan"]);
			Assert.Equal("upleft", this._camera.Ptz["move"]);
			Assert.Equal(0, this._shown);
			Select(form, "tvPTZ", "gotoserverpresetname");
			// The preset name is left empty, so the camera replies with an error and the form
			// shows it.
			Editor<Button>(form).PerformClick();
			Assert.Equal(1, this._shown);
		}

		[Fact]
		public void ReloadSettingsRefreshesBothTrees()
		{
			CameraConfiguration form = this.Open();
			TreeView ptz = Find<TreeView>(form, "tvPTZ");
			// The PTZ list is fetched only when its tab is selected or on ReloadSettings.
			Assert.Empty(ptz.Nodes);
			// Changed on the camera directly, so only a reload can show the new value.
			this.Request("param.cgi?action=update&Image.I0.Text.String=Exit");
			form.ReloadSettings();
			Assert.Equal(17, ptz.Nodes.Count);
			Assert.Equal("Overlay text (Exit)", Find<TreeView>(form, "tvParameters").Nodes.Find("String", true)[0].Text);
		}

		[Fact]
		public void ClosingHidesTheWindowSoTheHostCanShowItAgain()
		{
			CameraConfiguration form = this.Open();
			form.Close();
			// Close hides the form instead of disposing it, and a second Show keeps the tree
			// already loaded.
			Assert.False(form.IsDisposed);
			Assert.False(form.Visible);
			form.Show();
			Assert.True(form.Visible);
			Assert.Equal(4, Find<TreeView>(form, "tvParameters").Nodes.Count);
		}
	}
}
