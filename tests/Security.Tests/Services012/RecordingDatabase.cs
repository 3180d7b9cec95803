using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DalsaVio._Utils;

namespace Security.Tests.Services012
{
	// A database client that records each stored procedure call; only the named procedures succeed,
	// returning the rows set for them in Tables.
	internal sealed class RecordingDatabase : RealProxy
	{
		private readonly string[] _succeeding;
		public readonly List<Tuple<string, SqlParameter[]>> Calls = new List<Tuple<string, SqlParameter[]>>();
		public readonly Dictionary<string, System.Data.DataTable> Tables = new Dictionary<string, System.Data.DataTable>();	// rows a procedure returns

		public RecordingDatabase(params string[] succeeding) : base(typeof(IDatabaseClient))
		{
			_succeeding = succeeding;
		}

		public IDatabaseClient Client
		{
			get { return (IDatabaseClient)GetTransparentProxy(); }
		}

		public override IMessage Invoke(IMessage message)
		{
			var call = (IMethodCallMessage)message;
			// The procedure name is taken to be the first string argument of any call.
			string procedure = call.Args.OfType<string>().FirstOrDefault();
			if (call.MethodName.StartsWith("ExecuteStoredProcedure"))
				Calls.Add(Tuple.Create(procedure, call.Args.OfType<SqlParameter[]>().FirstOrDefault() ?? new SqlParameter[0]));
			System.Data.DataSet rows = call.Args.OfType<System.Data.DataSet>().FirstOrDefault();
			if (rows != null && procedure != null && Tables.ContainsKey(procedure))
				rows.Tables.Add(Tables[procedure].Copy());
			// Calls returning bool report success only for the named procedures; every other
			// return type gets null.
			object result = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType == typeof(bool) ? (object)_succeeding.Contains(procedure) : null;
			return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
		}

		// "procedure(@a,@b)" for each call, in order.
		public IEnumerable<string> Signatures
		{
			get { return Calls.Select(c => c.Item1 + "(" + string.Join(",", c.Item2.Select(p => p.ParameterName)) + ")"); }
		}
	}
}
