// Stand-in for the maker's Windows Forms library (RaltaLia.Windows.Forms): the base form, the LV* controls,
// the menu and property providers, and the Win32 helpers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Base form: help provider, and OnTranslate raised when the form loads and whenever the language
	/// changes (through LVLanguage for a form registered with its language provider).
	/// </summary>
	public class LVForm : Form
	{
		protected HelpProvider mHelpProvider = new HelpProvider();

		public LVForm()
		{
			LVLanguage.LanguageChanged += new EventHandler(this.OnLanguageChanged);
		}

		public string HelpFileName { get; set; }

		public string HelpNamespace
		{
			set { mHelpProvider.HelpNamespace = value; }
		}

		/// <summary>Called to translate the form; the base applies the registered language provider.</summary>
		public virtual void OnTranslate(object sender, EventArgs e)
		{
			LVLanguagePropertyProvider provider = (LVLanguagePropertyProvider)LVLanguage.LanguagePropertyProviderHashtable[this];
			ITranslatableContainer container = this as ITranslatableContainer;
			if (provider != null && container != null)
			{
				provider.Translate(container.GetRessMgr());
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			OnTranslate(this, e);
		}

		private void OnLanguageChanged(object sender, EventArgs e)
		{
			// Registered containers are translated by LVLanguage.SetLanguage itself.
			if (!LVLanguage.LanguagePropertyProviderHashtable.Contains(this))
			{
				OnTranslate(this, e);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				LVLanguage.LanguageChanged -= new EventHandler(this.OnLanguageChanged);
				LVLanguage.LanguagePropertyProviderHashtable.Remove(this);
				mHelpProvider.Dispose();
			}
			base.Dispose(disposing);
		}
	}

	public class LVButton : Button { }
	public class LVLabel : Label { }
	public class LVComboBox : ComboBox { }
	public class LVListBox : ListBox { }
	public class LVRadioButton : RadioButton { }
	public class LVGroupBox : GroupBox { }
	public class LVCheckBox : CheckBox { }
	public class LVTextBox : TextBox { }
	public class LVToolStrip : ToolStrip { }

	/// <summary>Text box that takes a number; its value is read from the text, with '.' as the decimal separator.</summary>
	public class NumericTextBox : TextBox
	{
		public enum Mode { Decimal }

		public bool AllowFloat { get; set; }
		public bool AllowNegative { get; set; }
		public Mode BaseMode { get; set; }
		public string ValueMask { get; set; }

		/// <summary>The number in the text; 0 when the text is empty or not a number.</summary>
		public float NumericValue
		{
			get
			{
				float value;
				if (float.TryParse(Text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value)
					&& !float.IsNaN(value))
				{
					return value;
				}
				return 0f;
			}
			set { Text = value.ToString(CultureInfo.InvariantCulture); }
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char c = e.KeyChar;
			bool accepted = char.IsControl(c) || char.IsDigit(c)
				|| (c == '.' && AllowFloat && Text.IndexOf('.') < 0)
				|| (c == '-' && AllowNegative && SelectionStart == 0 && Text.IndexOf('-') < 0);
			e.Handled = !accepted;
			base.OnKeyPress(e);
		}
	}

	public class LVNumericTextBox : NumericTextBox { }

	/// <summary>Keeps a translation key per control, menu item or form, and sets their texts from it.</summary>
	public class LVLanguagePropertyProvider : Component
	{
		private Hashtable mTranslationIds = new Hashtable();

		public LVLanguagePropertyProvider(IContainer container)
		{
			container.Add(this);
		}

		public void SetTranslationID(object component, string translationId)
		{
			mTranslationIds[component] = translationId;
		}

		/// <summary>Sets the Text of every component from its key in the given resources.</summary>
		public void Translate(ResourceManager resources)
		{
			foreach (DictionaryEntry entry in mTranslationIds)
			{
				string text = resources.GetString((string)entry.Value);
				if (text != null)
				{
					LVThreadSafe.SetProperty(entry.Key, "Text", text, null);
				}
			}
		}
	}

	/// <summary>Keeps a command id per menu item.</summary>
	public class LVIdPropertyProvider : Component
	{
		private Hashtable mIds = new Hashtable();

		public LVIdPropertyProvider(IContainer container)
		{
			container.Add(this);
		}

		public void SetId(object component, string id)
		{
			mIds[component] = id;
		}

		public string GetId(object component)
		{
			return (string)mIds[component];
		}
	}

	/// <summary>Event data of a menu item event: the item and its command id.</summary>
	public class LVModuleMenuEventArgs : EventArgs
	{
		public LVModuleMenuEventArgs(string id, MenuItem item)
		{
			Id = id;
			Item = item;
		}

		public string Id { get; private set; }
		public MenuItem Item { get; private set; }
	}

	/// <summary>Main menu that raises one event for the clicks and one for the popups of all its items.</summary>
	public class LVModuleMenu : MainMenu
	{
		public LVIdPropertyProvider IdProvider { get; set; }

		public event EventHandler ItemClick;
		public event EventHandler ItemPopup;

		/// <summary>Hooks the Click and Popup events of every item, at every depth.</summary>
		public void EnableItemEvents()
		{
			HookItems(MenuItems);
		}

		private void HookItems(Menu.MenuItemCollection items)
		{
			foreach (MenuItem item in items)
			{
				item.Click += new EventHandler(this.OnItemClick);
				item.Popup += new EventHandler(this.OnItemPopup);
				HookItems(item.MenuItems);
			}
		}

		private void OnItemClick(object sender, EventArgs e)
		{
			if (ItemClick != null)
			{
				ItemClick(this, new LVModuleMenuEventArgs(IdProvider.GetId(sender), (MenuItem)sender));
			}
		}

		private void OnItemPopup(object sender, EventArgs e)
		{
			if (ItemPopup != null)
			{
				ItemPopup(this, new LVModuleMenuEventArgs(IdProvider.GetId(sender), (MenuItem)sender));
			}
		}
	}

	/// <summary>Sets properties of controls from any thread.</summary>
	public static class LVThreadSafe
	{
		/// <summary>
		/// Sets the property of target to the string resourceKey of the resource class resourceType; with an
		/// index, sets that element of the indexed property instead (e.g. Items[0] of a combo box).
		/// </summary>
		public static void SetPropertyFromResKey(object target, Type resourceType, string resourceKey, string propertyName, params object[] index)
		{
			ResourceManager resources = (ResourceManager)resourceType.GetProperty("ResourceManager",
				BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null, null);
			SetProperty(target, propertyName, resources.GetString(resourceKey), index);
		}

		internal static void SetProperty(object target, string propertyName, object value, object[] index)
		{
			Control control = target as Control;
			if (control != null && control.InvokeRequired)
			{
				control.Invoke(new MethodInvoker(delegate { SetProperty(target, propertyName, value, index); }));
				return;
			}
			PropertyInfo property = target.GetType().GetProperty(propertyName);
			if (index == null || index.Length == 0)
			{
				property.SetValue(target, value, null);
			}
			else
			{
				object collection = property.GetValue(target, null);
				collection.GetType().GetProperty("Item").SetValue(collection, value, index);
			}
		}
	}

	/// <summary>Window handling of user32; does nothing off Windows.</summary>
	public static class Win32
	{
		public const int GWW_HWNDPARENT = -8;

		private static readonly bool mOnWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		private static extern IntPtr SetWindowLong32(IntPtr hWnd, int nIndex, IntPtr dwNewLong);
		[DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
		private static extern IntPtr SetWindowLong64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);
		[DllImport("user32.dll", EntryPoint = "SetWindowPos")]
		private static extern int SetWindowPosUser32(uint hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);
		[DllImport("user32.dll", EntryPoint = "SetActiveWindow")]
		private static extern int SetActiveWindowUser32(int hWnd);
		[DllImport("user32.dll", EntryPoint = "SetFocus")]
		private static extern int SetFocusUser32(int hWnd);

		public static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
		{
			if (!mOnWindows)
				return IntPtr.Zero;
			return IntPtr.Size == 8 ? SetWindowLong64(hWnd, nIndex, dwNewLong) : SetWindowLong32(hWnd, nIndex, dwNewLong);
		}

		public static int SetWindowPos(uint hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags)
		{
			return mOnWindows ? SetWindowPosUser32(hWnd, hWndInsertAfter, x, y, cx, cy, uFlags) : 0;
		}

		public static int SetActiveWindow(int hWnd)
		{
			return mOnWindows ? SetActiveWindowUser32(hWnd) : 0;
		}

		public static int SetFocus(int hWnd)
		{
			return mOnWindows ? SetFocusUser32(hWnd) : 0;
		}
	}
}
