/*
 * Clears a question's consistency error when the selection of an opted-in ComboBox changes. The
 * attached flag's change callback adds or removes the SelectionChanged handler. The handler takes
 * the question straight from the DataContext. When the DataContext is an IParentElement instead,
 * it matches the runtime type of the combo's current item against the types of its child
 * questions' answers, then sets DisplayConsistencyError to false.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wpf.Controls;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
    public static class ClearConsistencyErrorOnComboBoxSelectionChangedBehavior
    {
        public static readonly DependencyProperty ClearConsistencyErrorOnComboBoxSelectionChangedProperty =
            DependencyProperty.RegisterAttached("ClearConsistencyErrorOnComboBoxSelectionChanged", typeof(bool), typeof(ClearConsistencyErrorOnComboBoxSelectionChangedBehavior),
                new UIPropertyMetadata(false, ClearConsistencyErrorOnComboBoxSelectionChangedPropertyChanged));

        public static bool GetClearConsistencyErrorOnComboBoxSelectionChanged(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClearConsistencyErrorOnComboBoxSelectionChangedProperty);
        }

        public static void SetClearConsistencyErrorOnComboBoxSelectionChanged(DependencyObject obj, bool value)
        {
            obj.SetValue(ClearConsistencyErrorOnComboBoxSelectionChangedProperty, value);
        }

        private static void ClearConsistencyErrorOnComboBoxSelectionChangedPropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            // Only ComboBox targets are wired; on any other element the flag does nothing.
            var combo = dependencyObject as ComboBox;

            if (combo == null)
                return;

            if ((bool)e.NewValue)
            {
                combo.SelectionChanged += OnSelectionChanged;
            }
            else
            {
                combo.SelectionChanged -= OnSelectionChanged;
            }
        }

        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event, so this exact-type check on the original source
            // skips selection events whose source is any other type, including ComboBox
            // subclasses.
            if (e.OriginalSource.GetType() == typeof(ComboBox))
            {
                var combo = sender as ComboBox;
                var iq = combo.DataContext as IQuestion;
                if (iq == null)
                {
                    var pq = combo.DataContext as IParentElement;
                    // CurrentItem is the current item of the combo's item collection view; when it
                    // is null no fallback lookup is done.
                    var current = combo.Items.CurrentItem;
                    // Takes the first child question whose answer has exactly the current item's
                    // runtime type. For example, if the current item is of type A and the second
                    // and third questions both answer with an A, the second is picked. Questions
                    // with a null answer are skipped, and when nothing matches, iq stays null.
                    if (pq != null && current != null)
                        iq = pq.Questions.Where(x => { var answer = x.GetAnswer(); return answer != null && answer.GetType() == current.GetType(); }).FirstOrDefault();
                }
                // Nothing happens when neither lookup yields a question.
                if (iq != null)
                    iq.DisplayConsistencyError = false;
            
            }
                
        }
        
    }
}
