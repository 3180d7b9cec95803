/*
 * Stores five overflow-protection options, each an eOverflowState, and exposes them three ways: as
 * properties for display, as one packed int through the internal Value, and as XML attributes
 * through ToXmlCallBack. Clone relies on the copy constructor, and because all five fields are
 * enums, copies are independent.
 */
#region Using directives

using System.Xml;
using System;
using System.ComponentModel;

using DalsaVio.VelraBex;
using DalsaVio._Controls;
using DalsaVio._Utils;

#endregion

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Unlike NetworkControl and ProcessControl, this class is not sealed and implements
	/// ICloneable.
	/// </summary>
	public class OverflowCategories
		: XmlGenerable
		, ICloneable
	{
		#region _KernelRand

		/// <summary>
		/// None of the five fields has an initializer, so a new instance starts with each at the
		/// zero value of eOverflowState.
		/// </summary>
		private eOverflowState _KernelRand;

		#endregion

		#region _RetlibC

		private eOverflowState _RetlibC;

		#endregion

		#region _Honeypot

		private eOverflowState _Honeypot;

		#endregion

		#region _NoeXecute

		private eOverflowState _NoeXecute;

		#endregion

		#region _Backtrace

		private eOverflowState _Backtrace;

		#endregion

		#region Kernel randomizing

		[LocalizableName("__KRP__")]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.GreenCircle, StaticImageList.eImages.GrayCircle }, typeof(eOverflowState), typeof(EnumDisplayControl), false, true, true, true)]
		public eOverflowState KernelRand
		{
			get
			{
				return _KernelRand;
			}
			set
			{
				_KernelRand = value;
			}
		}

		#endregion

		#region Return as C function call

		[LocalizableName("__RCP__")]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.GreenCircle, StaticImageList.eImages.GrayCircle }, typeof(eOverflowState), typeof(EnumDisplayControl), false, true, true, true)]
		public eOverflowState RetlibC
		{
			get
			{
				return _RetlibC;
			}
			set
			{
				_RetlibC = value;
			}
		}

		#endregion

		#region Honeypot

		[LocalizableName("__HPP__")]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.GreenCircle, StaticImageList.eImages.GrayCircle }, typeof(eOverflowState), typeof(EnumDisplayControl), false, true, true, true)]
		public eOverflowState Honeypot
		{
			get
			{
				return _Honeypot;
			}
			set
			{
				_Honeypot = value;
			}
		}

		#endregion

		#region Not executable stack

		[LocalizableName("__NXP__")]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.GreenCircle, StaticImageList.eImages.GrayCircle }, typeof(eOverflowState), typeof(EnumDisplayControl), false, true, true, true)]
		public eOverflowState NoeXecute
		{
			get
			{
				return _NoeXecute;
			}
			set
			{
				_NoeXecute = value;
			}
		}

		#endregion

		#region Backtrace

		[LocalizableName("__BKP__")]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.GreenCircle, StaticImageList.eImages.GrayCircle }, typeof(eOverflowState), typeof(EnumDisplayControl), false, true, true, true)]
		public eOverflowState Backtrace
		{
			get
			{
				return _Backtrace;
			}
			set
			{
				_Backtrace = value;
			}
		}

		#endregion

		#region Value

		/// <summary>
		/// Internal, hidden by Browsable(false), and without a setter: a bitmask derived from the
		/// five states and rebuilt on every read.
		/// </summary>
		[Browsable(false)]
		internal int Value
		{
			get
			{
				// The low value 3 is present in every result and only bits 16 to 20 vary. Example:
				// KernelRand and Backtrace off, the rest not off, gives 3 | 0x10000 | 0x100000 =
				// 0x110003; all five off gives 0x1F0003.
				int defValue = 3;
				// Only the off state sets a bit; any other value of eOverflowState, named or not,
				// leaves that bit clear.
				if(eOverflowState.off == KernelRand)
					defValue |= 0x10000;
				if(eOverflowState.off == RetlibC)
					defValue |= 0x20000;
				if(eOverflowState.off == Honeypot)
					defValue |= 0x40000;
				if(eOverflowState.off == NoeXecute)
					defValue |= 0x80000;
				if(eOverflowState.off == Backtrace)
					defValue |= 0x100000;
				return defValue;
			}
		}

		#endregion

		#region constructors

		public OverflowCategories()
		{
		}

		/// <summary>
		/// Reads the private fields of from directly, which C# allows within the same class; the
		/// order differs from the declarations but each field is copied once. A null from throws
		/// NullReferenceException.
		/// </summary>
		public OverflowCategories(OverflowCategories from)
		{
			_KernelRand = from._KernelRand;
			_Backtrace = from._Backtrace;
			_NoeXecute = from._NoeXecute;
			_Honeypot = from._Honeypot;
			_RetlibC = from._RetlibC;
		}

		#endregion

		/// <summary>
		/// Writes the five states in the order KernelRand, Backtrace, NoeXecute, Honeypot, RetlibC;
		/// the derived Value is not written.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "KernelRand", KernelRand, w);
			XmlUtils.WriteAttribute(this, "Backtrace", Backtrace, w);
			XmlUtils.WriteAttribute(this, "NoeXecute", NoeXecute, w);
			XmlUtils.WriteAttribute(this, "Honeypot", Honeypot, w);
			XmlUtils.WriteAttribute(this, "RetlibC", RetlibC, w);
		}

		#region ICloneable Members

		/// <summary>
		/// Returns the copy typed as object, so callers cast it back to OverflowCategories.
		/// </summary>
		public object Clone()
		{
			return new OverflowCategories(this);
		}

		#endregion
	}
}
