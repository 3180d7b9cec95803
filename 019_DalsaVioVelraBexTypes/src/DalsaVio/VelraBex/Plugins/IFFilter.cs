/*
 * Groups child filters under one condition and renders them as a single SQL expression. IF AND
 * joins the children's clauses with AND and IF OR joins them with OR; IF NOT joins them with OR
 * and negates the whole. The Name shown is derived from FilterType each time it changes. When
 * reading XML that has no FilterType attribute, FilterType is recovered from the Name attribute.
 */
using System;
using System.Globalization;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Filters on a monitoring log IF AND, IF OR or IF NOT
	/// </summary>
	public class IFFilter : LogFilter
	{
		ECondition _FilterType;

		#region Constructor

		public IFFilter() : base()
		{
			// _FilterType still holds its zero value here. Assigning FilterType would return early
			// on the equal value, so Name is set directly.
			Name = FilterTypeToName(_FilterType);
		}

		public IFFilter(IFFilter filter) : base(filter)
		{
			if (filter == null)
			{
				throw new ArgumentNullException("filter");
			}
			FilterType = filter.FilterType;
		}
		#endregion
		
		#region Properties

		[System.ComponentModel.Browsable(false)]
		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}

		[LocalizableCategory("Filter criteria", 0, "generic_action_settings"),
		LocalizableName("Condition"),
		LocalizableEnumTypeConverter(new string[] {"IF AND",
		                             			   "IF OR",
		                                		   "IF NOT"}, typeof(ECondition)),
		EnumDisplayControl(new string[] {"generic_action_settings",
		                   				 "generic_action_settings",
		                   				 "generic_action_settings"}, typeof(ECondition)),
		Rank(1)]
		public ECondition FilterType
		{
			get
			{
				return _FilterType;
			}
			set
			{
				// An unchanged value returns early, leaving Name as it is.
				if (_FilterType == value)
				{
					return;
				}
				_FilterType = value;
				Name = FilterTypeToName(_FilterType);
			}
		}
		
		#endregion
		
		#region Methods

		private static string FilterTypeToName(ECondition filterType)
		{
			switch(filterType)
			{
				case ECondition.IF_AND:
					return FilterTest.IfAnd;
				case ECondition.IF_OR:
					return FilterTest.IfOr;
				case ECondition.IF_NOT:
					return FilterTest.IfNot;
				default:
					// A condition outside the three known values gets an empty name.
					return string.Empty;
			}
		}

		public override string ToFilterString(bool colorize)
		{
			try
			{
				// A disabled group adds nothing to the query, children included.
				if (State == ELogState.Disabled)
				{
					return string.Empty;
				}
				string type = string.Empty;
				if (FilterType == ECondition.IF_AND)
				{
					type = FilterTest.And;
				}
				else if ((FilterType == ECondition.IF_OR) || (FilterType == ECondition.IF_NOT) )
				{
					type = FilterTest.Or;
				}
				
				// An unknown condition also renders nothing.
				if (string.IsNullOrEmpty(type))
				{
					return string.Empty;
				}
				
				string str = Items.ToFilterString(type, colorize);

				// The whitespace check stops an empty group from rendering as NOT (). Children
				// rendering S give " NOT (S) ", the negation of their OR.
				if ((FilterType == ECondition.IF_NOT) && (!string.IsNullOrWhiteSpace(str)))
				{
					return string.Format(CultureInfo.InvariantCulture, " NOT ({0}) ", str);
				}
				return str;
			}
			catch(FormatException fe1)
			{
				Logger.Instance.ShowException(fe1, Logger.eLogMode.ExceptionDisplay, false);
			}
			return string.Empty;
		}
		#endregion
		
		#region Xml Serialization

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "FilterType", FilterType, w);
			base.ToXmlCallBack(sender, w);
		}
		
		// This is done to mantain compatibility (old file produces by admin server)
		protected override void OnAfterFillObjectFromXml(XmlNode node)
		{
			if (node == null)
			{
				return;
			}
			string id = null;
			// A FilterType attribute ends the scan at once, even after Name was seen, and
			// FilterType is left untouched here.
			foreach(XmlAttribute xa1 in node.Attributes)
			{
				if (xa1.Name == "FilterType")
				{
					// nothing to do
					return;
				}
				else if (xa1.Name == "Name")
				{
					id = xa1.Value;
				}
			}

			// Name="IF OR" sets FilterType to IF_OR, and the setter then renews Name from it.
			// Other names or a missing Name leave FilterType unchanged.
			switch(id)
			{
				case "IF AND":
					FilterType = ECondition.IF_AND;
					break;
				case "IF OR":
					FilterType = ECondition.IF_OR;
					break;
				case "IF NOT":
					FilterType = ECondition.IF_NOT;
					break;
				default:
					break;
			}
		}
		#endregion
	}
}
