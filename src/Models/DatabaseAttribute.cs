/*
 * A named column of a database: Values holds the values PivotValues assigns to it, and Equator
 * compares attributes by Name alone.
 */
using System.Collections.Generic;

namespace TormeVo.WpfApp.Models
{
    public class DatabaseAttribute
    {
        public string Name { get; set; }
        public List<DatabaseValue> Values { get; set; }

        /// <summary>
        /// Values must be set first, as PivotValues does; otherwise reading this throws.
        /// </summary>
        public string ValueCount
        {
            get { return Values.Count.ToString(); }
        }

        public class Equator : IEqualityComparer<DatabaseAttribute>
        {
            public bool Equals(DatabaseAttribute x, DatabaseAttribute y)
            {
                return x.Name == y.Name;
            }

            public int GetHashCode(DatabaseAttribute obj)
            {
                return obj.Name == null ? 0 : obj.Name.GetHashCode();
            }
        }
    }
}
