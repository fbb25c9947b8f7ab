/*
 * Sorts parameter lists in place with a bubble sort.
 */
using Lanrino.RPOC.Parameters;
using System.Collections.Generic;

namespace RPOC_Data_Manager.Utilities
{
    public static class ListExtension
    {
        /// <summary>
        /// Sorts in place into ascending CompareTo order, which is parameter number order.
        /// </summary>
        public static void BubbleSort(this IList<Parameter> o)
        {
            // Each pass moves the largest remaining element up to index i, shrinking the unsorted
            // range by one.
            for (int i = o.Count - 1; i >= 0; i--)
            {
                for (int j = 1; j <= i; j++)
                {
                    Parameter o1 = o[j-1];
                    Parameter o2 = o[j];
                    if (o1.CompareTo(o2) > 0)
                    {
                        // Removing o1 from j-1 shifts o2 down, and inserting at j completes the
                        // swap.
                        o.Remove(o1);
                        o.Insert(j, o1);
                    }
                }
            }
        }
    }
}
