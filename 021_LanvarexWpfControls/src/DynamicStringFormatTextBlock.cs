/*
 * Lets the StringFormat of a TextBlock's bound Text be changed at run time. Each change of
 * DynamicStringFormat reads the Text binding as declared, copies its settings into a new Binding,
 * sets StringFormat to the new value and installs that binding in place of the old one. If Text
 * has no binding when the format changes, the change is ignored until the format changes again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lanvarex.Wpf.Controls
{
    /// <summary>
    /// TextBlock mit DynamicStringFormat-Property, da das StringFormat der TextBox nicht dynamisch gebunden werden kann.
    /// Konvertiert etwas störrisch und nur einmal den StringFormat-String :D d.h es kann nicht mehr von .NET-Notation abgewichen werden.
    /// </summary>
    public class DynamicStringFormatTextBlock : TextBlock
    {
        public string DynamicStringFormat
        {
            get { return (string)GetValue(DynamicStringFormatProperty); }
            set { SetValue(DynamicStringFormatProperty, value); }
        }
        /// <summary>
        /// Registered without a default value, so the callback runs only when a format is actually
        /// set or changed.
        /// </summary>
        public static readonly DependencyProperty DynamicStringFormatProperty =
            DependencyProperty.Register("DynamicStringFormat", typeof(string), typeof(DynamicStringFormatTextBlock),
                                        new FrameworkPropertyMetadata(DynamicStringFormatChangedCallBack));

        private static void DynamicStringFormatChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DynamicStringFormatTextBlock myText = obj as DynamicStringFormatTextBlock;
            /* Original Binding */
            BindingExpression textbindingexpression = myText.GetBindingExpression(TextBlock.TextProperty);
            // Nothing to rebuild when Text is not bound.
            if (textbindingexpression == null)
                return;
            // A Binding in use cannot be changed, so its settings are copied into a new one.
            Binding textbinding = textbindingexpression.ParentBinding;

            /* Create the new Binding with the old Binding */

            Binding bind = new Binding();
            //members,members,members ...
            bind.AsyncState = textbinding.AsyncState;
            bind.BindingGroupName = textbinding.BindingGroupName;
            bind.BindsDirectlyToSource = textbinding.BindsDirectlyToSource;
            bind.Converter = textbinding.Converter;
            bind.ConverterCulture = textbinding.ConverterCulture;
            bind.ConverterParameter = textbinding.ConverterParameter;
            bind.ElementName = textbinding.ElementName;
            // Source and RelativeSource are copied only when set, because a Binding accepts only
            // one way of naming its source.
            if (textbinding.Source != null)
                bind.Source = textbinding.Source;
            if (textbinding.RelativeSource != null)
                bind.RelativeSource = textbinding.RelativeSource;
            bind.FallbackValue = textbinding.FallbackValue;
            bind.IsAsync = textbinding.IsAsync;
            bind.Mode = textbinding.Mode;
            bind.NotifyOnSourceUpdated = textbinding.NotifyOnSourceUpdated;
            bind.NotifyOnTargetUpdated = textbinding.NotifyOnTargetUpdated;
            bind.NotifyOnValidationError = textbinding.NotifyOnValidationError;
            bind.Path = textbinding.Path;
            // Only the format differs from the copied binding, so path, mode, converter and
            // validation settings carry over.
            bind.StringFormat = e.NewValue.ToString(); //new stringformat
            bind.TargetNullValue = textbinding.TargetNullValue;
            bind.UpdateSourceExceptionFilter = textbinding.UpdateSourceExceptionFilter;
            bind.UpdateSourceTrigger = textbinding.UpdateSourceTrigger;
            bind.ValidatesOnDataErrors = textbinding.ValidatesOnDataErrors;
            bind.ValidatesOnExceptions = textbinding.ValidatesOnExceptions;
            // ValidationRules is a read-only collection, so the rules are added one by one.
            foreach (ValidationRule validationrule in textbinding.ValidationRules)
            {
                bind.ValidationRules.Add(validationrule);
            }
            bind.XPath = textbinding.XPath;

            /* Set the new Binding */
            myText.SetBinding(TextBlock.TextProperty, bind);
        }
    }
}
