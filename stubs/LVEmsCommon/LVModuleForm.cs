// Stand-in for the maker's EMS common library (RaltaLia.GarmeTec.LVEmsCommon): the main form of a module.
using System;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
	/// <summary>Main form of a module; its LVModuleMenu items reach OnMenuItemClick and OnMenuPopUp.</summary>
	public class LVModuleForm : LVForm
	{
		public string HelpKeyword
		{
			set { mHelpProvider.SetHelpKeyword(this, value); }
		}

		public HelpNavigator HelpNavigator
		{
			set { mHelpProvider.SetHelpNavigator(this, value); }
		}

		/// <summary>Wires the menu's item clicks and popups (once) to OnMenuItemClick and OnMenuPopUp.</summary>
		protected virtual void Initialize()
		{
			LVModuleMenu menu = Menu as LVModuleMenu;
			if (menu != null)
			{
				menu.ItemClick += new EventHandler(this.OnMenuItemClick);
				menu.ItemPopup -= new EventHandler(this.OnMenuPopUp);
				menu.ItemPopup += new EventHandler(this.OnMenuPopUp);
			}
		}

		protected virtual void OnMenuItemClick(object sender, EventArgs e)
		{
		}

		protected virtual void OnMenuPopUp(object sender, EventArgs e)
		{
		}
	}
}
