/*
 * One grid row: a value list, starting empty, that pivoting fills per attribute.
 */
using System.Collections.Generic;

namespace TormeVo.WpfApp.Models
{
    public class DatabaseRow
    {
        public DatabaseRow()
        {
            Values = new List<DatabaseValue>();
        }

        public List<DatabaseValue> Values { get; set; }
    }
}
