using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.CipherConfiguration
{
	/// <summary>
	/// A rule that is forced in both encrypted list and unencrypted list, depending on network mode.
	/// </summary>
    public class CipherImplicitRule : XmlGenerable
	{
		#region Members
		/// <summary>
		/// Construction.
		/// </summary>
        public CipherImplicitRule(string value)
		{
			// The value is fixed at construction; only a Value attribute is written, with no
			// state, key type or description.
			this._value = value;
		}
		/// <summary>
		/// ToXmlCallback.
		/// </summary>
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Value", this._value, w);
		}
		#endregion
        private readonly string _value;
    }
}
