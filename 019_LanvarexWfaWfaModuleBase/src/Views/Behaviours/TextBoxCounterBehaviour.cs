/*
 * Blend behaviour that publishes a remaining-characters message for a TextBox through the Prism
 * event aggregator while the TextBox has focus. On focus it starts listening to TextChanged and
 * publishes the count, and every text change publishes the count again. Losing focus publishes an
 * empty string and stops listening. The message comes from the TextBoxCounter resource, filled
 * with the remaining and maximum counts formatted with group separators.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    using Lanvarex.Wfa.Infrastructure.Events;
    using Lanvarex.Wfa.WfaModuleBase.Properties;

    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.ServiceLocation;

    public class TextBoxCounterBehaviour : Behavior<TextBox>
    {
        protected IEventAggregator EventAggregator;

        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.GotFocus += AssociatedObject_GotFocus;
            this.AssociatedObject.LostFocus += AssociatedObject_LostFocus;

            // Resolved from the global service locator when the behaviour attaches, so the locator
            // must be configured before then; every handler below publishes through it.
            this.EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
        }

        private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                this.EventAggregator.GetEvent<WfaModuleTextBoxCounterEvent>().Publish("");
                this.AssociatedObject.TextChanged -= this.AssociatedObject_TextChanged;
            }
        }

        private void AssociatedObject_GotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                // Subscribing on GotFocus and unsubscribing on LostFocus keeps text changes in an
                // unfocused TextBox from publishing over the counter of the focused one.
                this.AssociatedObject.TextChanged += this.AssociatedObject_TextChanged;

                // With MaxLength 1000 and 250 characters the remaining count is 750, formatted as
                // "750" and "1,000" in a culture that groups with commas; MaxLength 0 gives a
                // negative count.
                int remainingChars = textBox.MaxLength - textBox.Text.Length;
                this.EventAggregator.GetEvent<WfaModuleTextBoxCounterEvent>()
                    .Publish(
                        string.Format(
                            Resources.TextBoxCounter,
                            string.Format("{0:n0}", remainingChars),
                            string.Format("{0:n0}", textBox.MaxLength)));
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            // Removing TextChanged here covers detaching while the TextBox still has focus;
            // removing a handler that is not attached does nothing.
            this.AssociatedObject.TextChanged -= this.AssociatedObject_TextChanged;
            this.AssociatedObject.GotFocus -= this.AssociatedObject_GotFocus;
            this.AssociatedObject.LostFocus -= this.AssociatedObject_LostFocus;
        }

        private void AssociatedObject_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                int remainingChars = textBox.MaxLength - textBox.Text.Length;
                this.EventAggregator.GetEvent<WfaModuleTextBoxCounterEvent>()
                    .Publish(
                        string.Format(
                            Resources.TextBoxCounter,
                            string.Format("{0:n0}", remainingChars),
                            string.Format("{0:n0}", textBox.MaxLength)));
            }
        }
    }
}
