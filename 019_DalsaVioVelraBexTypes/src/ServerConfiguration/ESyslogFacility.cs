/*
 * Syslog facility codes numbered 0 to 23 in the order listed, so each member's value is its
 * facility number.
 */
namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	// see <a href="http://www.faqs.org/rfcs/rfc3164.html">RFC-3164</a> for more information.
   public enum ESyslogFacility
	{
	  Kernel = 0 ,
		  UserLevel ,
		  MailMsg ,
		  SystemDaemons ,
		  SecurityAuthorization ,
		  Internally ,
		  LinePrinter ,
		  NetworkNews ,
		  UUCP ,
		  ClockDaemon ,
		  SecurityAuthorization2 ,
		  FTP ,
		  NTP ,
		  LogAudit ,
		  LogAlert ,
		  ClockDaemon2 ,
		  /// <summary>
		  /// Counting on from Kernel at zero, Local0 is 16 and Local7 is 23.
		  /// </summary>
		  Local0 ,
		  Local1 ,
		  Local2 ,
		  Local3 ,
		  Local4 ,
		  Local5 ,
		  Local6 ,
		  Local7
	}
}
