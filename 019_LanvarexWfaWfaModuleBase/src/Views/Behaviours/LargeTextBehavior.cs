/*
 * Limits a TextBlock to 95 units of height and, whenever its desired height exceeds that, places a
 * white link block in the bottom-right corner of the same Grid cell; clicking the link opens a
 * popup showing the full text. SizeChanged adds or removes the link block and keeps it in the
 * TextBlock's Tag, so Tag must not be used for anything else on these TextBlocks. Only one popup
 * is shown at a time, because the static openPopup is closed before a new popup opens. Any key
 * pressed in the owning window closes the popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
	public class LargeTextBehavior
	{
		#region ShowMoreLink Property

		public static readonly DependencyProperty ShowMoreLinkProperty
			= DependencyProperty.RegisterAttached("ShowMoreLink", typeof(bool), typeof(LargeTextBehavior),
			    new UIPropertyMetadata(false, OnShowMoreLinkPropertyChanged));

		public static bool GetShowMoreLink( DependencyObject obj )
		{
			return (bool)obj.GetValue( ShowMoreLinkProperty );
		}

		public static void SetShowMoreLink( DependencyObject obj, bool value )
		{
			obj.SetValue( ShowMoreLinkProperty, value );
		}

		private static void OnShowMoreLinkPropertyChanged( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e )
		{
			var textBlock = dependencyObject as TextBlock;
			if( textBlock != null )
			{
				if( (bool)e.NewValue )
				{
					textBlock.SizeChanged += TextBlock_SizeChanged;
					textBlock.MaxHeight = maxHeight;
				}
				else
				{
					textBlock.SizeChanged -= TextBlock_SizeChanged;
					textBlock.MaxHeight = double.PositiveInfinity;
				}
			}
		}
		#endregion

		private const double maxHeight = 95; //95 is enought for 4 lines (2 from the questionnaire, 2 for user data needed for LV Export)
		/// <summary>
		/// Holds the popup currently shown, or null; Popup_Closed resets it.
		/// </summary>
		private static Popup openPopup = null;

		private static void TextBlock_SizeChanged( object sender, SizeChangedEventArgs e )
		{
			var textBlock = (TextBlock)sender;
			// The Tag check keeps at most one link block per TextBlock: repeated oversize
			// SizeChanged events do nothing until the desired height drops back to 95 or less,
			// which removes the link block.
			if( textBlock.DesiredSize.Height > maxHeight && textBlock.Tag == null )
			{
				var moreLink = new Hyperlink( new Run( "Mehr..." ) );
				moreLink.NavigateUri = new Uri( "http://localhost/" );
				moreLink.RequestNavigate += MoreLink_RequestNavigate;
				// The hyperlink's Tag points back to the source TextBlock so the click handler can
				// copy its text into the popup.
				moreLink.Tag = textBlock;

				var moreBlock = new TextBlock( moreLink );
				moreBlock.Background = Brushes.White;
				moreBlock.Padding = new Thickness( 15, 10, 5, 5 );
				// Copying Grid.Column and Grid.Row puts the link block into the same cell, where
				// right and bottom alignment lay it over the corner of the clipped text.
				moreBlock.SetValue( Grid.ColumnProperty, textBlock.GetValue( Grid.ColumnProperty ) );
				moreBlock.SetValue( Grid.RowProperty, textBlock.GetValue( Grid.RowProperty ) );

				moreBlock.HorizontalAlignment = HorizontalAlignment.Right;
				moreBlock.VerticalAlignment = VerticalAlignment.Bottom;

				// The TextBlock needs a Grid ancestor, and the link block becomes a child of that
				// Grid.
				var grid = UISupport.FindVisualParent<Grid>( textBlock );
				AddMoreBlockTo( grid, moreBlock );

				textBlock.Tag = moreBlock;
			}
			else if( textBlock.DesiredSize.Height <= maxHeight && textBlock.Tag != null )
			{
				var moreBlock = (TextBlock)textBlock.Tag;
				var grid = UISupport.FindVisualParent<Grid>( textBlock );
				grid.Children.Remove( moreBlock );

				textBlock.Tag = null;
			}
		}

		/// <summary>
		/// Inserts the link block after the trailing link blocks whose column is lower and before
		/// those with an equal or higher column. For example, trailing links in columns 0 and 2
		/// plus a new link for column 1 give the order 0, 1, 2. If the last child is not a link
		/// block, the new one is appended. Because later children draw on top, link blocks stay
		/// above the Grid's other content.
		/// </summary>
		private static void AddMoreBlockTo( Panel container, TextBlock moreBlock )
		{
			int newColumn = (int)moreBlock.GetValue( Grid.ColumnProperty );
			int childIndex = container.Children.Count - 1;
			var child = container.Children[ childIndex ] as TextBlock;
			while( child != null && child.Inlines.FirstInline is Hyperlink )
			{
				int childColumn = (int)child.GetValue( Grid.ColumnProperty );
				if( childColumn < newColumn )
					break; //another column, no need to check further

				--childIndex;
				child = container.Children[ childIndex ] as TextBlock;
			}

			++childIndex;
			if( childIndex < container.Children.Count )
				container.Children.Insert( childIndex, moreBlock );
			else
				container.Children.Add( moreBlock );
		}

		private static void MoreLink_RequestNavigate( object sender, RequestNavigateEventArgs e )
		{
			// If setting IsOpen false has already run Popup_Closed, openPopup is null and the
			// direct call is skipped; otherwise the call here unhooks the window handler and
			// clears the field.
			if( openPopup != null )
			{
				openPopup.IsOpen = false;
				if( openPopup != null )
					Popup_Closed( null, null );
			}

			var hyperlink = (Hyperlink)sender;
			var sourceBlock = (TextBlock)hyperlink.Tag;
			var sourceGrid = sourceBlock.FindParentControl< Grid >();
			var window = sourceBlock.FindParentControl< Window >();

			var textBlock = new TextBlock
			{
				Text = sourceBlock.Text,
				Margin = new Thickness( 5 ),
				TextWrapping = TextWrapping.Wrap,
				Background = Brushes.White
			};
			var border = new Border
			{
				BorderThickness = new Thickness( 1 ),
				CornerRadius = new CornerRadius( 4 ),
				Background = Brushes.White,
				BorderBrush = Brushes.Black,
				Child = textBlock
			};
			// The popup takes the width of the enclosing Grid and is placed against it; the Window
			// is stored in Tag so Popup_Closed can unhook its key handler.
			var popup = new Popup
			{
				Width = sourceGrid.ActualWidth,
				Child = border,
				AllowsTransparency = true,
				PlacementTarget = sourceGrid,
				StaysOpen = false,
				Tag = window
			};
			popup.Closed += Popup_Closed;
			// A key press anywhere in the window closes the popup, and StaysOpen false also closes
			// it on a click outside.
			window.PreviewKeyDown += Window_PreviewKeyDown;

			openPopup = popup;
			popup.IsOpen = true;
		}

		private static void Window_PreviewKeyDown( object sender, KeyEventArgs e )
		{
			if( openPopup != null )
				openPopup.IsOpen = false;
		}

		/// <summary>
		/// Reads the popup from openPopup rather than from the sender, because the direct call in
		/// MoreLink_RequestNavigate passes null as the sender.
		/// </summary>
		private static void Popup_Closed( object sender, EventArgs e )
		{
			var window = openPopup.Tag as Window;
			window.PreviewKeyDown -= Window_PreviewKeyDown;
			openPopup.Closed -= Popup_Closed;
			openPopup = null;
		}
	}
}
