/*
 * Turns a bound value into a wrapping TextBlock in which the first match of one of two marker
 * phrases is set in bold. Keys are tried in order, and the first one found in the text decides the
 * split; later keys are then ignored. Null yields an empty TextBlock.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace Lanvarex.Wfa.Modules.Finanzen.Converter
{
	public class StringToFormattedTextBlockConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string[] keys = new string[] { "(zu bedecken)", "Kontrollsumme" };
			
			if (value != null)
			{
				int index = 0;
				Inline toAdd;
				string sValue = value.ToString();
				TextBlock textBlock = new TextBlock();

				foreach (string key in keys)
				{
					 index = sValue.IndexOf(key);
				
					 if (index > -1)
					 {
						 // For example, "Summe (zu bedecken) gesamt" becomes "Summe ", then a bold
						 // "(zu bedecken)", then " gesamt". Empty pieces at the start or end are
						 // skipped.
						 string[] edittSplit = new string[] { sValue.Substring(0, index), sValue.Substring(index, key.Length), sValue.Substring(index + key.Length) };
				
						 foreach (string item in edittSplit)
						 {
							 if (item == string.Empty)
							 {
								 continue;
							 }
							 if (item == key)
							 {
								 toAdd = new Bold(new Run(item));
							 }
							 else
							 {
								toAdd = new Run(item);
							 }
				
							 textBlock.Inlines.Add(toAdd);
						 }
					 }

					 if (textBlock.Inlines.Count > 0)
					 {
						 break;
					 }
				}

				// When no key is found, the whole text goes in as one plain run.
				if (textBlock.Inlines.Count == 0)
				{
					textBlock.Inlines.Add(new Run(sValue));
				}

				textBlock.TextWrapping = System.Windows.TextWrapping.Wrap;

				return textBlock;
			}
			else
			{
				return new TextBlock(new Run(string.Empty));
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
