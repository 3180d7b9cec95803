using System;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel;
using System.Globalization;


namespace DalsaVio.VelraBex.WpfUI.Converters
{
    /// <summary>Converts <see cref="Boolean"/> value to <see cref="Visibility"/> enum value</summary>
	public class BooleanToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Defaults are Visible for true and Collapsed for false. WhenDesigning defaults to
        /// Visible, the first enum value.
        /// </summary>
        public BooleanToVisibilityConverter()
        {
            this.WhenTrue = Visibility.Visible;
            this.WhenFalse = Visibility.Collapsed;
        }

        /// <summary>Visibility of the element that will be used in case of <b>True</b> value</summary>
        public Visibility WhenTrue { get; set; }

        /// <summary>Visibility of the element that will be used in case of <b>False</b> value</summary>
        public Visibility WhenFalse { get; set; } = Visibility.Collapsed;

        /// <summary>Visibility for elements when in designer</summary>
        public Visibility WhenDesigning { get; set; }

        #region Implementation of IValueConverter

        /// <summary>Converts <see cref="Boolean"/> value to <see cref="Visibility"/> enum value</summary>
        /// <param name="value">Input value to be converted</param>
        /// <param name="targetType">Type of the target, should be the <see cref="Visibility"/> type</param>
        /// <param name="parameter">Additional parameter</param>
        /// <param name="culture">Culture of the conversion</param>
        /// <returns>Converted value</returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-Boolean input, null included, returns UnsetValue, so the target falls back
            // to its default or fallback value.
            if (!(value is Boolean bValue))
                return DependencyProperty.UnsetValue;

            // When in designer, return immediately the desired value
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return this.WhenDesigning;
                
            return bValue == true ? this.WhenTrue : this.WhenFalse;
        }

        /// <summary>Not implemented.</summary>
        /// <param name="value">Not implemented</param>
        /// <param name="targetType">Not implemented</param>
        /// <param name="parameter">Not implemented</param>
        /// <param name="culture">Not implemented</param>
        /// <returns>Not implemented</returns>
        /// <exception cref="System.NotImplementedException">Always</exception>
	    public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
