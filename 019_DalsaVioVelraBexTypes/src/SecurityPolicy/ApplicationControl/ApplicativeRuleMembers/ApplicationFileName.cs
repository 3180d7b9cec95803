/*
 * Holds an application's display name together with its real file name. The file name is
 * lower-cased on every path that sets it, and the display name is trimmed when it is set through
 * its property. ToString and Equals use only the file name, so entries that differ only in display
 * name compare equal. XML output writes both values as attributes after the base attributes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Xml;

using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
	public sealed class ApplicationFileName: SKObject, IEquatable<ApplicationFileName>
	{
		private string _applicationFileName = string.Empty;
		
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		public string ApplicationRealFileName
		{
			get { return _applicationFileName; }
			// A null assignment is ignored and the previous value is kept; "C:\App.EXE" is stored
			// as "c:\app.exe".
			set 
			{ 
				if (value != null) 
				{
					_applicationFileName = value.ToLowerInvariant();
				}
			}
		}
		
		private string _applicationName = string.Empty;
		
		public string ApplicationName
		{
			get { return _applicationName; }
			set 
			{	
				// Null is ignored here too, and surrounding spaces are removed, so " Editor "
				// becomes "Editor".
				if (value != null) 
				{
					_applicationName = value.Trim();
				} 
			}
		}
		
		public override string ToString()
		{
			return _applicationFileName;
		}
		
		public ApplicationFileName(){}
		
		
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		public ApplicationFileName(ApplicationFileName from)
		{
			if( from==null )
			{
				throw new ArgumentNullException("from");
			}
			
			_applicationName = from._applicationName;
			_applicationFileName = from._applicationFileName.ToLowerInvariant();
		}
		
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		public ApplicationFileName( string applicationName, string applicationFileName )
		{
			if( applicationName==null )
			{
				throw new ArgumentNullException("applicationName");
			}
			
			if( applicationFileName==null )
			{
				throw new ArgumentNullException("applicationFileName");
			}
			
			// The name is stored as given, without the trimming that the ApplicationName setter
			// applies.
			_applicationName = applicationName;
			
			_applicationFileName = applicationFileName.ToLowerInvariant();
		}
		
		public override void ToXmlCallBack( object sender, XmlTextWriter w )
		{
			base.ToXmlCallBack( sender , w);
			XmlUtils.WriteAttribute( sender, "ApplicationName", this.ApplicationName ,w );
			XmlUtils.WriteAttribute( sender, "ApplicationRealFileName", this.ApplicationRealFileName ,w );
		}
		
		public bool Equals(ApplicationFileName other)
		{
			if( other==null )
			{
				return false;
			}
			
			// An ordinal comparison is enough because both sides are stored lower-case, so "A.EXE"
			// and "a.exe" given at construction compare equal.
			return ApplicationRealFileName.Equals(other.ApplicationRealFileName, StringComparison.Ordinal);
		}
	}
}
