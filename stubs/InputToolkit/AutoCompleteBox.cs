// Stand-in for the WPF Toolkit's AutoCompleteBox (System.Windows.Controls.Input.Toolkit, not served):
// a text box that, while the user types, offers the items of ItemsSource starting with the text in
// a drop-down; picking one sets SelectedItem and Text.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace System.Windows.Controls
{
    [TemplatePart(Name = "Text", Type = typeof(TextBox))]
    [TemplatePart(Name = "Selector", Type = typeof(ListBox))]
    public class AutoCompleteBox : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(AutoCompleteBox),
                                        new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(AutoCompleteBox),
                                        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(AutoCompleteBox),
                                        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(AutoCompleteBox));

        private ListBox selector;
        private bool updatingText;

        static AutoCompleteBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoCompleteBox), new FrameworkPropertyMetadata(typeof(AutoCompleteBox)));
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            selector = GetTemplateChild("Selector") as ListBox;
            if (selector != null)
            {
                selector.PreviewMouseLeftButtonUp += (sender, e) =>
                {
                    if (selector.SelectedItem != null)
                    {
                        Commit(selector.SelectedItem);
                    }
                };
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (!IsDropDownOpen || selector == null)
            {
                return;
            }
            switch (e.Key)
            {
                case Key.Down:
                    selector.SelectedIndex = Math.Min(selector.SelectedIndex + 1, selector.Items.Count - 1);
                    e.Handled = true;
                    break;
                case Key.Up:
                    selector.SelectedIndex = Math.Max(selector.SelectedIndex - 1, 0);
                    e.Handled = true;
                    break;
                case Key.Enter:
                    if (selector.SelectedItem != null)
                    {
                        Commit(selector.SelectedItem);
                        e.Handled = true;
                    }
                    break;
                case Key.Escape:
                    IsDropDownOpen = false;
                    e.Handled = true;
                    break;
            }
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if (!(bool)e.NewValue)
            {
                IsDropDownOpen = false;
            }
        }

        private void Commit(object item)
        {
            SelectedItem = item;
            IsDropDownOpen = false;
            TextBox textBox = GetTemplateChild("Text") as TextBox;
            if (textBox != null)
            {
                textBox.CaretIndex = textBox.Text.Length;
            }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AutoCompleteBox box = (AutoCompleteBox)d;
            if (box.updatingText)
            {
                return;
            }
            string text = (string)e.NewValue ?? string.Empty;
            List<object> matches = new List<object>();
            if (text.Length > 0 && box.ItemsSource != null)
            {
                // Filtering here is fixed to a case-insensitive, culture-aware StartsWith on
                // ToString, starting from one typed character; the toolkit control does the same
                // by default but lets FilterMode, ItemFilter, TextFilter and MinimumPrefixLength
                // change it.
                matches = box.ItemsSource.Cast<object>()
                             .Where(item => item != null && item.ToString().StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
                             .ToList();
            }
            if (box.selector != null)
            {
                box.selector.ItemsSource = matches;
            }
            box.updatingText = true;
            box.SelectedItem = matches.FirstOrDefault(item => string.Equals(item.ToString(), text, StringComparison.CurrentCultureIgnoreCase));
            box.updatingText = false;
            // The drop-down opens at once on each text change, unlike the toolkit control, which
            // can wait for MinimumPopulateDelay and raises Populating and DropDownOpening events
            // first.
            box.IsDropDownOpen = matches.Count > 0 && box.IsKeyboardFocusWithin;
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AutoCompleteBox box = (AutoCompleteBox)d;
            if (e.NewValue == null || box.updatingText)
            {
                return;
            }
            box.updatingText = true;
            box.Text = e.NewValue.ToString();
            box.updatingText = false;
        }
    }
}
