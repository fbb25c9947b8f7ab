using System.Collections.ObjectModel;
using System.ComponentModel;
using System;

namespace RPOC_Data_Manager.Utilities
{
    // The ObservableCollection class dynamically provides notifications when items get added, removed or a whole refresh is done.
    // Derived from ObservableCollection for the above reasons

    public class RecentFileList : ObservableCollection<RecentFile>
    {
        /// <summary>
        /// Upper bound on list length. Add trims the list back to this size.
        /// </summary>
        private readonly int maxCount = 10;

        public RecentFileList()
        {
        }

        /// <summary>
        /// Hides the base Add. Calls made through a Collection&lt;RecentFile&gt; or IList reference
        /// skip the move-to-front, the cap and the key-tip reset. Each call grows Count by at most
        /// one, so a single trim restores the cap.
        /// </summary>
        public void Add(RecentFile file)
        {
            // Contains and Remove use RecentFile.Equals, which compares Filepath only. Re-adding a
            // path therefore moves that entry to the front instead of duplicating it.
            if (Contains(file))
            {
                // If the file already exists in the list, remove it and then we will add it back to the list in position [0]
                Remove(file);
            }

            // Add the file to the top of the list
            Insert(0, file);

            // Check if the list is greater than maxCount
            if (Count > maxCount)
            {
                // Remove the last most recent file on the list
                RemoveAt(Count - 1);
            }

            // Update/Reset the key tips
            ResetKeyTips();
        }

        /// <summary>
        /// Key tips are the current indices, so the third entry gets "2". Call this again after any
        /// removal made outside Add.
        /// </summary>
        public void ResetKeyTips()
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Tip is the position/index
                (this[i]).KeyTip = i.ToString();
            }
        }
    }

    /// <summary>
    /// Equality and hashing use Filepath only; Filename and KeyTip are ignored.
    /// </summary>
    public class RecentFile : IEquatable<RecentFile>, INotifyPropertyChanged
    {
        private string m_KeyTip = "0";
        private string m_Filepath = "";
        private string m_Filename = "";

        public RecentFile()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Filename
        {
            get { return m_Filename; }
            set { m_Filename = value; }
        }

        public string Filepath
        {
            get { return m_Filepath; }
            set { m_Filepath = value; }
        }

        /// <summary>
        /// Only KeyTip raises PropertyChanged. Changes to Filename and Filepath are not announced.
        /// </summary>
        public string KeyTip
        {
            get { return m_KeyTip; }
            set
            {
                m_KeyTip = value;
                this.OnPropertyChanged("KeyTip");
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            RecentFile objAsPart = obj as RecentFile;
            if (objAsPart == null)
            {
                return false;
            }
            else
            {
                return Equals(objAsPart);
            }
        }

        /// <summary>
        /// Must agree with Equals. Filepath must not be null here or in Equals, and must not change
        /// while the item is in a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            return Filepath.GetHashCode();
        }

        public bool Equals(RecentFile other)
        {
            if (other == null)
            {
                return false;
            }
            return (this.Filepath.Equals(other.Filepath));
        }

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so a subscriber detaching between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
