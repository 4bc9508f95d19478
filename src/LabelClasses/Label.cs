/*
 * Holds the text values printed on one label, in the order given, and derives from how many there
 * are the columns and rows they fill, each capped at two.
 */
using System;
using System.Collections.Generic;

namespace TormeVo.WpfApp.LabelClasses
{
    public class Label
    {
        /// <summary>
        /// Each argument becomes one LabelValue in argument order; a call with no arguments leaves
        /// an empty list, the same as the parameterless constructor.
        /// </summary>
        public Label(params String[] values)
        {
            
            Values = new List<LabelValue>();
            for(int i = 0; i < values.Length; i++)
            {
                Values.Add(new LabelValue() { Value = values[i] });
            }
        }
        public Label()
        {
            Values = new List<LabelValue>();
        }

        public List<LabelValue> Values { get; set; }

        public int Columns
        {
            get
            {
                // A null list gives 0; one value gives 1 column, and two or more give 2 however
                // many there are.
                if(Values != null)
                {
                    if (Values.Count > 1)
                        return 2;
                    else
                        return 1;
                }
                return 0;
            }
        }

        public int Rows
        {
            get
            {
                if (Values != null)
                {
                    // A second row is needed only from the third value on: 2 values give 2 columns
                    // by 1 row, and 3 or more give 2 by 2.
                    if (Values.Count > 2)
                        return 2;
                    else
                        return 1;
                }
                return 0;
            }
        }
 
    }

    public class LabelValue
    {
        public String Value { get; set; }
    }
}
