using System;

namespace DalsaVio.VelraBex.Types.License
{
	/// <summary>
	/// Gets the count per version of agent deployed in VLS
	/// </summary>
	public class AgentsLicenseCount
	{
		/// <summary>
		/// The number of server agent deployed
		/// </summary>
		public int Server { get; set; }

		/// <summary>
		/// The total of Server agents deployed
		/// </summary>
		public int TotalServer
		{
			get { return Server; }
		}

		/// <summary>
		/// The number of secure agent deployed
		/// </summary>
		public int Secure { get; set; }

		/// <summary>
		/// The total of Secure agents deployed
		/// </summary>
		public int TotalSecure
		{
			get{ return Secure; }
		}

		/// <summary>
		/// The number of professional agent deployed
		/// </summary>
		public int Professional { get; set; }

		/// <summary>
		/// The total of professional agents deployed
		/// </summary>
		public int TotalProfessional
		{
			get { return Professional; }
		}

		/// <summary>
		/// The total of deployed agents in VLS
		/// </summary>
		public int Total
		{
			// Sum of the three agent counts; for 2 server, 5 secure and 10 professional agents
			// this is 17.
			get { return (TotalServer + TotalSecure + TotalProfessional); }
		}

        /// <summary>
        /// The date of the start detection of the agents licenses count
        /// </summary>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Set only through the two-argument constructor; the parameterless one leaves it zero and
        /// Date at DateTime.MinValue.
        /// </summary>
        public TimeSpan TimeElapsed { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="AgentsLicenseCount"/> class.
		/// </summary>
        public AgentsLicenseCount()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AgentsLicenseCount"/> class.
		/// </summary>
		/// <param name="date">The date of the detection</param>
		public AgentsLicenseCount(DateTime date, TimeSpan diff)
		{
			Date = date;
            TimeElapsed = diff;
		}
	}
}
