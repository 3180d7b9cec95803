/*
 * Pairs a display text with an arbitrary value. ToString returns Text, so a ComboBox with no
 * DisplayMember shows the text and keeps the value alongside it.
 */
namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.Filters
{
    class ComboBoxItem
    {
        private string _text;
        private object _value;

        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }

        public object Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
