using System;
using System.Collections.Generic;
using System.Data;

namespace App
{
    /// <summary>
    /// A converted address position: the fields of the first row of the conversion reply, by
    /// column name.
    /// </summary>
    class Address : SortedDictionary<string, object>
    {
        /// <summary>
        /// Null for a reply without rows.
        /// </summary>
        public static Address FromDataTable(DataTable table)
        {
            if (table == null || table.Rows.Count == 0)
            {
                return null;
            }
            var address = new Address();
            foreach (DataColumn column in table.Columns)
            {
                object value = table.Rows[0][column];
                address.Add(column.ColumnName, value == DBNull.Value ? null : value);
            }
            return address;
        }
    }
}
