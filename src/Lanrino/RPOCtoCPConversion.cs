/*
 * Keeps a list of items that map a numeric parameter number to a tag (tagLeft~tagRight) and two
 * ids, stored as XML attributes and read and written with XmlSerializer. RPOCtoCPList stays sorted
 * by ParamNum ascending as long as items are added through binaryInsert, and binarySearch depends
 * on that order. listMatches and FindTag scan linearly. Load never throws for a missing or
 * unreadable file; it returns an empty list bound to that path, so a later Save writes there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

namespace Lanrino
{
    public class RPOCtoCPItem
    {
        [XmlAttribute]
        public Int32 ParamNum { get; set; }
        [XmlAttribute]
        public string tagLeft { get; set; }
        [XmlAttribute]
        public string tagRight { get; set; }
        [XmlAttribute]
        public string tagID { get; set; }
        [XmlAttribute]
        public string defID { get; set; }

        public RPOCtoCPItem() { }
        /// <summary>
        /// Uses the same joining rule as CP_Tag.FullTag, so results compare directly with tag-set
        /// names: tagLeft "A" and tagRight "B" give "A~B", and a null right gives "A".
        /// </summary>
        public string Tag()
        {
            if (tagRight != null)
                return tagLeft + "~" + tagRight;
            return tagLeft;
        }
    }

    
    public class RPOCtoCPList
    {
        /// <summary>
        /// Not serialized. Load sets it after deserializing, and the constructors set it directly.
        /// </summary>
        [XmlIgnore]
        public string filePath { get; set; }
        [XmlAttribute("Product")]
        public string productName { get; set; }
        [XmlAttribute("ProductVersion")]
        public string productVersion { get; set; }
        [XmlElement]
        public ObservableCollection<RPOCtoCPItem> itemList { get; set; }

        public RPOCtoCPList(string loadPath)
        {
            filePath = loadPath;
            itemList = new ObservableCollection<RPOCtoCPItem>();
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. filePath stays null until Load
        /// assigns it, so calling Save on such a list fails and the error is shown in a message
        /// box.
        /// </summary>
        public RPOCtoCPList()
        {
            filePath = null;
            itemList = new ObservableCollection<RPOCtoCPItem>();
        }

        /// <summary>
        /// Matches partial numbers if paramNum is incomplete
        /// </summary>
        /// <param name="paramNum">Parameter number</param>
        /// <returns>List of matches</returns>
        public RPOCtoCPList listMatches(string paramNum)
        {
            RPOCtoCPList matches = new RPOCtoCPList();

            for (int i = 0; i < itemList.Count; i++)
            { 
                // Substring test on the decimal text: "12" matches 12, 120 and 312. Matches keep
                // list order and are the same item objects, not copies.
                if (itemList[i].ParamNum.ToString().Contains(paramNum))
                {
                        matches.itemList.Add(itemList[i]);
                }
            }

            return matches;
        }

        /// <summary>
        /// Insert new item in the sorted list
        /// </summary>
        /// <param name="newItem"></param>
        public void binaryInsert(RPOCtoCPItem newItem)
        {
            int low = 0;
            int high = itemList.Count - 1;
            int mid = 0;
            int newPN = newItem.ParamNum;

            // Upper-bound search: equal ParamNums push low past them, so a new item goes after
            // existing items with the same number. Example: inserting 7 into [5, 7, 7, 9] gives
            // mid 1 and low 2, then mid 2 and low 3, then mid 3 and high 2, so it inserts at 3. An
            // empty list inserts at 0.
            while (low <= high)
            {
                mid = (low + high) / 2;
                if (itemList[mid].ParamNum > newPN)
                {
                    high = mid - 1;
                }
                else
                {
                    low = mid + 1;
                }
            }

            itemList.Insert(low, newItem);
        }

        /// <summary>
        /// Search for a parameter number in the list that has the tag
        /// </summary>
        /// <param name="paramNum">Parameter number</param>
        /// <returns>null or RPOCtoCPItem</returns>
        public RPOCtoCPItem binarySearch(int paramNum)
        {
            int high = itemList.Count - 1;
            int low = 0;
            int mid;
            int tempParamNum;
            int index = -1;
            bool found = false;

            // With duplicate ParamNums, any one of them may be returned. Returns null for an empty
            // list or an absent number.
            while (!found && low <= high)
            {
                mid = (low + high) / 2;
                tempParamNum = itemList[mid].ParamNum;
                if (tempParamNum == paramNum)
                {
                    found = true;
                    index = mid;
                }
                else if (tempParamNum > paramNum)
                {
                    high = mid - 1;
                }
                else
                {
                    low = mid + 1;
                }
            }

            if(found)
                return itemList[index];
            return null;
        }

        /// <summary>
        /// Search for tag in the list (may return more than one referenced parameter number)
        /// </summary>
        /// <param name="tagName">tag in string format (left or left~right concatenated)</param>
        /// <returns>list of matches or null</returns>
        public ObservableCollection<RPOCtoCPItem> FindTag(string tagName)
        {
            ObservableCollection<RPOCtoCPItem> matches = new ObservableCollection<RPOCtoCPItem>();

            foreach (RPOCtoCPItem item in itemList)
            {
                // Exact, case-sensitive comparison of the joined tag. A tagName holding only a
                // left part matches only items whose tagRight is null.
                if (item.Tag().Equals(tagName))
                {
                    matches.Add(item);
                }
            }

            // Returns null instead of an empty collection, so callers must check for null.
            if (matches.Count > 0)
                return matches;
            return null;
        }

        public static RPOCtoCPList Load(string loadPath)
        {
            if (System.IO.File.Exists(loadPath))
            {
                System.IO.FileStream fs = null;
                try
                {
                    fs = new System.IO.FileStream(loadPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(RPOCtoCPList));
                    RPOCtoCPList retList = (RPOCtoCPList)xs.Deserialize(fs);
                    fs.Close();
                    retList.filePath = loadPath;
                    return retList;
                }
                catch (Exception ExceptionInfo)
                {
                    if (fs != null)
                        fs.Close();
                    System.Windows.MessageBox.Show("Project parsing Error or " + ExceptionInfo.Message.ToString() + "\nCannot load List file.",
                            "Open List File",
                            System.Windows.MessageBoxButton.OK,
                            System.Windows.MessageBoxImage.Error);
                    // The error is shown, and an empty list bound to loadPath is returned, so
                    // saving it later overwrites the unreadable file.
                    return new RPOCtoCPList(loadPath);
                }
            }
            else
            {
                return new RPOCtoCPList(loadPath);
            }
        }

        public void Save()
        {
            System.IO.FileStream fs = null;
            try
            {
                // FileMode.Create replaces any existing file. Failures are shown in a message box,
                // not thrown.
                fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create);
                XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(RPOCtoCPList));
                xs.Serialize(fs, this);
                fs.Close();
            }
            catch (Exception ExceptionInfo)
            {
                if (fs != null)
                    fs.Close();

                System.Windows.MessageBox.Show("Project parsing Error or " + ExceptionInfo.Message.ToString() + "\nCannot save List.",
                    "Save List",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Error);
            }

        }
    }
}
