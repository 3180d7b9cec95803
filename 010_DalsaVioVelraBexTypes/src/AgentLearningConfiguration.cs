/*
 * Holds the learning period settings: a start date never earlier than 1 January 1970, a duration
 * kept between 1 and 60 days, an execution count kept between 1 and 60, and a hidden stop flag.
 * The setters clamp out-of-range values rather than reject them, and ToXmlCallBack writes all four
 * values as attributes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// This class stores learning time configurations.
	/// </summary>
	public sealed class AgentLearningConfiguration : DalsavioObject
	{
		private eOnOff _StopAgent;

		private LearningDate _Time = new LearningDate(new DateTime(1970, 1, 1));
		[Rank(0)]
		[LocalizableName("__g_column_date_start__")]
		[TypeConverter(typeof(DateTypeConverter))]
		[System.ComponentModel.Editor(typeof(DateTypeEditor), typeof(UITypeEditor))]
		public LearningDate Time
		{
			get
			{
				return _Time;
			}
			set
			{
				LearningDate dateMin = new LearningDate(new DateTime(1970, 1, 1));
				// A value that is not strictly later than 1 January 1970, including that date
				// itself, is replaced by a new minimum date object.
				if (dateMin.Time < value.Time)
					_Time = value;
				else
					_Time = dateMin;
			}
		}

		private TimeValue _Duration = new TimeValue(10, eTimeValueFormat.Days);
		[Rank(2)]
		[LocalizableName("Learning Duration")]
		[TypeConverter(typeof(TimeTypeConverterD))]
		public TimeValue Duration
		{
			get
			{
				return _Duration;
			}
			set
			{
				// Stored first and then clamped on Days, so 0 days becomes 1 and 90 days becomes
				// 60.
				_Duration = value;
				if (_Duration.Days < 1)
					_Duration.Days = 1;
				if (_Duration.Days > 60)
					_Duration.Days = 60;
			}
		}

		private uint _LearningCount = 10;
		[Rank(3)]
		[LocalizableName("Number of execution")]
		[TypeConverter(typeof(UInt32Converter))]
		public uint LearningCount
		{
			get
			{
				return _LearningCount;
			}
			set
			{
				// Same clamp as Duration: 0 becomes 1 and 100 becomes 60.
				_LearningCount = value;
				if (_LearningCount < 1)
					_LearningCount = 1;
				if (_LearningCount > 60)
					_LearningCount = 60;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public eOnOff StopAgent
		{
			get
			{
				return _StopAgent;
			}
			set
			{
				_StopAgent = value;
			}
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public AgentLearningConfiguration()
		{
		}

		/// <summary>
		/// Instantiate an AgentLearningConfiguration from an existing one.
		/// </summary>
		public AgentLearningConfiguration(AgentLearningConfiguration conf)
		{
			// LearningDate is a class, so the copy refers to the same date object as the source.
			_Time = conf._Time;
			_Duration = conf._Duration;
			_LearningCount = conf._LearningCount;
			_StopAgent = conf.StopAgent;
		}

		#region IXmlGenerable Members

		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Time", Time, w);
			XmlUtils.WriteAttribute(this, "Duration", Duration, w);
			XmlUtils.WriteAttribute(this, "LearningCount", LearningCount, w);
			XmlUtils.WriteAttribute(this, "StopAgent", StopAgent, w);
		}

		#endregion
	}
}
