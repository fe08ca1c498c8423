/*
 * Limits a text box to a day.month.year date typed one character at a time, and shows the cue text
 * while the box is empty and unfocused. Focus removes the cue text. OnKeyDown accepts only the
 * kind of key allowed at the current caret position, pasting is always cancelled, and losing focus
 * rewrites any text that DateTime.Parse accepts as dd.MM.yyyy.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Lanvarex.Wpf.Controls
{
	/// <summary>
	/// Extends the Textbox with Cuetext and only allowes the entry in a specified format (format also in syncfusions dateedit)
	/// </summary>
	public class DateTextBox : TextBox
	{
		/// <summary>
		/// Static, so every instance shares one cue text; OnGotFocus compares against it to tell
		/// the cue apart from a real entry.
		/// </summary>
		protected static string cueText = "TT.MM.JJJJ";

		protected virtual void DataObjectCopyingEventHandler(object sender, DataObjectCopyingEventArgs e)
		{
			if (e.IsDragDrop)
			{
				e.CancelCommand();
				e.Handled = true;
			}
		}

		protected virtual void DataObjectPastingEventHandler(object sender, DataObjectPastingEventArgs e)
		{
			// Every paste is refused, whatever its content.
			e.CancelCommand();
			e.Handled = true;
		}

		#region Eventhandling

		protected override void OnLostFocus(RoutedEventArgs e)
		{
			if (Text == "")
			{
				Text = DateTextBox.cueText;
			}
			else
			{
				try
				{
					// DateTime.Parse uses the current culture; when it throws, the exception is
					// swallowed and the typed text stays as it was.
					Text = String.Format("{0:dd.MM.yyyy}", DateTime.Parse(Text));
				}
				catch (Exception) { }
			}
			base.OnLostFocus(e);
		}

		protected override void OnGotFocus(RoutedEventArgs e)
		{
			base.OnGotFocus(e);
			if (Text == DateTextBox.cueText)
			{
				Text = "";
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Back, Tab and Escape skip every check below.
			if (e.Key != Key.Back && e.Key != Key.Tab && e.Key != Key.Escape)
			{
				// Any key is swallowed while the Caps Lock key reports a Down state.
				if ((e.KeyboardDevice.GetKeyStates(Key.Capital) & KeyStates.Down) != KeyStates.None)
					e.Handled = true;
				else
				{
					// The caret position picks the allowed key: at 0 only 0-3 (day tens), at 3
					// only 0-1 (month tens), at 2 and 5 only the period key, and digits elsewhere
					// up to 9; at 10 or beyond every key is refused, which caps the text at ten
					// characters.
					switch (CaretIndex)
					{
						case 0:
							if ((e.Key < Key.D0 || e.Key > Key.D3) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad3))
								e.Handled = true;
							break;
						case 1:
						case 6:
						case 7:
						case 8:
						case 9:
							if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9))
								e.Handled = true;
							break;
						case 2:
						case 5:
							if (e.Key != Key.OemPeriod)
								e.Handled = true;
							break;
						case 3:
							if ((e.Key < Key.D0 || e.Key > Key.D1) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad1))
								e.Handled = true;
							break;
						case 4:
							if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9))
								e.Handled = true;
							break;
						case 10:
							e.Handled = true;
							break;
						default:
							e.Handled = true;
							break;
					}
					if (e.Handled)
						return;
					// A key that passed the position check is still refused when any modifier such
					// as Shift or Ctrl is held.
					if (e.KeyboardDevice.Modifiers != ModifierKeys.None)
						e.Handled = true;
				}
			}
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				// Blocked in the preview stage, before the box can see the key.
				e.Handled = true;
			}
			base.OnPreviewKeyDown(e);
		}
		#endregion

		public DateTextBox()
			: base()
		{
			DataObject.AddCopyingHandler(this, DataObjectCopyingEventHandler);
			DataObject.AddPastingHandler(this, DataObjectPastingEventHandler);
		}
	}
}
