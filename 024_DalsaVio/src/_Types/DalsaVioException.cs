using System;

namespace DalsaVio._Types
{
	/// <summary>
	/// Error raised by the product's own code; its message is meant for the user.
	/// </summary>
	[Serializable]
	public class DalsaVioException : Exception
	{
		public DalsaVioException(string message) : base(message)
		{
		}
	}
}
