/*
 * Holds the settings for one SMTP server and writes them out as XML attributes. The default
 * constructor sets empty address, login and password on port 25, with Tls and Auth off. The copy
 * constructor takes over every property, including Auth. Tls is marked not browsable, so it is
 * hidden from property displays while the other settings carry localized labels.
 */
using System;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Types.ServerConfiguration.SMTP
{
  using System.ComponentModel;
  using CommonConfiguration;

  public sealed class SmtpServer : XmlGenerable
  {

    #region Constructors

    public SmtpServer()
    {
      Login = String.Empty;
      Password = new SKPassword(String.Empty);
      Address = String.Empty;
      // 25 is the standard SMTP port.
      Port = 25;
      Tls = false;
    }

    public SmtpServer(SmtpServer from)
    {
      // A null source throws ArgumentNullException before any property is set.
      if(from == null)
      {
        throw new ArgumentNullException("from");
      }

      Login = from.Login;
      Password = from.Password;
      Address = from.Address;
      Port = from.Port;
      Tls = from.Tls;
      Auth = from.Auth;
    }

    #endregion

    #region Properties

    [LocalizableName("__g_label_smtpserver__"), DalsaVio._Utils.Rank(1)]
    public string Address
    {
      get;
      set;
    }

    [LocalizableName("__g_label_smtpport__"), DalsaVio._Utils.Rank(2)]
    public ushort Port
    {
      get;
      set;
    }

    [Browsable(false)]
    public bool Tls
    {
      get;
      set;
    }

    [LocalizableName("__g_label_smtplogin__"), DalsaVio._Utils.Rank(3)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Login")]
    public string Login
    {
      get;
      set;
    }

    [LocalizableName("__g_label_smtppassword__"), DalsaVio._Utils.Rank(4)]
    [TypeConverter(typeof(SKPasswordNameConverter))]
    [PasswordBoxAttribut(true)]
    public SKPassword Password
    {
      get;
      set;
    }

    [LocalizableName("__g_label_authentication__")]
    public bool Auth
    {
      get;
      set;
    }



    #endregion

    #region XmlGenerable Members

    /// <summary>
    /// Writes the six settings as attributes in a fixed order, with the password as its
    /// PasswordString text; Tls is written even though it is hidden from display.
    /// </summary>
    public override void ToXmlCallBack(object sender, XmlTextWriter w)
    {
      XmlUtils.WriteAttribute(this, "Address", Address, w);
      XmlUtils.WriteAttribute(this, "Port", Port, w);
      XmlUtils.WriteAttribute(this, "Auth", Auth, w);
      XmlUtils.WriteAttribute(this, "Login", Login, w);
      XmlUtils.WriteAttribute(this, "Password", Password.PasswordString, w);
      XmlUtils.WriteAttribute(this, "Tls", Tls, w);
    }

    #endregion
  }
}
