/*
 * Remembers whether each DataContextBoundExpander was expanded and restores that state when an
 * expander bound to the same context loads. Setting the attached property true hooks Collapsed,
 * Expanded and Loaded on the expander. The state is kept in one static dictionary shared by all
 * expanders and keyed by SpecialDataContext, falling back to DataContext when that is null. An
 * expander whose context has no entry yet opens expanded when it loads.
 */
using System.Collections.Generic;
using System.Windows;
using Lanvarex.Wpf.Controls;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
	public static class ExpanderStateBehaviour
	{
		public static readonly DependencyProperty ExpanderStateProperty
			= DependencyProperty.RegisterAttached("ExpanderState", typeof(bool), typeof(ExpanderStateBehaviour),
			    new UIPropertyMetadata(false, OnExpanderStateChanged));

		/// <summary>
		/// Keyed by the context object rather than the expander, so a new expander for the same
		/// context inherits the stored state; entries are only added or overwritten, never removed.
		/// </summary>
		private static Dictionary<object, bool> ManagedExpander = new Dictionary<object, bool>();

		public static bool GetExpanderState( DependencyObject obj )
		{
			return (bool)obj.GetValue( ExpanderStateProperty );
		}

		public static void SetExpanderState( DependencyObject obj, bool value )
		{
			obj.SetValue( ExpanderStateProperty, value );
		}

		private static void OnExpanderStateChanged( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e )
		{
			var expander = dependencyObject as DataContextBoundExpander;

			if( expander != null )
			{
				if( (bool)e.NewValue )
				{
					expander.Collapsed += Expander_ExpansionStateChanged;
					expander.Expanded += Expander_ExpansionStateChanged;
					expander.Loaded += Expander_Loaded;
				}
				else
				{
					expander.Collapsed -= Expander_ExpansionStateChanged;
					expander.Expanded -= Expander_ExpansionStateChanged;
					expander.Loaded -= Expander_Loaded;
				}
			}
		}

		private static void Expander_ExpansionStateChanged( object sender, RoutedEventArgs e )
		{
			var myExpander = sender as DataContextBoundExpander;

			// Expanded2 is kept equal to IsExpanded on every user toggle.
			myExpander.Expanded2 = myExpander.IsExpanded;

			object myContext = myExpander.SpecialDataContext;
			if( myContext == null )
			{
				myContext = myExpander.DataContext;
			}

			// If both SpecialDataContext and DataContext are null, the key is null and the
			// dictionary lookup throws.
			if( !ManagedExpander.ContainsKey( myContext ) )
			{
				ManagedExpander.Add( myContext, myExpander.IsExpanded );
			}
			else
			{
				ManagedExpander[ myContext ] = myExpander.IsExpanded;
			}
		}

		private static void Expander_Loaded( object sender, RoutedEventArgs e )
		{
			var myExpander = sender as DataContextBoundExpander;
			object myContext = myExpander.SpecialDataContext;
			if( myContext == null )
			{
				myContext = myExpander.DataContext;
			}

			if( ManagedExpander.ContainsKey( myContext ) )
			{
				// Expanded is detached while IsExpanded is set so restoring does not write back;
				// Collapsed stays attached, so restoring false re-records the same false.
				myExpander.Expanded -= Expander_ExpansionStateChanged;
				myExpander.IsExpanded = ManagedExpander[ myContext ];
				myExpander.Expanded += Expander_ExpansionStateChanged;
			}
			else
			{
				// No stored entry: the expander is opened without being recorded, and the first
				// toggle by the user creates the entry.
				myExpander.Expanded -= Expander_ExpansionStateChanged;
				myExpander.IsExpanded = true;
				myExpander.Expanded += Expander_ExpansionStateChanged;
			}
		}
	}
}
