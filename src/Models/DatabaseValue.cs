/*
 * A cell's text and its attribute; AttributeName needs Attribute set, reading its Name.
 */
using System;

namespace TormeVo.WpfApp.Models
{
    public class DatabaseValue
    {
        public string Value { get; set; }

        public string AttributeName
        {
            get { return Attribute.Name; }
        }

        public DatabaseAttribute Attribute { get; set; }
    }
}
