/*
 * Holds every CP_Tag of a project in one collection and gives it an order. quickSort orders tags
 * by tagLeft and then tagRight, and a null tagRight sorts before any non-null one with the same
 * tagLeft. binarySearchTag depends on exactly that order, and linkTags calls binarySearchTag. So
 * all tags must be added and quickSort run before either is used, and tags added later are not
 * reliably found until the next sort. The two Contains overloads scan linearly, need no order, and
 * return the matched tags' source objects.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml.Serialization;

namespace Lanrino.CommonPlatform
{
    public class CP_TagSet
    {
        #region ---variable declarations---

        /// <summary>
        /// This is the meat and potatoes. The list is expected to be sorted when it is fully loaded.
        /// Land of sorted tags: left.CompareTo(right) < 0!!!
        /// </summary>
        public Collection<CP_Tag> tagDatabase
        {
            get;
            set;
        }

        #endregion ---variable declarations---

        #region ---public functions---

        /// <summary>
        /// Default constructor
        /// </summary>
        public CP_TagSet()
        {
            tagDatabase = new Collection<CP_Tag>();
        }

        #endregion ---public functions---

        #region ---private functions for quick sort---

        private void swap(int a, int b)
        {
            CP_Tag temp = tagDatabase[b];
            tagDatabase[b] = tagDatabase[a];
            tagDatabase[a] = temp;
        }

        /// <summary>
        /// Partitions around the middle element. The pivot is first moved to start, and each
        /// element that sorts before it is swapped to just past the wall. The pivot is then swapped
        /// onto the wall. Elements left of the returned index sort before or equal to the pivot,
        /// and those to its right do not sort before it.
        /// </summary>
        private int partition(int start, int end)
        {
            int wall;
            int pivot = (start + end) / 2;
            swap(start, pivot);
            wall = start;
            // Pivot values are read after the swap, so they come from the middle element now at
            // start.
            string pivotTagLeft = tagDatabase[start].tagLeft;
            string pivotTagRight = tagDatabase[start].tagRight;
            for (int i = start + 1; i <= end; i++)
            {
                // Each tagLeft must be non-null, since a null tagLeft makes CompareTo throw
                // NullReferenceException.
                if (tagDatabase[i].tagLeft.CompareTo(pivotTagLeft) < 0)
                {
                    wall++;
                    swap(wall, i);
                }
                else if (tagDatabase[i].tagLeft.CompareTo(pivotTagLeft) == 0)
                {
                    // With the same tagLeft, a null tagRight sorts first, so such an element moves
                    // left whatever the pivot's right part is. A non-null right part moves left
                    // only when the pivot's right part is non-null and larger, and it stays right
                    // when the pivot's is null.
                    if (tagDatabase[i].tagRight == null)
                    {	//both null
                        wall++;
                        swap(wall, i);
                    }
                    else if (pivotTagRight != null)
                    {	//both pivotTagRight && temp tag right not null
                        if (tagDatabase[i].tagRight.CompareTo(pivotTagRight) < 0)
                        {
                            wall++;
                            swap(wall, i);
                        }
                    }
                }
            }
            // Places the pivot at its final sorted position between the two halves.
            swap(start, wall);
            return wall;
        }

        private void quickSort(int start, int end)
        {
            // Ranges of zero or one element are already sorted. This also covers an empty
            // database, where the public overload passes end = -1.
            if (start < end)
            {
                int pivot = partition(start, end);
                quickSort(start, pivot - 1);
                quickSort(pivot + 1, end);
            }
        }

        #endregion ---private functions for quick sort---

        /// <summary>
        /// Quick sort the tag database. Call once only after loading all tags to avoid wasting Time
        /// </summary>
        public void quickSort()
        {
            quickSort(0, tagDatabase.Count - 1);
        }

        /// <summary>
        /// Binary search for a tag. Returns the tag pointer
        /// </summary>
        /// <param name="tagName">Target tag name as tagLeft~tagRight</param>
        /// <returns>tag or null</returns>
        public CP_Tag binarySearchTag(string tagName)
        {
            int high = tagDatabase.Count - 1;
            int low = 0;

            int mid;
            int index = -1;
            bool found = false;

            // Only the first '~' matters: "A~B~C" searches for left "A" and right "B". With no
            // '~', the right part is null, and only a tag whose tagRight is null can match.
            string[] splitTagName = tagName.Split('~');
            string tempTagLeft = splitTagName[0], tempTagRight = null;
            if (splitTagName.Length > 1)
                tempTagRight = splitTagName[1];
            
            while (!found && low <= high)
            {
                mid = (low + high) / 2;
                string tagLeft = tagDatabase[mid].tagLeft;
                string tagRight = tagDatabase[mid].tagRight;

                // Uses the same CompareTo ordering as quickSort; if the two differ, matching tags
                // can be skipped and null returned.
                int tagCompare = tagLeft.CompareTo(tempTagLeft);
                if (tagCompare == 0)
                {	//both tag lefts are equal
                    if (tempTagRight != null && tagRight != null)
                    {	//both tag rights are not null
                        tagCompare = tagRight.CompareTo(tempTagRight);
                        if (tagCompare == 0)
                        {	//both tag rights are equal
                            found = true;
                            index = mid;
                        }
                        else if (tagCompare > 0)
                        {
                            high = mid - 1;
                        }
                        else
                        {
                            low = mid + 1;
                        }
                    }
                    else if (tempTagRight == null && tagRight == null)
                    {	//both are NULL
                        found = true;
                        index = mid;
                    }
                    else if (tempTagRight == null)
                    {	//tagRight in database is not null
                        // The target has no right part and nulls sort first, so its match can only
                        // lie below mid.
                        high = mid - 1;
                    }
                    else //tagRight that was passed as a param is not null
                    {
                        // The stored tagRight is null and the target's is not, so the match can
                        // only lie above mid.
                        low = mid + 1;
                    }
                }
                else if (tagCompare > 0)
                {
                    high = mid - 1;
                }
                else //tagcompare < 0
                {
                    low = mid + 1;
                }
            }

            // Returns null when nothing matches, including for an empty database, where high
            // starts at -1 and the loop never runs.
            if (found)
                return tagDatabase[index];
            return null;
        }

        /// <summary>
        /// Case-insensitive substring match on the joined tag. For example, "pump~" finds every tag
        /// whose left part ends in "pump" and that has a right part. Results are the sourcePtr
        /// objects in database order. The count check runs only after an add, so a maxResults of
        /// zero or less still returns one match.
        /// </summary>
        public ObservableCollection<object> Contains(string tagName, int maxResults)
        {
            ObservableCollection<object> results = new ObservableCollection<object>();

            foreach (CP_Tag item in tagDatabase)
            {
                if (item.FullTag().IndexOf(tagName, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    results.Add(item.sourcePtr);
                    if (results.Count >= maxResults)
                        break;
                }
            }

            return results;
        }

        /// <summary>
        /// Null and empty arguments both mean "not given". When both are given, a tag must match
        /// both parts; when neither is given, the result is empty. Tags lacking a part that is
        /// being matched are skipped.
        /// </summary>
        public ObservableCollection<object> Contains(string tagLeft, string tagRight, int maxResults)
        {
            ObservableCollection<object> results = new ObservableCollection<object>();

            if (tagLeft != null && tagLeft.Length > 0 && tagRight != null && tagRight.Length > 0)
            {
                foreach (CP_Tag item in tagDatabase)
                {
                    if (item.tagLeft != null && item.tagRight != null && item.tagLeft.IndexOf(tagLeft, StringComparison.OrdinalIgnoreCase) >= 0 && item.tagRight.IndexOf(tagRight, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        results.Add(item.sourcePtr);
                        if (results.Count >= maxResults)
                            break;
                    }
                }
            }
            else if (tagLeft != null && tagLeft.Length > 0)
            {
                foreach (CP_Tag item in tagDatabase)
                {
                    if (item.tagLeft != null && item.tagLeft.IndexOf(tagLeft, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        results.Add(item.sourcePtr);
                        if (results.Count >= maxResults)
                            break;
                    }
                }
            }
            else if (tagRight != null && tagRight.Length > 0)
            {
                foreach (CP_Tag item in tagDatabase)
                {
                    if (item.tagRight != null && item.tagRight.IndexOf(tagRight, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        results.Add(item.sourcePtr);
                        if (results.Count >= maxResults)
                            break;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Requires the sort to be done: each tag-typed parameter looks up the tag named by its
        /// value and links both directions; unresolved names, and parameters with no linked
        /// definition, are left unlinked.
        /// </summary>
        public void linkTags()
        {
            // Only parameter configurations whose definition has the DT_TAG type start a link. A
            // parameter whose value names no existing tag gets no pointerTag.
            foreach (CP_Tag tag in tagDatabase)
            {
                if (tag.sourcePtr is Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfiguration)
                {
                    Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfiguration param = tag.sourcePtr as Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfiguration;
                    if (param.paramDefinition != null && param.paramDefinition.DataType == Lanrino.CommonPlatform.ParameterDefinitions.CP_Datatype.DT_TAG)
                    {
                        // param.Value is split exactly like any tag name, into left~right.
                        CP_Tag targetTag = binarySearchTag(param.Value);
                        if (targetTag != null)
                        {
                            // The source tag's pointerTag receives the target's source object. The
                            // target's pointedTag receives the parameter itself, not its CP_Tag.
                            tag.pointerTag = targetTag.sourcePtr;
                            targetTag.pointedTag.Add(param);
                        }

                    }
                }
            }
        }
    }
}
