/*
 * Holds the value that a procedure call hands back through its return parameter; only code in the
 * same assembly can set it.
 */
using System;

namespace CSETWebCore.DataLayer.Model
{
    public class OutputParameter<TValue>
    {
        public TValue Value { get; private set; }

        internal void SetValue(object value)
        {
            // Both null and DBNull become default(TValue), so an int reads 0; any other value is
            // unboxed as TValue.
            Value = value == null || value == DBNull.Value ? default : (TValue)value;
        }
    }
}
