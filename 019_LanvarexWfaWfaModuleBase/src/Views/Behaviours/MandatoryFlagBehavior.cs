/*
 * Attached property that appends a red, bold, subscript run containing an asterisk to a TextBlock
 * when set true and removes that run when set false. A TextBlock counts as flagged only when its
 * last inline is a Run whose Foreground is Brushes.Red and whose text trims to "*". This check
 * stops repeated adds from duplicating the mark. AffectsMeasure makes each change of the value
 * trigger a new measure pass.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
	[Obsolete( "Obsolet. Stattdessen den MandatoryFlagConverter verwenden." )]
	public class MandatoryFlagBehavior
	{
		#region IsMandatoryProperty

		public static readonly DependencyProperty IsMandatoryProperty
			= DependencyProperty.RegisterAttached("IsMandatory", typeof(Boolean), typeof(MandatoryFlagBehavior), 
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure, OnIsMandatoryPropertyChanged));

		public static bool GetIsMandatory( DependencyObject obj )
		{
			return (bool)obj.GetValue( IsMandatoryProperty );
		}

		public static void SetIsMandatory( DependencyObject obj, bool value )
		{
			obj.SetValue( IsMandatoryProperty, value );
		}

		private static void OnIsMandatoryPropertyChanged( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e )
		{
			var textBlock = dependencyObject as TextBlock;
			if( textBlock != null )
			{
				if( (bool)e.NewValue )
					AddFlag( textBlock );
				else
					RemoveFlag( textBlock );
			}
		}

		private static void TextChanged( object sender, EventArgs e )
		{
			var textBlock = (TextBlock)sender;
			AddFlag( textBlock );
		}

		private static void TextBlock_Loaded( object sender, RoutedEventArgs e )
		{
			var textBlock = (TextBlock)e.Source;
			AddFlag( textBlock );
		} 
			#endregion

		private static void AddFlag( TextBlock textBlock )
		{
			if( !HasFlag( textBlock ) )
				textBlock.Inlines.Add( new Run
				{
					Text = "  *",
					Foreground = Brushes.Red,
					FontWeight = FontWeights.Bold,
					BaselineAlignment = BaselineAlignment.Subscript
				} );
		}

		private static void RemoveFlag( TextBlock textBlock )
		{
			// Only the last inline can be removed, so if other inlines were added after the flag,
			// HasFlag is false and nothing is removed.
			if( HasFlag( textBlock ) )
				textBlock.Inlines.Remove( textBlock.Inlines.LastInline );
		}

		/// <summary>
		/// Compares by reference against Brushes.Red, so a run coloured with a different red brush
		/// instance is not recognised as the flag.
		/// </summary>
		private static bool HasFlag( TextBlock textBlock )
		{
			if( textBlock.Inlines.Count > 0 )
			{
				var lastRun = textBlock.Inlines.LastInline as Run;
				if( lastRun != null )
					if( lastRun.Foreground == Brushes.Red && lastRun.Text.Trim() == "*" )
						return true;
			}
			return false;
		}
	}
}
