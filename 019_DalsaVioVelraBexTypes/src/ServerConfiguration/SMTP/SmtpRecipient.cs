/*
 * Recipient kind of SmtpMail that adds no members; copying passes the source to the SmtpMail
 * constructor.
 */
namespace DalsaVio.VelraBex.Types.ServerConfiguration.SMTP
{
  public sealed class SmtpRecipient : SmtpMail
  {

    #region Constructors

    public SmtpRecipient()
    {
    }

    public SmtpRecipient(SmtpRecipient from)
      : base(from)
    {
    }

    #endregion
  }
}
