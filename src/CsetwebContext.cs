/*
 * Declares the EF Core context, which is built only from the options it is given, and the
 * procedures class, which keeps that one context for all of its calls.
 */
using Microsoft.EntityFrameworkCore;

namespace CSETWebCore.DataLayer.Model
{
    public partial class CsetwebContext : DbContext
    {
        public CsetwebContext(DbContextOptions<CsetwebContext> options)
            : base(options)
        {
        }
    }

    public partial class CsetwebContextProcedures
    {
        private readonly CsetwebContext _context;

        public CsetwebContextProcedures(CsetwebContext context)
        {
            _context = context;
        }
    }
}
