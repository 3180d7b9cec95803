/*
 * Rule for an unencrypted path, with the same path-typed Value column. Its XML carries only State,
 * Description and Value, with no key type.
 */
using System.ComponentModel;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.CipherConfiguration
{
    public class CipherUnencryptedPath : CipherRule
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
		}
	}
}
