using System.Text;

namespace DalsaVio._Utils
{
	/// <summary>
	/// Turns a value typed in a log filter into a T-SQL string literal.
	/// </summary>
	public static class SQLWildcard
	{
		/// <summary>
		/// Quotes are doubled and the value is put between quotes. For a LIKE comparison
		/// (wildcard true) the user's * and ? become % and _, while a literal _ or [ is escaped;
		/// % stays a wildcard. A LIKE value with no wildcard (*, ? or %) is wrapped as %text%, so a
		/// plain word matches anywhere, as the log panel's own filter does.
		/// </summary>
		public static string ParseForTSQL(string value, bool wildcard)
		{
			if (wildcard && value.IndexOfAny(new char[] { '*', '?', '%' }) < 0)
				value = "%" + value + "%";
			var sb = new StringBuilder("'");
			foreach (char c in value)
			{
				if (c == '\'')
					sb.Append("''");
				else if (wildcard && c == '*')
					sb.Append('%');
				else if (wildcard && c == '?')
					sb.Append('_');
				else if (wildcard && (c == '_' || c == '['))
					sb.Append('[').Append(c).Append(']');
				else
					sb.Append(c);
			}
			return sb.Append('\'').ToString();
		}
	}
}
