/*
 * Bindable wrapper that pairs a value with display text and a check flag. Each setter raises
 * PropertyChanged only when its value actually changes; the constructor sets fields without
 * notifying.
 */
using System;


namespace DalsaVio.VelraBex.WpfUI.Infrastructure
{
    public class CheckableItem<T> : NotifyPropertyBase
    {
        private Boolean isChecked;
        private T value;
        private String displayText;

        public CheckableItem(T value, string displayText)
        {
            this.value = value;
            this.displayText = displayText;
        }

        public Boolean IsChecked { get => this.isChecked; set => SetField(ref this.isChecked, value, nameof(IsChecked)); }
        public T Value { get => this.value; set => SetField(ref this.value, value, nameof(Value)); }
        public String DisplayText { get => this.displayText; set => SetField(ref this.displayText, value, nameof(DisplayText)); }
    }
}
