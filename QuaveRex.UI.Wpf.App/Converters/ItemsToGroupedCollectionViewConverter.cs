/*
 * Turns a bound collection into its default collection view, grouped by the property named in the
 * converter parameter. The grouping is added only once, so converting the same source again
 * doesn't stack duplicate group descriptions. Converting back is not supported.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Data;
using System.Globalization;


namespace QuaveRex.UI.Wpf.App.Converters
{
    internal class ItemsToGroupedCollectionViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ICollectionView itemSourceList = CollectionViewSource.GetDefaultView(value);
            PropertyGroupDescription newGroup = new PropertyGroupDescription(parameter as string);

            // This is null when the value has no default view, and then nothing is added and null
            // is returned. Matching by property name is what keeps a repeat conversion from adding
            // a second identical group.
            bool? isAlreadyGrouped = itemSourceList?.GroupDescriptions.OfType<PropertyGroupDescription>().Any(x => x.PropertyName == (string)parameter);
            if (isAlreadyGrouped == false)
            {
                itemSourceList.GroupDescriptions.Add(newGroup);
            }
            return itemSourceList;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
