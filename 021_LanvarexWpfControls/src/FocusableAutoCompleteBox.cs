using System.Windows.Controls;

namespace Lanvarex.Wpf.Controls
{

    /// <summary>
    /// Redirects Focus() to the actual textbox-part of the control once its template is available.
    /// </summary>
    public class FocusableAutoCompleteBox : AutoCompleteBox
    {

        /// <summary>
        /// Hides the base Focus, so a call through an AutoCompleteBox reference does not come here.
        /// Does nothing if the template has no part named "Text".
        /// </summary>
        new public void Focus()
        {
            TextBox txtBox = Template.FindName("Text", this) as TextBox;
            if (txtBox != null)
            {
                txtBox.Focus();
            }
        }
    }

}
