using System;
using System.Windows.Forms;


namespace Melretro.PointAdmin.QuickLink
{

/*
	A ToolStripMenuItem with a Url, menu path and command

*/
	public class ToolStripMenuItemWithUrl : ToolStripMenuItem
	{
		/// <summary>
		/// The fields start as empty strings rather than null, so an unset value can be read
		/// without a null check.
		/// </summary>
		public string URL = string.Empty;
		public string MenuPath = string.Empty;
		public string MenuCommand = string.Empty;
		
		/// constructor
		public ToolStripMenuItemWithUrl()
		{
		}

	}//end ToolStripMenuItemWithUrl

/*
	A ToolStripDropDownItem with a Url, menu path and command

*/
	public class ToolStripDropDownItemWithUrl : ToolStripDropDownItem
	{
		public string URL = string.Empty;
		public string MenuPath = string.Empty;
		public string MenuCommand = string.Empty;
		
		/// constructor
		public ToolStripDropDownItemWithUrl()
		{
		}

	}//end ToolStripDropDownItemWithUrl
	
/*
	A Listview item with some new fields to provide params for building list views 

*/
	public class LinkListViewItem : ListViewItem
	{
		/// <summary>
		/// Set these fields before calling SetLvItem, because their values are copied into the row
		/// at the time of the call.
		/// </summary>
		public String Type = string.Empty; 
		public String Group = string.Empty; 
		public String Command = string.Empty;
		public String Url = string.Empty;
		public String Description = string.Empty;
		public String SpVersion = string.Empty;
		
		/// <summary>
		/// A LinkListViewItem with the same fields and cell texts. ListViewItem.Clone of Mono makes
		/// a plain ListViewItem, which the callers' casts would refuse.
		/// </summary>
		public override object Clone()
		{
			LinkListViewItem lvi = new LinkListViewItem();
			lvi.Type = Type;
			lvi.Group = Group;
			lvi.Command = Command;
			lvi.Url = Url;
			lvi.Description = Description;
			lvi.SpVersion = SpVersion;
			lvi.Text = Text;
			for (int i = 1; i < SubItems.Count; i++)
			{
				lvi.SubItems.Add(SubItems[i].Text);
			}
			return lvi;
		}
		
		/// <summary>
		/// Only Text is set and no subitems are added, so the row shows just the command in the
		/// first column.
		/// </summary>
		public void SetLvItemCommandOnly()
		{
			//set the text field to the command
			this.Text = this.Command;
		}
		
		/// <summary>
		/// Text fills column 0 with Type, and the subitems fill columns 1 to 5 in the order
		/// Command, Description, Url, Group, SpVersion. A second call appends another five
		/// subitems, so call it once per item.
		/// </summary>
		public void SetLvItem()
		{
			//set the text field to the first field
			this.Text = this.Type;
			
			//set the subItems array
			this.SubItems.AddRange( new string[]{this.Command,this.Description,this.Url,this.Group,this.SpVersion} );
			
		}//end SetLvItem

	}//end LinkListViewItem


	/*
		A browser object to host content of sp_Helps
	*/
	public class WebBrowserSpCommand : WebBrowser 
	{
		public string SiteTitle = string.Empty;
		public string CommandCaption = string.Empty;
		public string StartUrl = string.Empty;
		/// <summary>
		/// The address the tab was opened with.
		/// </summary>
		public string OpenedUrl = string.Empty;
		
		public WebBrowserSpCommand()
		{
		}//end constructor
		
	}//end WebBrowserSpCommand

}//end namespace QuickLink
