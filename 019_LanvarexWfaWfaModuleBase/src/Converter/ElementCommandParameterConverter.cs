using System;
using System.Globalization;
using System.Windows.Data;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Converter
{
    /// <summary>
    /// Makes the parameter of AddElementCommand or RemoveElementCommand from the bound element:
    /// with a type as ConverterParameter, an add parameter with the element as parent; without
    /// one, a remove parameter for the element (a page's model) and the parent that holds it.
    /// </summary>
    public class ElementCommandParameterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is Type)
            {
                return new AddElementCommandParameter { ParentElement = value as IParentElement, ElementTypeToAdd = (Type)parameter };
            }

            var element = (value is QuestionnairePage ? ((QuestionnairePage)value).Model : value) as IElement;
            return new RemoveElementCommandParameter { ElementToDelete = element, ParentElement = element == null ? null : element.Parent as IParentElement };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
