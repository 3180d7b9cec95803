/*
 * Rule for an encrypted path, with a path-typed Value column. Its XML adds Value and the key type
 * to the base State and Description attributes.
 */
using System.ComponentModel;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CipherConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.CipherConfiguration
{
    public class CipherEncryptedPath : CipherRule
	{
		[LocalizableName("__g_column_value__")]
		[Rank(2)]
		[TypeConverter(typeof(CipherPathTypeConverter))]
        public override string Value { get; set; }

        /// <summary>
		/// ToXmlCallback.
		/// </summary>
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			XmlUtils.WriteAttribute(this, "Value", Value, w);
			XmlUtils.WriteAttribute(this, "EncryptionKeyType", this.EncryptionKeyType.ToString(), w);
		    // The key type is written twice: once as its enum name and once as its integer in
		    // invariant culture.
		    XmlUtils.WriteAttribute(this, "EncryptionKeyTypeInt", ((int)this.EncryptionKeyType).ToString(System.Globalization.CultureInfo.InvariantCulture), w);
		}
	}
}
