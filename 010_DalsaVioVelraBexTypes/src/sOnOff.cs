/*
 * Wraps an eOnOff value so it can be tested directly in conditions and converted to and from
 * eOnOff implicitly; its text form is the enum member name.
 */
namespace DalsaVio.VelraBex._Types
{
	/////////////////////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// This structure represents an On/Off value
	/// </summary>
	/////////////////////////////////////////////////////////////////////////////////////////////////
	public struct sOnOff
	{
		eOnOff m_value;
		public sOnOff( eOnOff from )													{ m_value = from; }		
		public sOnOff( sOnOff from )													{ m_value = from.m_value; }
		/// <summary>
		/// Makes if (value) succeed only for On, while operator false reports Off; C# requires the
		/// two operators to be declared together.
		/// </summary>
		public static bool operator true( sOnOff lhs )									{ return (lhs.m_value == eOnOff.On); }
		public static bool operator false( sOnOff lhs )									{ return (lhs.m_value == eOnOff.Off); }
		public static implicit operator eOnOff( sOnOff rhs)								{ return rhs.m_value; }
		public static implicit operator sOnOff(eOnOff rhs)								{ return new sOnOff( rhs ); }
		public override string ToString( )												{ return m_value.ToString( ); }
	}
}
