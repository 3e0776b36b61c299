/*
 * Holds one camera parameter parsed from an XML parameter element: its names, value, read-only
 * flag and the type details its editor needs (string length, bool strings, int range, enum
 * entries). CreateEditor fills a container with controls matching DataType plus a Save button. A
 * Save click reads the named control back into the value and invokes OnSave, which the owner uses
 * to send the change. The owner sets Node and FullPath after construction so a save can address
 * the camera and relabel the tree node.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using VAPIXProtocol.Properties;

namespace VAPIXProtocol
{
	public class ParamDefinition
	{
		/// <summary>
		/// The save handlers write this field directly, so they are not subject to the ReadOnly
		/// check in the Value setter.
		/// </summary>
		private string _value = "";

		/// <summary>
		/// Pairs of raw value (Key) and display text (Value); the display text falls back to the
		/// raw value when no niceValue is given. Null unless the type is enum.
		/// </summary>
		public List<KeyValuePair<string, string>> AllowedValues { get; set; }

		public string DataType { get; set; }

		public string FalseValue { get; set; }

		public string FullPath { get; set; }

		/// <summary>
		/// Zero means no limit; the text box gets a MaxLength only when this is positive.
		/// </summary>
		public int MaxLen { get; set; }

		/// <summary>
		/// int.MaxValue, or int.MinValue for MinValue, when the type gives no bound.
		/// </summary>
		public int MaxValue { get; set; }

		public int MinValue { get; set; }

		public string Name { get; private set; }

		/// <summary>
		/// A single delegate field, invoked with this definition after any Save click.
		/// </summary>
		public SaveParameter OnSave;

		public TreeNode Node { get; set; }

		public string NiceName { get; private set; }

		public bool ReadOnly { get; set; }

		public string TrueValue { get; set; }

		/// <summary>
		/// Writes are ignored while ReadOnly is true; reads always return the stored value.
		/// </summary>
		public string Value
		{
			get
			{
				return this._value;
			}
			set
			{
				if (!this.ReadOnly)
				{
					this._value = value;
				}
			}
		}

		/// <summary>
		/// niceName falls back to name. Only child elements named type are examined, and any
		/// non-empty readonly attribute sets ReadOnly whatever its text. Each element inside type
		/// overwrites DataType, so with several the last one wins. A non-numeric maxlen, min or max
		/// makes int.Parse throw out of the constructor.
		/// </summary>
		public ParamDefinition(XmlElement elm)
		{
			this.Name = elm.GetAttribute("name");
			this.NiceName = (string.IsNullOrEmpty(elm.GetAttribute("niceName")) ? this.Name : elm.GetAttribute("niceName"));
			this._value = elm.GetAttribute("value");
			foreach (XmlElement childNode in elm.ChildNodes)
			{
				if (string.Compare(childNode.Name, "type", true) != 0)
				{
					continue;
				}
				string readOnly = childNode.GetAttribute("readonly");
				if (!string.IsNullOrEmpty(readOnly))
				{
					this.ReadOnly = true;
				}
				foreach (XmlElement typeElement in childNode.ChildNodes)
				{
					this.DataType = typeElement.Name;
					if (string.Compare(typeElement.Name, "string", true) == 0)
					{
						string maxLen = typeElement.GetAttribute("maxlen");
						if (string.IsNullOrEmpty(maxLen))
						{
							this.MaxLen = 0;
						}
						else
						{
							this.MaxLen = int.Parse(maxLen);
						}
					}
					else if (string.Compare(typeElement.Name, "bool", true) == 0)
					{
						this.TrueValue = typeElement.GetAttribute("true");
						this.FalseValue = typeElement.GetAttribute("false");
					}
					else if (string.Compare(typeElement.Name, "int", true) == 0)
					{
						string max = typeElement.GetAttribute("max");
						if (string.IsNullOrEmpty(max))
						{
							this.MaxValue = int.MaxValue;
						}
						else
						{
							this.MaxValue = int.Parse(max);
						}
						string min = typeElement.GetAttribute("min");
						if (string.IsNullOrEmpty(min))
						{
							this.MinValue = int.MinValue;
						}
						else
						{
							this.MinValue = int.Parse(min);
						}
					}
					else if (string.Compare(typeElement.Name, "enum", true) == 0)
					{
						this.AllowedValues = new List<KeyValuePair<string, string>>();
						XmlNodeList childNodes = typeElement.ChildNodes;
						for (int i = 0; i < childNodes.Count; i++)
						{
							XmlElement entry = (XmlElement)childNodes[i];
							if (string.Compare(entry.Name, "entry", true) != 0)
							{
								continue;
							}
							this.AllowedValues.Add(new KeyValuePair<string, string>(entry.GetAttribute("value"), (string.IsNullOrEmpty(entry.GetAttribute("niceValue")) ? entry.GetAttribute("value") : entry.GetAttribute("niceValue"))));
						}
					}
				}
			}
		}

		/// <summary>
		/// The caller empties the container first. Writable definitions get a Save button plus one
		/// editor chosen by DataType; a DataType no branch names gets only the button. Read-only
		/// ones get just a bold label with the value. Controls get fixed names (txtValue, cbValue,
		/// udValue) because the Save handlers find them by name among the button's siblings.
		/// </summary>
		public void CreateEditor(Control container)
		{
			if (!this.ReadOnly)
			{
				Button button = new Button()
				{
					Text = UIResources.BTN_SAVE
				};
				container.Controls.Add(button);
				// 16 pixels from the right edge and centred: in the 100-high panel a 23-high
				// button gets Top = (100 - 23) / 2 = 38.
				button.Left = container.Width - (button.Width + 16);
				button.Top = (container.Height - button.Height) / 2;
				button.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
				if (string.Compare(this.DataType, "string", true) == 0)
				{
					button.Click += new EventHandler(this.SaveTextClick);
					Label label = new Label()
					{
						AutoSize = true,
						Font = new Font("Arial", 9f, FontStyle.Bold),
						Text = UIResources.LAB_VALUE
					};
					container.Controls.Add(label);
					label.Left = 16;
					label.Top = (container.Height - label.Height) / 2;
					TextBox textBox = new TextBox()
					{
						Text = this._value,
						Name = "txtValue"
					};
					if (this.MaxLen > 0)
					{
						textBox.MaxLength = this.MaxLen;
					}
					container.Controls.Add(textBox);
					// 30% of the container at build time, e.g. 0.3 × 504 = 151 pixels; the anchor
					// then stretches it with the panel.
					textBox.Width = (int)(container.Width * 0.3);
					textBox.Text = this._value;
					textBox.Left = label.Right + 4;
					textBox.Top = (container.Height - textBox.Height) / 2;
					textBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
				}
				else if (string.Compare(this.DataType, "ip", true) == 0)
				{
					// Same layout as the string editor but with no length limit; the address is
					// checked only on save.
					button.Click += new EventHandler(this.SaveIPTextClick);
					Label label = new Label()
					{
						AutoSize = true,
						Font = new Font("Arial", 9f, FontStyle.Bold),
						Text = UIResources.LAB_VALUE
					};
					container.Controls.Add(label);
					label.Left = 16;
					label.Top = (container.Height - label.Height) / 2;
					TextBox textBox = new TextBox()
					{
						Text = this._value,
						Name = "txtValue"
					};
					container.Controls.Add(textBox);
					textBox.Width = (int)(container.Width * 0.3);
					textBox.Text = this._value;
					textBox.Left = label.Right + 4;
					textBox.Top = (container.Height - textBox.Height) / 2;
					textBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
				}
				else if (string.Compare(this.DataType, "bool", true) == 0)
				{
					button.Click += new EventHandler(this.SaveBoolClick);
					CheckBox checkBox = new CheckBox()
					{
						AutoSize = true,
						Font = new Font("Arial", 9f, FontStyle.Bold),
						Text = this.NiceName,
						Name = "cbValue",
						Left = 16
					};
					container.Controls.Add(checkBox);
					checkBox.Top = (container.Height - checkBox.Height) / 2;
					// Ticked only when the value equals TrueValue exactly; any other text shows
					// unticked.
					checkBox.Checked = this._value == this.TrueValue;
				}
				else if (string.Compare(this.DataType, "enum", true) == 0)
				{
					button.Click += new EventHandler(this.SaveEnumClick);
					Label label = new Label()
					{
						AutoSize = true,
						Font = new Font("Arial", 9f, FontStyle.Bold),
						Text = UIResources.LAB_VALUE
					};
					container.Controls.Add(label);
					label.Left = 16;
					label.Top = (container.Height - label.Height) / 2;
					ComboBox comboBox = new ComboBox()
					{
						Name = "cbValue",
						DropDownStyle = ComboBoxStyle.DropDownList
					};
					// Items show display text, and the item whose raw value equals the current
					// value is selected; if none matches, nothing is selected.
					foreach (KeyValuePair<string, string> allowedValue in this.AllowedValues)
					{
						comboBox.Items.Add(allowedValue.Value);
						if (allowedValue.Key != this._value)
						{
							continue;
						}
						comboBox.SelectedItem = allowedValue.Value;
					}
					container.Controls.Add(comboBox);
					comboBox.Left = label.Right + 4;
					comboBox.Width = (int)(container.Width * 0.3);
					comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
					comboBox.Top = (container.Height - comboBox.Height) / 2;
				}
				else if (string.Compare(this.DataType, "int", true) == 0)
				{
					button.Click += new EventHandler(this.SaveIntClick);
					Label label = new Label()
					{
						AutoSize = true,
						Font = new Font("Arial", 9f, FontStyle.Bold),
						Text = UIResources.LAB_VALUE
					};
					container.Controls.Add(label);
					label.Left = 16;
					label.Top = (container.Height - label.Height) / 2;
					NumericUpDown numericUpDown = new NumericUpDown()
					{
						Name = "udValue",
						Minimum = this.MinValue,
						Maximum = this.MaxValue
					};
					try
					{
						// A non-numeric value or one outside the range throws, and the editor
						// starts at Minimum instead.
						numericUpDown.Value = Convert.ToDecimal(this._value);
					}
					catch
					{
						numericUpDown.Value = numericUpDown.Minimum;
					}
					container.Controls.Add(numericUpDown);
					numericUpDown.Left = label.Right + 4;
					numericUpDown.Width = 100;
					numericUpDown.Top = (container.Height - numericUpDown.Height) / 2;
					// Shows the bounds, e.g. "(0, 100)"; an unbounded int shows the full int
					// range.
					Label rangeLabel = new Label()
					{
						AutoSize = true,
						Text = string.Concat("(", this.MinValue.ToString(), ", ", this.MaxValue.ToString(), ")")
					};
					container.Controls.Add(rangeLabel);
					rangeLabel.Left = numericUpDown.Right + 4;
					rangeLabel.Top = (container.Height - rangeLabel.Height) / 2;
				}
			}
			else
			{
				Label label = new Label()
				{
					AutoSize = true,
					Font = new Font("Arial", 9f, FontStyle.Bold),
					Text = this._value
				};
				container.Controls.Add(label);
				label.Left = 16;
				label.Top = (container.Height - label.Height) / 2;
			}
		}

		/// <summary>
		/// The enum combo box shares the name cbValue but is skipped by the type check, so only the
		/// checkbox is read.
		/// </summary>
		private void SaveBoolClick(object sender, EventArgs e)
		{
			Button button = sender as Button;
			if (button != null)
			{
				foreach (Control control in button.Parent.Controls)
				{
					CheckBox checkBox = control as CheckBox;
					if (checkBox == null || checkBox.Name != "cbValue")
					{
						continue;
					}
					if (checkBox.Checked)
					{
						this._value = this.TrueValue;
					}
					else
					{
						this._value = this.FalseValue;
					}
				}
				if (this.OnSave != null)
				{
					this.OnSave(this);
				}
			}
		}

		private void SaveEnumClick(object sender, EventArgs e)
		{
			Button button = sender as Button;
			if (button != null)
			{
				foreach (Control control in button.Parent.Controls)
				{
					ComboBox comboBox = control as ComboBox;
					if (comboBox == null || comboBox.Name != "cbValue")
					{
						continue;
					}
					foreach (KeyValuePair<string, string> allowedValue in this.AllowedValues)
					{
						// Matching is by display text, so the first entry with that text supplies
						// the raw value. With nothing selected, none matches.
						if (allowedValue.Value != comboBox.SelectedItem?.ToString())
						{
							continue;
						}
						this._value = allowedValue.Key;
						break;
					}
				}
				if (this.OnSave != null)
				{
					this.OnSave(this);
				}
			}
		}

		/// <summary>
		/// Stored as decimal text; with the default zero decimal places, 42 gives "42".
		/// </summary>
		private void SaveIntClick(object sender, EventArgs e)
		{
			Button button = sender as Button;
			if (button != null)
			{
				foreach (Control control in button.Parent.Controls)
				{
					NumericUpDown numericUpDown = control as NumericUpDown;
					if (numericUpDown == null || numericUpDown.Name != "udValue")
					{
						continue;
					}
					this._value = numericUpDown.Value.ToString();
				}
				if (this.OnSave != null)
				{
					this.OnSave(this);
				}
			}
		}

		/// <summary>
		/// Text that IPAddress cannot parse is skipped, leaving the previous value, yet OnSave
		/// still fires.
		/// </summary>
		private void SaveIPTextClick(object sender, EventArgs e)
		{
			Button button = sender as Button;
			if (button != null)
			{
				foreach (Control control in button.Parent.Controls)
				{
					TextBox textBox = control as TextBox;
					if (textBox == null || textBox.Name != "txtValue" || !IPAddress.TryParse(textBox.Text, out IPAddress _))
					{
						continue;
					}
					this._value = textBox.Text;
				}
				if (this.OnSave != null)
				{
					this.OnSave(this);
				}
			}
		}

		/// <summary>
		/// The text is taken as is, empty text included; MaxLength has already limited it while
		/// typing.
		/// </summary>
		private void SaveTextClick(object sender, EventArgs e)
		{
			Button button = sender as Button;
			if (button != null)
			{
				foreach (Control control in button.Parent.Controls)
				{
					TextBox textBox = control as TextBox;
					if (textBox == null || textBox.Name != "txtValue")
					{
						continue;
					}
					this._value = textBox.Text;
				}
				if (this.OnSave != null)
				{
					this.OnSave(this);
				}
			}
		}
	}
}
