/*
 * Shows a set of partitions as large icons in three groups, with a property grid beside them, and
 * lets the user start a normal or a formatted scan of one partition. initialiZePartitions fills
 * the list from a PartitionInfo array and then calls the Resize handler, which places a green Scan
 * button and a tomato Formatted Scan button under every item. Those buttons are disposed and
 * rebuilt on resize, scroll and key events, and are kept in two lists in the same order as the
 * list items. A button click, the right-click Scan entry or a double-click takes an item's text,
 * parses the drive letter out of it and raises one of the two events with the matching
 * PartitionInfo. Item order, button order and the letter inside each item's text therefore have to
 * stay in step.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Common;
using TORTEZA.FileSystemItems;
using TORTEZA.FileSystemUIComponent.Properties;
using System.Collections.Generic;

namespace TORTEZA.FileSystemUIComponent.View
{
	public class PartitionViewUsrCntrl : UserControl
	{
		/// <summary>
		/// Item under the cursor at the last mouse click, or null when that click hit empty space;
		/// the Scan menu entry and double-click read its text.
		/// </summary>
		private System.Windows.Forms.ListViewItem m_Item;
		/// <summary>
		/// Large icons for the list: index 0 for drive C:, 1 for other fixed drives, 2 for
		/// removable media and 3 for network drives. initialiZePartitions picks images by these
		/// indices.
		/// </summary>
		public ImageList f_ImgList = null;
		/// <summary>
		/// The array from the last initialiZePartitions call; getSinglePartition searches it by
		/// drive letter.
		/// </summary>
		public PartitionInfo[] m_PartInfo = null;
		internal List<string> m_ObjPropList = null;
		private System.Windows.Forms.PropertyGrid m_objPropertyGrid = null;
		private System.Windows.Forms.Button m_ObjBtn = null;
		/// <summary>
		/// Set to true for the length of an initialiZePartitions call; its finally block resets it
		/// even when that call throws.
		/// </summary>
		private bool m_blCurrentProcess = false;
		/// <summary>
		/// Scan buttons, one per list item in driveLstView.Items order; getDriveText maps a
		/// button's index i straight to Items[i].
		/// </summary>
		List<Button> m_listButton = null;
		/// <summary>
		/// Formatted Scan buttons, kept parallel to driveLstView.Items in the same way and read by
		/// getFromattedDriveText.
		/// </summary>
		List<Button> m_FormateddScanButtonList = null;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel topPanel;
		private System.Windows.Forms.TableLayoutPanel tblPartitionView;
		private System.Windows.Forms.Panel pnlPropertyView;
		private DriveLstView driveLstView;

		public delegate void GetPartitionForScan(PartitionInfo p_PartInfo);
		/// <summary>
		/// Raised by the Scan button, the Scan menu entry and double-click; the argument is null
		/// when no partition in m_PartInfo has the parsed letter.
		/// </summary>
		public event GetPartitionForScan eGetPartitionForScan = null;

		public delegate void GetPartitionFormattedScan(PartitionInfo p_PartInfo);
		/// <summary>
		/// Raised by the Formatted Scan button, with the same null case.
		/// </summary>
		public event GetPartitionFormattedScan eGetPartitionFormattedScan = null;

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		public PartitionViewUsrCntrl()
		{
			// InitializeComponent has to run first, because the next calls use pnlPropertyView and
			// driveLstView, which it creates.
			InitializeComponent();
			m_objPropertyGrid = new PropertyGrid();
			setPropertyGridView();

			fillImageList();

			m_ObjPropList = new List<string>();
			addPropList();
			m_listButton = new List<Button>();
			m_FormateddScanButtonList = new List<Button>();
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// Adds the Win32 extended style WS_EX_COMPOSITED, so the window and its child
				// windows, including the overlay buttons, are painted together double-buffered.
				cp.ExStyle |= 0x02000000;
				return cp;
			}
		}

		/// <summary>
		/// Packs two 16-bit values into one int, low word first. For example, (190, 190) gives
		/// 0x00BE00BE, which is 12452030. The low part goes through ushort so that a negative value
		/// cannot set the high bits.
		/// </summary>
		public int MakeLong(short lowPart, short highPart)
		{
			return (int)(((ushort)lowPart) | (uint)(highPart << 16));
		}

		/// <summary>
		/// Sends LVM_SETICONSPACING, 0x1000 + 53 = 0x1035, whose lParam holds the horizontal
		/// spacing in the low word and the vertical spacing in the high word. With 190 and 190 the
		/// icons sit on a 190 px grid, and a button placed at Y + 145 with a height of 23 ends at
		/// 168, inside that cell.
		/// </summary>
		public void ListViewItem_SetSpacing(ListView listview, short leftPadding, short topPadding)
		{
			try
			{
				const int LVM_FIRST = 0x1000;
				const int LVM_SETICONSPACING = LVM_FIRST + 53;

				SendMessage(listview.Handle, LVM_SETICONSPACING, IntPtr.Zero,
					(IntPtr)MakeLong(leftPadding, topPadding));
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}
		private void setPropertyGridView()
		{
			try
			{
				// The grid fills the right-hand panel of the table layout.
				m_objPropertyGrid.Dock = DockStyle.Fill;
				this.pnlPropertyView.Controls.Add(m_objPropertyGrid);
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}
		void ActiveControl_MouseClick(object sender, MouseEventArgs e)
		{
		}
		/// <summary>
		/// Rebuilds the whole list from p_ObjPartInfo, selects and shows the first hard-disk item
		/// when there is one, and then recreates the overlay buttons for every item.
		/// </summary>
		public void initialiZePartitions(PartitionInfo[] p_ObjPartInfo)
		{
			try
			{
				m_blCurrentProcess = true;
				// The old buttons are disposed while the lists still reference them; the lists are
				// emptied only afterwards.
				releaseButtonList();
				m_listButton.Clear();
				m_FormateddScanButtonList.Clear();
				driveLstView.Clear();
				// With null input the count is logged as zero, but the foreach below then throws,
				// and the catch logs it, leaving only the three empty groups.
				if (p_ObjPartInfo != null)
				{
					Common.LogFile.Error("Count :" + p_ObjPartInfo.Length);
				}
				else
				{
					Common.LogFile.Error("Count : is Zero");
				}
				m_PartInfo = p_ObjPartInfo;
				// The order of these groups is relied on by index: 0 for hard disks, 1 for
				// removable storage and 2 for network.
				driveLstView.Groups.Add(new ListViewGroup("Hard Disk Drives", HorizontalAlignment.Left));
				driveLstView.Groups.Add(new ListViewGroup("Devices With Removable Storage", HorizontalAlignment.Left));
				driveLstView.Groups.Add(new ListViewGroup("Network Location", HorizontalAlignment.Left));

				ListViewGroup f_ObjListViewGroup = null;
				foreach (PartitionInfo objPartition in p_ObjPartInfo)
				{
					LogPartitionInfo(objPartition);
					// Only fixed and solid-state media not labelled "System Reserved" come here.
					// Any media type not matched by one of the three branches gets no item at all.
					if ((string.Equals(objPartition.DeviceMediaType, "Fixed hard disk media") || string.Equals(objPartition.DeviceMediaType, "Solid State Drive")) && !string.Equals(objPartition.PartitionLabel, "System Reserved"))
					{
						f_ObjListViewGroup = driveLstView.Groups[0];
						System.Windows.Forms.ListViewItem lstViewItem = null;
						// C: gets image 0 and any other letter gets image 1; a fixed partition
						// with no letter is skipped, since the letter is the only key
						// getSinglePartition can look up.
						if (!string.IsNullOrEmpty(objPartition.PartitionLetter) && objPartition.PartitionLetter.ToUpper() == "C:")
						{
							lstViewItem = new ListViewItem(objPartition.PartitionLabel + " (" + objPartition.PartitionLetter + ")", 0, f_ObjListViewGroup);
							lstViewItem.ToolTipText = "Right-click a partition to scan";
						}
						else if (!string.IsNullOrEmpty(objPartition.PartitionLetter))
						{
							lstViewItem = new ListViewItem(objPartition.PartitionLabel + " (" + objPartition.PartitionLetter + ")", 1, f_ObjListViewGroup);
							lstViewItem.ToolTipText = "Right-click a partition to scan";
						}
						else
						{
							continue;
						}
						if (string.Equals(objPartition.PartitionLabelWMI, "Lost-Partition"))
						{
							lstViewItem.ForeColor = Color.Red;
						}
						driveLstView.Items.Add(lstViewItem);
						// The buttons made here last only for this pass: driveLstView_Resize at
						// the end of the method disposes them and rebuilds both lists from every
						// item.
						ListViewItem_SetSpacing(driveLstView, 190, 190);
						AddButtonToListView(lstViewItem);
						SetFormattedScanButtonStyle(lstViewItem);
					}
					else if (string.Equals(objPartition.DeviceMediaType, "Removable Media") || string.Equals(objPartition.DeviceMediaType, "External hard disk media"))
					{
						f_ObjListViewGroup = driveLstView.Groups[1];
						ListViewItem f_Item = null;
						// Removable items are always added with image 2. The two fallbacks below
						// carry no letter in their text, so getSinglePartition returns null for
						// them.
						if (!string.IsNullOrEmpty(objPartition.PartitionLetter))
						{
							f_Item = new ListViewItem(objPartition.PartitionLabel + " (" + objPartition.PartitionLetter + ")", 2, f_ObjListViewGroup);
							f_Item.ToolTipText = "Right-click a partition to scan";
						}
						else if (!string.IsNullOrEmpty(objPartition.PartitionLabel))
						{
							f_Item = new ListViewItem("Partition  (" + objPartition.PartitionLetter + ")", 2, f_ObjListViewGroup);
							f_Item.ToolTipText = "Right-click a partition to scan";
						}
						else
						{
							f_Item = new ListViewItem("Partition", 2, f_ObjListViewGroup);
							f_Item.ToolTipText = "Right-click a partition to scan";
						}
						driveLstView.Items.Add(f_Item);
						ListViewItem_SetSpacing(driveLstView, 190, 190);
						AddButtonToListView(f_Item);
						SetFormattedScanButtonStyle(f_Item);
					}
					else if (string.Equals(objPartition.DeviceMediaType, "Network Media"))
					{
						// Network items are added only when they have a letter, use image 3 and
						// get no tooltip. They get no buttons here, but the rebuild at the end
						// gives them buttons too.
						f_ObjListViewGroup = driveLstView.Groups[2];
						if (!string.IsNullOrEmpty(objPartition.PartitionLetter))
						{
							driveLstView.Items.Add(new ListViewItem(objPartition.PartitionLabel + " (" + objPartition.PartitionLetter + ")", 3, f_ObjListViewGroup));
						}
					}
				}
				driveLstView.View = System.Windows.Forms.View.LargeIcon;
				// Selects the first hard-disk item and shows its details, when there is one; the
				// refresh and button rebuild below run either way.
				if (driveLstView.Groups[0].Items.Count > 0)
				{
					driveLstView.Groups[0].Items[0].Selected = true;
					showPartitionProperties(driveLstView.Groups[0].Items[0].Text);
				}
				driveLstView.Refresh();
				// Called with null arguments only to rebuild both button lists from all items, so
				// their indices match driveLstView.Items.
				driveLstView_Resize(null, null);
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
			finally
			{
				m_blCurrentProcess = false;
			}
		}

		/// <summary>
		/// Writes each non-empty field to the log, one line per field.
		/// </summary>
		private void LogPartitionInfo(PartitionInfo info)
		{
			try
			{
				if (!string.IsNullOrEmpty(info.DeviceMediaType))
				{
					Common.LogFile.Error("Media Type :" + info.DeviceMediaType);
				}
				if (!string.IsNullOrEmpty(info.PartitionLabel))
				{
					Common.LogFile.Error("PartitionLabel :" + info.PartitionLabel);
				}
				if (!string.IsNullOrEmpty(info.PartitionLabelWMI))
				{
					Common.LogFile.Error("PartitionLabelWMI :" + info.PartitionLabelWMI);
				}
				if (!string.IsNullOrEmpty(info.PartitionLetter))
				{
					Common.LogFile.Error("PartitionLetter :" + info.PartitionLetter);
				}
				if (!string.IsNullOrEmpty(info.DeviceModel))
				{
					Common.LogFile.Error("DeviceModel :" + info.DeviceModel);
				}
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// Places a Scan button just under the item's icon. For an item at (100, 20) with
		/// driveLstView.position 0, the button sits at (80, 165) and is 50 px wide, so it spans x
		/// 80 to 130, where the Formatted Scan button begins.
		/// </summary>
		internal void AddButtonToListView(System.Windows.Forms.ListViewItem f_Item)
		{
			try
			{
				Point p = f_Item.Position;
				Button btn = new Button();
				btn.Location = new Point(p.X - 20, p.Y + 145 - driveLstView.position);
				btn.Text = "Scan";
				btn.FlatStyle = FlatStyle.Flat;
				btn.Font = new Font(btn.Font, FontStyle.Bold);
				btn.BackColor = System.Drawing.Color.Green;
				btn.ForeColor = System.Drawing.Color.White;
				btn.Size = new System.Drawing.Size(50, 23);
				btn.Click += new System.EventHandler(btn_Click);
				driveLstView.Controls.Add(btn);
				btn.BringToFront();
				m_listButton.Add(btn);
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}
		/// <summary>
		/// Places the Formatted Scan button at X + 30, right beside the Scan button, at the same
		/// height and 107 px wide.
		/// </summary>
		private void SetFormattedScanButtonStyle(System.Windows.Forms.ListViewItem f_Item)
		{
			try
			{
				Point p = f_Item.Position;
				Button btn = new Button();
				btn.Location = new Point(p.X + 30, p.Y + 145 - driveLstView.position);
				btn.Text = "Formatted Scan";
				btn.FlatStyle = FlatStyle.Flat;
				btn.Font = new Font(btn.Font, FontStyle.Bold);
				btn.BackColor = System.Drawing.Color.Tomato;
				btn.ForeColor = System.Drawing.Color.White;
				btn.Size = new System.Drawing.Size(107, 23);
				btn.Click += new System.EventHandler(btnFormattedScan_Click);
				driveLstView.Controls.Add(btn);
				btn.BringToFront();
				m_FormateddScanButtonList.Add(btn);
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// Finds the item through the focused Formatted Scan button and raises
		/// eGetPartitionFormattedScan with its partition, or with null.
		/// </summary>
		void btnFormattedScan_Click(object sender, EventArgs e)
		{
			PartitionInfo objPartition = null;
			try
			{
				String strItemText = getFromattedDriveText();

				if (driveLstView.ContextMenuStrip != null && driveLstView.ContextMenuStrip.Items.Count > 0)
				{
					driveLstView.ContextMenuStrip.Items.Clear();
				}

				// The ref call replaces strItemText with the two-character letter it parsed.
				objPartition = getSinglePartition(ref strItemText);
				if (m_ObjBtn != null)
				{
					m_ObjBtn.Dispose();
				}
				if (eGetPartitionFormattedScan != null)
				{
					eGetPartitionFormattedScan(objPartition);
				}
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// The order of the Add calls sets the image indices used in initialiZePartitions; every
		/// image is scaled to 125 by 125.
		/// </summary>
		private void fillImageList()
		{
			try
			{
				f_ImgList = new ImageList();
				f_ImgList.ImageSize = new Size(125, 125);
				f_ImgList.Images.Add(TORTEZA.FileSystemUIComponent.Properties.Resources.CDriveImage);
				f_ImgList.Images.Add(TORTEZA.FileSystemUIComponent.Properties.Resources.DiskDrive);
				f_ImgList.Images.Add(TORTEZA.FileSystemUIComponent.Properties.Resources.removableDisk);
				f_ImgList.Images.Add(TORTEZA.FileSystemUIComponent.Properties.Resources.networkDrive);
				driveLstView.LargeImageList = f_ImgList;
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// Finds the item through the focused Scan button and raises eGetPartitionForScan with its
		/// partition, or with null.
		/// </summary>
		void btn_Click(object sender, EventArgs e)
		{
			PartitionInfo objPartition = null;
			try
			{	

				String strItemText = getDriveText();

				if (driveLstView.ContextMenuStrip != null && driveLstView.ContextMenuStrip.Items.Count > 0)
				{
					driveLstView.ContextMenuStrip.Items.Clear();
				}

				objPartition = getSinglePartition(ref strItemText);
				if (m_ObjBtn != null)
				{
					m_ObjBtn.Dispose();
				}
				if (eGetPartitionForScan != null)
				{
					eGetPartitionForScan(objPartition);
				}
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// Relies on the clicked button holding focus when its Click event fires, and maps the
		/// index of that button to the item with the same index. If no button is focused, it
		/// returns an empty string, which getSinglePartition resolves to null.
		/// </summary>
		private String getDriveText()
		{
			String strItemText = String.Empty;
			try
			{
				for (int i = 0; i < m_listButton.Count; i++)
				{
					if (m_listButton[i].Focused)
					{
						strItemText = driveLstView.Items[i].Text;
					}
				}
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
			return strItemText;
		}

		/// <summary>
		/// Works the same way as getDriveText, but over the Formatted Scan buttons.
		/// </summary>
		private String getFromattedDriveText()
		{
			String strItemText = String.Empty;
			try
			{
				for (int i = 0; i < m_FormateddScanButtonList.Count; i++)
				{
					if (m_FormateddScanButtonList[i].Focused)
					{
						strItemText = driveLstView.Items[i].Text;
					}
				}
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
			return strItemText;
		}

		/// <summary>
		/// Scans the item stored in m_Item by the last click. When m_Item is null, reading its text
		/// throws, the catch logs it, and no event is raised.
		/// </summary>
		private void f_ObjToolStrip_Click(object sender, EventArgs e)
		{
			PartitionInfo objPartition = null;
			try
			{
				String strItemText = m_Item.Text;

				if (driveLstView.ContextMenuStrip != null && driveLstView.ContextMenuStrip.Items.Count > 0)
				{
					driveLstView.ContextMenuStrip.Items.Clear();
				}

				objPartition = getSinglePartition(ref strItemText);
				if (m_ObjBtn != null)
				{
					m_ObjBtn.Dispose();
				}
				if (eGetPartitionForScan != null)
				{
					eGetPartitionForScan(objPartition);
				}
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		private void DriveLstView_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_ObjBtn != null)
				{
					driveLstView.Controls.Remove(m_ObjBtn);
				}
				if (driveLstView.ContextMenuStrip != null && driveLstView.ContextMenuStrip.Items.Count > 0)
				{
					driveLstView.ContextMenuStrip.Items.Clear();
				}
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// Shows the partition matching the item's letter in the grid; a null result leaves the
		/// grid with no object.
		/// </summary>
		private void showPartitionProperties(String p_strVal)
		{
			try
			{
				m_objPropertyGrid.SelectedObject = getSinglePartition(ref p_strVal);
				m_objPropertyGrid.ToolbarVisible = true;
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// Takes the two characters after the last "(" in an item's text and returns the first
		/// entry in m_PartInfo whose letter equals them exactly, case included. For example, "Local
		/// Disk (C:)" has its "(" at index 11, which gives "C:". It returns null when nothing
		/// matches or when the text is too short, after logging the exception.
		/// </summary>
		private PartitionInfo getSinglePartition(ref String p_strVal)
		{
			PartitionInfo objPartition = null;
			try
			{
				// Using the last "(" lets labels that contain their own parentheses work: "My
				// (old) disk (E:)" still gives "E:". Text without "(" yields index 0, and so its
				// first two characters.
				p_strVal = p_strVal.Substring(p_strVal.LastIndexOf("(") + 1, 2);
				foreach (PartitionInfo objItem in m_PartInfo)
				{
					if (!string.IsNullOrEmpty(objItem.PartitionLetter) && objItem.PartitionLetter == p_strVal)
					{
						objPartition = objItem;
						break;
					}
				}
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
			return objPartition;
		}
		private void addPropList()
		{
			// The names are added in this order; "DeviceModel" appears twice, so the list holds 11
			// entries.
			m_ObjPropList.Add("FileSystemType");
			m_ObjPropList.Add("DeviceModel");
			m_ObjPropList.Add("DeviceMediaType");
			m_ObjPropList.Add("DeviceModel");
			m_ObjPropList.Add("DeviceSize");
			m_ObjPropList.Add("FreeSpace");
			m_ObjPropList.Add("TotalSpace");
			m_ObjPropList.Add("BytesPerCluster");
			m_ObjPropList.Add("BytesPerSectors");
			m_ObjPropList.Add("SectorsPerCluster");
			m_ObjPropList.Add("PartitionLetter");
		}
		/// <summary>
		/// Disposes every overlay button and its font but leaves both lists untouched; callers
		/// empty them afterwards.
		/// </summary>
		void releaseButtonList()
		{
			try
			{
				// Each button's bold font is released with it.
				for (int i = 0; i < m_listButton.Count; i++)
				{
					// The font is read before the button is disposed so it can still be reached
					// after that.
					Font objFont = m_listButton[i].Font;
					m_listButton[i].Dispose();
					objFont.Dispose();
				}
				for (int i = 0; i < m_FormateddScanButtonList.Count; i++)
				{
					Font objFont = m_FormateddScanButtonList[i].Font;
					m_FormateddScanButtonList[i].Dispose();
					objFont.Dispose();
				}
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}
		/// <summary>
		/// Item positions can change when the view reflows, so the buttons are rebuilt from the
		/// current positions.
		/// </summary>
		private void driveLstView_Resize(object sender, EventArgs e)
		{
			try
			{
				releaseButtonList();
				SetButtonStyle();
				SetFormattedScanButtonStyle();
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}
		/// <summary>
		/// Reuses the Scan menu path, so the partition scanned is the one in m_Item, set by the
		/// click that comes before the double-click.
		/// </summary>
		private void driveLstView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			try
			{
				f_ObjToolStrip_Click(sender, e);
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// Empties the Scan menu whenever the pointer moves over the list, so a menu built on a
		/// right-click keeps its entry only until the next move.
		/// </summary>
		private void driveLstView_MouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				if (driveLstView.ContextMenuStrip != null && driveLstView.ContextMenuStrip.Items.Count > 0)
				{
					driveLstView.ContextMenuStrip.Items.Clear();
				}
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}
		private void driveLstView_MouseClick(object sender, MouseEventArgs e)
		{
			try
			{
				if (m_ObjBtn != null)
				{
					driveLstView.Controls.Remove(m_ObjBtn);
				}
				// GetItemAt returns null when no item lies under the point.
				m_Item = driveLstView.GetItemAt(e.X, e.Y);

				if (driveLstView.ContextMenuStrip != null && driveLstView.ContextMenuStrip.Items.Count > 0)
				{
					driveLstView.ContextMenuStrip.Items.Clear();
				}

				if (e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					// A new menu is built on each right-click, holding the single Scan entry that
					// scans m_Item; the one before it is released.
					if (driveLstView.ContextMenuStrip != null)
					{
						driveLstView.ContextMenuStrip.Dispose();
					}
					ContextMenuStrip objContextMenu = new ContextMenuStrip();
					ToolStripMenuItem f_ObjToolStrip = new ToolStripMenuItem("Scan");
					f_ObjToolStrip.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.scan;
					f_ObjToolStrip.Click += new EventHandler(f_ObjToolStrip_Click);
					driveLstView.ContextMenuStrip = objContextMenu;
					driveLstView.ContextMenuStrip.Items.Add(f_ObjToolStrip);
				}

				// Runs for both left and right clicks, so any click on an item updates the
				// property grid.
				showPartitionProperties(m_Item.Text);
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// Scrolling moves the items, so the buttons are rebuilt at their new positions.
		/// </summary>
		private void driveLstView_Scroll(object sender, ScrollEventArgs e)
		{
			try
			{
				releaseButtonList();
				SetButtonStyle();
				SetFormattedScanButtonStyle();
				// Processes pending window messages so that the removed and the new buttons are
				// painted before the handler returns.
				Application.DoEvents();
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// Clears m_listButton and adds one Scan button per item in Items order. The old buttons
		/// must already be disposed by releaseButtonList, because this method drops its only
		/// references to them.
		/// </summary>
		private void SetButtonStyle()
		{
			try
			{
				m_listButton.Clear();
				foreach (ListViewItem objItem in driveLstView.Items)
				{
					Point p = objItem.Position;
					Button btn = new Button();
					btn.Location = new Point(p.X - 20, p.Y + 145 - driveLstView.position);
					btn.Text = "Scan";
					btn.FlatStyle = FlatStyle.Flat;
					btn.Font = new Font(btn.Font, FontStyle.Bold);
					btn.BackColor = System.Drawing.Color.Green;
					btn.ForeColor = System.Drawing.Color.White;
					btn.Size = new System.Drawing.Size(50, 23);
					btn.Click += new System.EventHandler(btn_Click);
					driveLstView.Controls.Add(btn);
					btn.BringToFront();
					m_listButton.Add(btn);
				}
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// The same as SetButtonStyle, for the Formatted Scan list and with the geometry of the
		/// other overload.
		/// </summary>
		private void SetFormattedScanButtonStyle()
		{
			try
			{
				m_FormateddScanButtonList.Clear();
				foreach (ListViewItem objItem in driveLstView.Items)
				{
					Point p = objItem.Position;
					Button btn = new Button();
					btn.Location = new Point(p.X + 30, p.Y + 145 - driveLstView.position);
					btn.Text = "Formatted Scan";
					btn.FlatStyle = FlatStyle.Flat;
					btn.Font = new Font(btn.Font, FontStyle.Bold);
					btn.BackColor = System.Drawing.Color.Tomato;
					btn.ForeColor = System.Drawing.Color.White;
					btn.Size = new Size(107, 23);
					btn.Click += new System.EventHandler(btnFormattedScan_Click);
					driveLstView.Controls.Add(btn);
					btn.BringToFront();
					m_FormateddScanButtonList.Add(btn);
				}
			}
			catch (Exception ex)
			{
				Common.LogFile.Error(ex.Message);
				Common.LogFile.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// Keyboard navigation can scroll the list, so the buttons are rebuilt here. The methods it
		/// calls catch and log their own exceptions.
		/// </summary>
		private void driveLstView_KeyUp(object sender, KeyEventArgs e)
		{
			releaseButtonList();
			SetButtonStyle();
			SetFormattedScanButtonStyle();
			driveLstView.Refresh();
		}

		/// <summary>
		/// The same rebuild as on KeyUp, so the buttons follow the items as soon as a key is
		/// pressed.
		/// </summary>
		private void driveLstView_KeyDown(object sender, KeyEventArgs e)
		{
			releaseButtonList();
			SetButtonStyle();
			SetFormattedScanButtonStyle();
			driveLstView.Refresh();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out a two-column table: the drive list takes about 68% of the width on the left,
		/// and the property panel takes the rest on the right. It also wires the list view events
		/// that rebuild the buttons and handle clicks.
		/// </summary>
		private void InitializeComponent()
		{
			this.topPanel = new System.Windows.Forms.Panel();
			this.tblPartitionView = new System.Windows.Forms.TableLayoutPanel();
			this.pnlPropertyView = new System.Windows.Forms.Panel();
			this.driveLstView = new DriveLstView();
			this.topPanel.SuspendLayout();
			this.tblPartitionView.SuspendLayout();
			this.SuspendLayout();
			// 
			// topPanel
			// 
			this.topPanel.Controls.Add(this.tblPartitionView);
			this.topPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.topPanel.Location = new System.Drawing.Point(0, 0);
			this.topPanel.Name = "topPanel";
			this.topPanel.Size = new System.Drawing.Size(805, 514);
			this.topPanel.TabIndex = 0;
			// 
			// tblPartitionView
			// 
			this.tblPartitionView.ColumnCount = 2;
			this.tblPartitionView.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 68.07453F));
			this.tblPartitionView.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31.92547F));
			this.tblPartitionView.Controls.Add(this.pnlPropertyView, 1, 0);
			this.tblPartitionView.Controls.Add(this.driveLstView, 0, 0);
			this.tblPartitionView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblPartitionView.Location = new System.Drawing.Point(0, 0);
			this.tblPartitionView.Name = "tblPartitionView";
			this.tblPartitionView.RowCount = 1;
			this.tblPartitionView.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblPartitionView.Size = new System.Drawing.Size(805, 514);
			this.tblPartitionView.TabIndex = 0;
			// 
			// pnlPropertyView
			// 
			this.pnlPropertyView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlPropertyView.Location = new System.Drawing.Point(547, 0);
			this.pnlPropertyView.Margin = new System.Windows.Forms.Padding(0);
			this.pnlPropertyView.Name = "pnlPropertyView";
			this.pnlPropertyView.Size = new System.Drawing.Size(258, 514);
			this.pnlPropertyView.TabIndex = 1;
			// 
			// driveLstView
			// 
			this.driveLstView.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.driveLstView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.driveLstView.Location = new System.Drawing.Point(0, 0);
			this.driveLstView.Margin = new System.Windows.Forms.Padding(0);
			this.driveLstView.Name = "driveLstView";
			this.driveLstView.Size = new System.Drawing.Size(547, 514);
			this.driveLstView.TabIndex = 2;
			this.driveLstView.UseCompatibleStateImageBehavior = false;
			this.driveLstView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.driveLstView_Scroll);
			this.driveLstView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.driveLstView_KeyDown);
			this.driveLstView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.driveLstView_KeyUp);
			this.driveLstView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.driveLstView_MouseClick);
			this.driveLstView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.driveLstView_MouseDoubleClick);
			this.driveLstView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.driveLstView_MouseMove);
			this.driveLstView.Resize += new System.EventHandler(this.driveLstView_Resize);
			// 
			// PartitionViewUsrCntrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.topPanel);
			this.Name = "PartitionViewUsrCntrl";
			this.Size = new System.Drawing.Size(805, 514);
			this.topPanel.ResumeLayout(false);
			this.tblPartitionView.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
