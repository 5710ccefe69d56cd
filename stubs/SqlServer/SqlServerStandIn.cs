// Stand-in for SQL Server, which can't run on these machines: an EF Core interceptor that opens no
// connection and answers each command from an in-memory SQLite database made from the project's
// T-SQL script. `EXEC @rv = [dbo].[Name] @a = @b, ...` runs the kept body of procedure Name with
// each @a bound to parameter b's value, then sets @rv to 0, the code of a procedure that ends normally.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace SqlServer
{
    public class SqlServerStandIn : DbCommandInterceptor, IDbConnectionInterceptor
    {
        private readonly SqliteConnection _database = new SqliteConnection("Data Source=:memory:");
        private readonly Dictionary<string, string> _procedures = new Dictionary<string, string>();

        public SqlServerStandIn(string scriptPath)
        {
            _database.Open();
            foreach (var batch in Regex.Split(File.ReadAllText(scriptPath), @"^\s*GO\s*$", RegexOptions.Multiline))
            {
                var procedure = Regex.Match(batch, @"CREATE PROCEDURE \[dbo\]\.\[(\w+)\].*?\bAS\b(.*)", RegexOptions.Singleline);
                if (procedure.Success)
                    _procedures[procedure.Groups[1].Value] = procedure.Groups[2].Value;
                else
                    Run(batch, new Dictionary<string, object>(), command => command.ExecuteNonQuery());
            }
        }

        /// <summary>
        /// SQL Server's provider would open a real connection here; this stub suppresses the
        /// opening, so nothing connects.
        /// </summary>
        public ValueTask<InterceptionResult> ConnectionOpeningAsync(DbConnection connection, ConnectionEventData eventData, InterceptionResult result, CancellationToken cancellationToken = default)
            => new ValueTask<InterceptionResult>(InterceptionResult.Suppress());

        public override ValueTask<InterceptionResult<int>> NonQueryExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<int> result, CancellationToken cancellationToken = default)
            => new ValueTask<InterceptionResult<int>>(InterceptionResult<int>.SuppressWithResult(Execute(command, sqlite => sqlite.ExecuteNonQuery())));

        public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result, CancellationToken cancellationToken = default)
            => new ValueTask<InterceptionResult<DbDataReader>>(InterceptionResult<DbDataReader>.SuppressWithResult(Execute(command, sqlite => sqlite.ExecuteReader())));

        private T Execute<T>(DbCommand command, Func<SqliteCommand, T> run)
        {
            var parameters = command.Parameters.Cast<DbParameter>().ToDictionary(p => p.ParameterName.TrimStart('@'));
            DbParameter Parameter(string name) => parameters.TryGetValue(name, out var parameter)
                ? parameter : throw new InvalidOperationException($"Must declare the scalar variable \"@{name}\".");

            var exec = Regex.Match(command.CommandText, @"^\s*EXEC @(\w+) = \[dbo\]\.\[(\w+)\](.*)$", RegexOptions.Singleline);
            if (!exec.Success)
                return Run(command.CommandText, parameters.ToDictionary(p => p.Key, p => p.Value.Value), run);

            if (!_procedures.TryGetValue(exec.Groups[2].Value, out var body))
                throw new InvalidOperationException($"Could not find stored procedure '{exec.Groups[2].Value}'.");
            var arguments = Regex.Matches(exec.Groups[3].Value, @"@(\w+) = @(\w+)")
                .ToDictionary(argument => argument.Groups[1].Value, argument => Parameter(argument.Groups[2].Value).Value);
            var returnValue = Parameter(exec.Groups[1].Value);
            var rows = Run(body, arguments, run);
            // SQL Server sets the return parameter to the value of a RETURN in the procedure; this
            // stub stores 0 whatever the body does.
            returnValue.Value = 0;
            return rows;
        }

        private T Run<T>(string sql, Dictionary<string, object> values, Func<SqliteCommand, T> run)
        {
            var command = _database.CreateCommand();
            command.CommandText = sql;
            foreach (var value in values)
                command.Parameters.AddWithValue("@" + value.Key, value.Value ?? DBNull.Value);
            return run(command);
        }
    }
}
