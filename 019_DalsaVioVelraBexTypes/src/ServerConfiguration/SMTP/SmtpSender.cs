/*
 * Sender kind of SmtpMail that adds no members; copying passes the source to the SmtpMail
 * constructor.
 */
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.ServerConfiguration.SMTP
{
  public sealed class SmtpSender : SmtpMail
  {

    #region Constructors

    public SmtpSender()
    {
    }

    public SmtpSender(SmtpSender from)
      : base(from)
    {
    }

    #endregion
  }
}
