/*
 * Adds a helper that runs raw SQL with its parameters through EF Core and asynchronously reads
 * every row, mapped to T, into a list.
 */
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace CSETWebCore.DataLayer.Model
{
    public static class DbContextExtensions
    {
        public static Task<List<T>> SqlQueryAsync<T>(this DbContext db, string sql, object[] parameters, CancellationToken cancellationToken)
        {
            return db.Database.SqlQueryRaw<T>(sql, parameters).ToListAsync(cancellationToken);
        }
    }
}
