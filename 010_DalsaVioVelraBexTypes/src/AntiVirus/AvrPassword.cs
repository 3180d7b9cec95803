using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.Xml;
using DalsaVio._Types;
using System.ComponentModel;
using DalsaVio.VelraBex._Types.AntiVirus.Converter;
using DalsaVio._Localization;
using System.Drawing.Design;

namespace DalsaVio.VelraBex._Types.AntiVirus {
   /// <summary>
   /// Gestion du mot de passe antivirus (contenu et modules à protéger)
   /// </summary>
   public class AvrPassword : XmlGenerable, IIniConf {
      #region Attributes
      /// <summary>
      /// pwd chiffré
      /// </summary>
      private string _encodedAvPassword = string.Empty;
      /// <summary>
      /// soft id de la cert modifiée
      /// </summary>
      private string _modCertSoftid = string.Empty;
      /// <summary>
      /// Mot de passe antivirus modifiable
      /// </summary>
      private Password _avPassword = new Password();
      /// <summary>
      /// Liste des zones à protéger par mot de passe
      /// </summary>
      private AvPasswordParam _areasToProtect;
      #endregion

      #region Properties
      /// <summary>
      /// pwd chiffré
      /// </summary>
      [Browsable(false)]
      public string EncodedAvPassword {
         get { return _encodedAvPassword; }
         set { _encodedAvPassword = value; }
      }
      /// <summary>
      /// soft id de la cert modifiée
      /// </summary>
      [Browsable(false)]
      public string ModCertSoftid {
         get { return _modCertSoftid; }
         set { _modCertSoftid = value; }
      }
      /// <summary>
      /// Mot de passe antivirus
      /// </summary>
      [TypeConverter(typeof(PasswordNameConverter)),
      LocalizableName("password"), Rank(1),
      PasswordBoxAttribut(true)
      ]
      public Password AvPassword {
         get { return this._avPassword; }
         set {
            // The rules are checked in order: longer than 20, then empty, then disallowed
            // characters. On the first failure the method throws and the previous password is
            // kept. Accepted lengths are 1 to 20.
            if (value.PasswordString.Length > 20) {
               throw new DalsaVioException(Messages.GetString("__av_pwd_too_long"));
            }
            else if (value.PasswordString.Length == 0) {
               throw new DalsaVioException(Messages.GetString("__av_pwd_too_short"));
            }
            else if (!isAlphanumeric(value.PasswordString)) {
               throw new DalsaVioException(Messages.GetString("__av_pwd_invalid_char"));
            }
            else { _avPassword = value; }
         }
      }
      /// <summary>
      /// list des zones à protéger par mot de passe
      /// </summary>
      [LocalizableName("__av_areas_to_protect__"),
      TypeConverter(typeof(AvPasswordSettingsConverter)),
      Editor(typeof(AvPasswordSettingsUITypeEditor), typeof(UITypeEditor)),
      Rank(2)
      ]
      public AvPasswordParam AreasToProtect {
         get { return _areasToProtect; }
         set { _areasToProtect = value; }
      }
      #endregion

      #region Methods
      /// <summary>
      /// Vérifier si le pwd contient des caractéres non autorisés
      /// </summary>
      /// <param name="str"></param>
      /// <returns></returns>
      bool isAlphanumeric(string str) {
         // A null string counts as not allowed.
         if (str == null) {
            return false;
         }
         for (int i = 0; i < str.Length; ++i) {
            // Anything Char.IsLetterOrDigit accepts is allowed, including non-ASCII Unicode
            // letters and digits, plus the plain space character. For example, "abc 12" passes,
            // while "abc-12" or a tab fails.
            if ((!Char.IsLetterOrDigit(str[i])) && (str[i] != ' ')) {
               return false; // found a non-alphanumeric character --> false
            }
         }
         return true; // if we made it to here, then all were alphanumeric
      }
      /// <summary>
      /// Constructeur
      /// </summary>
      public AvrPassword() {
         _areasToProtect = new AvPasswordParam();
         // The field initializer has already created the Password. Its string is replaced directly
         // here, bypassing the setter, so a fresh instance never holds an empty password.
         if (_avPassword.PasswordString.Length == 0) {
            _avPassword.PasswordString = "password";
         }
      }
      /// <summary>
      /// Ajout des éléments à l'OBL
      /// </summary>
      /// <param name="iniConf">OBL</param>
      public void FillIniConfig(AvrIniConfig iniConf) {
         //zones à protéger
         iniConf.AddValue("COMMON", "SecurityExtension", "0x" + String.Format("{0:x8}", AreasToProtect.SumParameter));

         // génération du résumé du pwd pour le moteur : hash
         string condensat = string.Empty;
         // Besides writing to the INI, this method refreshes _encodedAvPassword from the current
         // password and _modCertSoftid. EncodedAvPassword reflects the current password only after
         // this call.
         iniConf.AvrCRYPTO_AVGenPasswordHashWEx(out condensat, this._avPassword.PasswordString);
         // Only the hash produced above is written to COMMON/Password. The password text is not
         // written to the INI.
         iniConf.AddValue("COMMON", "Password", condensat);

         // génération et sauvegarde du pwd chiffré pour mot de passe : AES
         this._encodedAvPassword = iniConf.EncryptAvPasswordAes256(this._avPassword.PasswordString, this._modCertSoftid);
      }
      /// <summary>
      /// Initialisation de l'objet depuis Xml
      /// </summary>
      /// <param name="node">Node Xml</param>
      public override void FromXml(XmlNode node, XmlGenerableEvent ev) {
         XmlUtils.FillObjectFromXml(this, node);
         // The areas to protect are read from the same node after this object's own attributes and
         // before base.FromXml, so events in ev see both.
         this.AreasToProtect.FromXml(node, ev);
         base.FromXml(node, ev);
      }
      /// <summary>
      /// Génération de l'XML
      /// </summary>
      /// <param name="sender">Objet du handler</param>
      /// <param name="w">Objet XmlTextWriter d'alimentation</param>
      public override void ToXmlCallBack(object sender, XmlTextWriter w) {
         // The password is written as its text under AvPassword. EncodedAvPassword and
         // ModCertSoftid are not written by this method.
         XmlUtils.WriteAttribute(this, "AvPassword", this._avPassword.PasswordString, w);
         // AreasToProtect appears both as the ScanParameters attribute and through its own
         // callback, which writes into the same element.
         XmlUtils.WriteAttribute(this, "ScanParameters", this.AreasToProtect, w);
         this.AreasToProtect.ToXmlCallBack(sender, w);
      }
      #endregion
   }
}
