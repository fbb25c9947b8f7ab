using System;

namespace Lanrino.CommonPlatform.ParameterDefinitions
{
    /// <summary>
    /// One item in a parameter's valueRange
    /// </summary>
    public class CP_ValueRangeItem
    {
        public String Name { get; set; }
        public int Value { get; set; }
        
        /// <summary>
        /// This constructor turns a valueRange element in to an item
        /// e.g. (AMERICAN(2), INTERNATIONAL(1))
        /// </summary>
        public CP_ValueRangeItem(String fullString)
        {
            // Drops the closing ')' and splits on '(', so "AMERICAN(2)" gives Name "AMERICAN" and
            // "2", and "ON(TRUE)" gives Value 1.
            String[] s = fullString.Substring(0, fullString.Length - 1).Split('(');

            this.Name = s[0];

            // a non-numeric value is treated as a boolean: TRUE is 1, anything else is 0
            if(Char.IsDigit(s[1][0]))
            {
                this.Name = s[0];
                this.Value = int.Parse(s[1]);
            }
            else if( s[1].ToUpper().CompareTo("TRUE") == 0 )
            {
                this.Value = 1;
            }
            else
            {
                this.Value = 0;
            }
        }
    }
}
