namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	// see <a href="http://www.faqs.org/rfcs/rfc3164.html">RFC-3164</a> for more information.
   public enum ESyslogSeverity
	{
	  /// <summary>
	  /// Values 0 to 7 are the syslog severity codes, where lower means more severe.
	  /// </summary>
	  Emergency = 0,
		  Alert ,
		  Critical ,
		  Error ,
		  Warning ,
		  Notice ,
		  Informational ,
		  Debug
	}
}
