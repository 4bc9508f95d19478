/*
 * Holds a flat list of entries, each pairing a value string with a header string, and can list
 * which headers occur among them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeVo.WpfApp.LabelClasses
{
    public class DataStructure
    {
        public DataStructure()
        {

        }

        public List<DataValue> Values { get; set; }

        public List<String> GetHeaders()
        {
            // Values stays null until a caller assigns it, so this throws before a list is set; a
            // header used by several entries appears once in the result.
            return Values.Select(a => a.Header).Distinct().ToList();
        }
        
    }

    public class DataValue
    {

        public String Value { get; set; }
        public String Header { get; set; }
    }
}
