using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lanrino.RPOC.ParameterDefinitions
{
    /// <summary>
    /// Observable (and XML serializable) collection of ParameterTemplate instances, kept in name
    /// order by binaryInsert and quickSort so that binarySearch finds a template by its name.
    /// </summary>
    public class ParameterTemplateSet : ObservableCollection<ParameterTemplate>
    {
        /// <summary>
        /// Invokes <see cref="ParameterDetails.Clean"/> on every template.
        /// </summary>
        public void Clean()
        {
            foreach (ParameterTemplate template in this)
            {
                template.Clean();
            }
        }

        /// <summary>
        /// Sorts the templates by name.
        /// </summary>
        public void quickSort()
        {
            ParameterTemplate[] sorted = this.OrderBy(t => t.Name, StringComparer.Ordinal).ToArray();
            for (int i = 0; i < sorted.Length; i++)
            {
                int from = IndexOf(sorted[i]);
                if (from != i)
                    Move(from, i);
            }
        }

        /// <summary>
        /// Inserts the template after every template whose name sorts before or equal to its own.
        /// </summary>
        public void binaryInsert(ParameterTemplate newItem)
        {
            int down = 0;
            int up = Count - 1;
            while (down <= up)
            {
                int mid = (down + up) / 2;
                if (string.CompareOrdinal(this[mid].Name, newItem.Name) > 0)
                    up = mid - 1;
                else
                    down = mid + 1;
            }
            Insert(down, newItem);
        }

        /// <summary>
        /// Returns the template with this name, or null.
        /// </summary>
        public ParameterTemplate binarySearch(string name)
        {
            int down = 0;
            int up = Count - 1;
            while (down <= up)
            {
                int mid = (down + up) / 2;
                int compare = string.CompareOrdinal(this[mid].Name, name);
                if (compare == 0)
                    return this[mid];
                if (compare > 0)
                    up = mid - 1;
                else
                    down = mid + 1;
            }
            return null;
        }
    }
}
