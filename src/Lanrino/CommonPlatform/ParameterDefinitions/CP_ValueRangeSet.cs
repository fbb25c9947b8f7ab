using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Lanrino.CommonPlatform.ParameterDefinitions
{
    /// <summary>
    /// Wrapper class around the actual valueRange list objects
    /// </summary>
    public class CP_ValueRangeSet
    {
        public String valueRange { get; set; }

        public CP_ValueRangeSet(String range)
        {
            this.valueRange = range;
        }

        /// <summary>
        /// Converts a string of valueRange items into a collection of CP_ValueRangeItems
        /// </summary>
        /// <param name="range">String containing the very important '\' that separates items</param>
        /// <returns>List of CP_ValueRangeItems</returns>
        public static ObservableCollection<CP_ValueRangeItem> ToItemCollection(String range)
        {
            // remove the { } that start and end each string,
            // then split it into the individual valueRange items
            String[] parts = range.Substring(1, range.Length - 2).Split('\\');

            // stuff the valueRange items in to the valueRange member
            ObservableCollection<CP_ValueRangeItem> valueRange = new ObservableCollection<CP_ValueRangeItem>();
            foreach (String part in parts)
            {
                // Each part must hold a '(' followed by at least one character, or the item
                // constructor throws.
                valueRange.Add(new CP_ValueRangeItem(part));
            }

            // sort them using selection sort
            SelectionSortItemCollection(valueRange);

            return valueRange;
        }

        /// <summary>
        /// Converts this CP_ValueRangeSet's valueRange string into an ObservableCollection of CP_ValueRangeItems
        /// </summary>
        public ObservableCollection<CP_ValueRangeItem> ToItemCollection()
        {
            return ToItemCollection(this.valueRange);
        }

        /// <summary>
        /// Converts a string of valueRange items into a collection of strings
        /// </summary>
        /// <param name="range">String containing the '\' seperating items, {0(NO)\255(YES)}</param>
        /// <param name="fillEmptySpaces">
        /// 0(NO)\255(YES), default is to fill empty spots, in this case byte 1-254.
        /// Set this parameter to false if it's not important to include empty spots for all values.
        /// </param>
        /// <returns>List of strings</returns>
        public static ObservableCollection<String> ToStringCollection(String range, bool fillEmptySpaces = true)
        {
            ObservableCollection<CP_ValueRangeItem> valueRangeItems = ToItemCollection(range);
            ObservableCollection<String> strings = new ObservableCollection<string>();

            // The next index to fill, which equals the count of strings added so far.
            int currentSpot = 0;

            for (int i = 0; i < valueRangeItems.Count; i++)
            {
                if( fillEmptySpaces )
                {
                    // Pads with empty strings up to the item's Value. For {0(NO)\255(YES)} this
                    // gives NO at index 0, 254 empty strings, then YES at index 255.
                    for (; valueRangeItems[i].Value > currentSpot; currentSpot++)
                    {
                        strings.Add("");
                    }
                }

                // With duplicate or negative values no padding happens, so names go at the next
                // index and no longer match their values.
                strings.Add(valueRangeItems[i].Name);
                currentSpot++;
            }

            return strings;
        }

        /// <summary>
        /// Converts this CP_ValueRangeSet's valueRange string into an ObservableCollection of strings
        /// </summary>
        public ObservableCollection<String> ToStringCollection(bool fillEmptySpaces = true)
        {
            return ToStringCollection(this.valueRange, fillEmptySpaces);
        }

        /// <summary>
        /// Performs selection sort on a list of CP_ValueRangeItems (in-place)
        /// </summary>
        /// <param name="unsorted">List of unsorted CP_ValueRangeItems</param>
        public static void SelectionSortItemCollection(ObservableCollection<CP_ValueRangeItem> unsorted)
        {
            int i, j, indexOfLower, count;
            CP_ValueRangeItem lowestSoFar;

            count = unsorted.Count;

            // Stable ordering is not kept: items with equal Value can swap places. An empty or
            // single-item list is left as is.
            for (i = 0; i < (count - 1); i++)
            {
                indexOfLower = i;
                lowestSoFar = unsorted[i];

                // find the index of the lowest value in the unsorted subarray
                for (j = (i + 1); j < count; j++)
                {
                    if (unsorted[j].Value < lowestSoFar.Value)
                    {
                        lowestSoFar = unsorted[j];
                        indexOfLower = j;
                    }
                }

                // move the current value to the spot of the lowest value
                unsorted[indexOfLower] = unsorted[i];

                // then put the lowest value in the current spot
                unsorted[i] = lowestSoFar;
            }
        }

        public void binaryInsert(String fullString)
        {
        }

    }
}
