/*
 * Models a dynamometer card as two point series, surface and downhole, each a collection that
 * widens its load and position bounds as points are added. ParseDyno builds a card from a
 * 17-character hex header. A caller then fills it with AddPoint until Full reports that each
 * series has reached PointCount. A card without the DownholeData flag counts its downhole series
 * as already full. XML attributes and parameterless constructors let XmlSerializer write and read
 * these classes, and the GetPointD methods turn stored points into WPF chart points.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using RPOC_Data_Manager.Utilities;

namespace RPOC_Data_Manager
{
    /// <summary>
    /// Position is a float because DownloadCards stores it in tenths; Load is an integer that
    /// callers have already scaled.
    /// </summary>
    public class DataPoint
    {
        private float m_Position;
        private int m_Load;

        [XmlAttribute]
        public float Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }
        [XmlAttribute]
        public int Load
        {
            get { return m_Load; }
            set { m_Load = value; }
        }

        public DataPoint(float pos, int load)
        {
            m_Position = pos;
            m_Load = load;
        }
        // for a default constructor
        public DataPoint() { }

        public override string ToString()
        {
            return m_Position.ToString() + ", " + m_Load.ToString();
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private DynoCard.DynoCardType m_Type;
        private int m_LoadMin;
        private int m_LoadMax;
        private float m_PosMin;
        private float m_PosMax;

        public DataPointCollection(DynoCard.DynoCardType type)
        {
            m_Type = type;
        }
        public DynoCard.DynoCardType Type {
            get { return m_Type; }
            set { m_Type = value; }
        }

        [XmlAttribute]
        public int LoadMin {
            get { return m_LoadMin; }
            set { m_LoadMin = value; }
        }
        [XmlAttribute]
        public int LoadMax {
            get { return m_LoadMax; }
            set { m_LoadMax = value; }
        }
        [XmlAttribute]
        public float PosMin {
            get { return m_PosMin; }
            set { m_PosMin = value; }
        }
        [XmlAttribute]
        public float PosMax {
            get { return m_PosMax; }
            set { m_PosMax = value; }
        }

        /// <summary>
        /// On an empty collection both spans are 0, since the bounds keep their default values.
        /// </summary>
        public int LoadSpan { get { return LoadMax - LoadMin; } }
        public float PosSpan { get { return PosMax - PosMin; } }

        /// <summary>
        /// Collection&lt;T&gt;.Add goes through InsertItem, so every Add updates the bounds; only
        /// insertion touches them, so removing or replacing items leaves them as they were.
        /// </summary>
        protected override void InsertItem(int index, DataPoint point)
        {
            base.InsertItem(index, point);
 
	        // The first point seeds both minimum and maximum; later points only push a bound
	        // outward, e.g. loads 500, 300, 800 give LoadMin 300 and LoadMax 800.
	        if(Count == 1) {
                PosMin = PosMax = point.Position;
                LoadMin = LoadMax = point.Load;
                return;
	        }
            // Must be at least two points.
	        if(point.Load > LoadMax)
                LoadMax = point.Load;
            if(point.Load < LoadMin)
                LoadMin = point.Load;
	        if(point.Position > PosMax)
                PosMax = point.Position;
            if(point.Position < PosMin)
                PosMin = point.Position;
        }

        // Use only for chart points
        public bool GetPointD(int index, out System.Windows.Point DPoint)
        {
            // An index outside the collection is caught and reported as false with the point (0,
            // 0) instead of an exception.
            try
            {
                DataPoint Point = this[index];

                DPoint = new System.Windows.Point(Point.Position, (float)Point.Load);
            }catch
            {
                DPoint = new System.Windows.Point(0, 0);
                return false;
            }
            return true;
        }

        // Returns max size array
        public System.Windows.Point[] GetPointD_Aray()
        {
            // The array always has Count entries; any point that fails to convert stays (0, 0).
            System.Windows.Point[] PArray = new System.Windows.Point[Count] ;

            for(int i = 0; i < Count; i++ ){
                this.GetPointD(i, out PArray[i]);
            }

            return PArray;
        }
    }
    
	public class DynoCard
    {
        public enum DynoCardType
        {
            Surface,
            Downhole
        }

        [Flags]
        public enum DynoFlags {
            None            = 0x0000,
            LowLowLoad      = 0x0001,
            LowLoad         = 0x0002,
            HiLoad          = 0x0004,
            HiHiLoad        = 0x0008,
            LowAvgLoad      = 0x0010,
            LowLoadSpan     = 0x0020,
            ViolationStop   = 0x0040,
            ContinuousPosition = 0x0080,
            DownholeData    = 0x0200,

            /// <summary>
            /// 0x7F combines the seven bits LowLowLoad through ViolationStop; ContinuousPosition
            /// and DownholeData are not part of it.
            /// </summary>
            AllViolations   = 0x007F
        }

        private const int m_CurrentVersion = 1;

        // Versioning:
        // Version 0: unversioned card.
        // Version 1: New version with full point data.
        //            Downhole.Count is now the point count.
        private int m_Version;
        /// <summary>
        /// Indexed by the numeric value of DynoCardType, Surface 0 and Downhole 1, so the
        /// constructor's array order must match the enum.
        /// </summary>
        private DataPointCollection[] m_Points;
        private ushort m_OriginalPointCount;
        private ushort m_SkipFactor;
        private ushort m_LoadOffset;
        private ushort m_count;
        private float m_PumpFillage;
        private DynoFlags m_Flags;

        public DynoCard(ushort count, ushort original, ushort skip)
        {
            m_count = count;
            m_OriginalPointCount = original;
            m_SkipFactor = skip;
            
            m_Points = new DataPointCollection[2] { new DataPointCollection(DynoCardType.Surface),
                                                    new DataPointCollection(DynoCardType.Downhole) };

            m_LoadOffset = 0;
            m_PumpFillage = 0.0f;
        }
        public DynoCard() : this(0, 0, 0) {}

        [XmlAttribute]
        public int Version {
            get { return m_Version; }
            set { m_Version = value; }
        }

        [XmlAttribute]
        public ushort PointCount {
            get { return m_count; }
            set { m_count = value; }
        }
        [XmlAttribute]
        public ushort OriginalPointCount {
            get { return m_OriginalPointCount; }
            set { m_OriginalPointCount = value; }
        }
        [XmlAttribute]
        public ushort SkipFactor {
            get { return m_SkipFactor; }
            set { m_SkipFactor = value; }
        }
        [XmlAttribute]
        public ushort LoadOffset {
            get { return m_LoadOffset; }
            set { m_LoadOffset = value; }
        }
        [XmlAttribute]
        public float PumpFillage { 
            get { return m_PumpFillage; }
            set { m_PumpFillage = value; }
        }
        [XmlAttribute]
        public DynoFlags Flags {
            get { return m_Flags; }
            set { m_Flags = value; }
        }

        [XmlArray]
        public DataPointCollection SurfacePoints { get { return m_Points[(int)DynoCardType.Surface]; } }
        [XmlArray]
        public DataPointCollection DownholePoints { get { return m_Points[(int)DynoCardType.Downhole]; } }

        [XmlIgnore]
        public int CurrentVersion { get { return m_CurrentVersion; } }
        [XmlIgnore]
        public bool IsCurrentVersion { get { return Version == CurrentVersion; } }

        public int SurfLoadSpan { get { return SurfacePoints.LoadSpan; } }
        public float SurfPosSpan { get { return SurfacePoints.PosSpan; } }

        public int DH_LoadSpan { get { return DownholePoints.LoadSpan; } }
        public float DH_PosSpan { get { return DownholePoints.PosSpan; } }

        /// <summary>
        /// This is an approximation - downhole points arrays are offset by the 
        /// peak load difference between the surface and downhole.
        /// </summary>
        public int TotalLoadSpan { get { return SurfacePoints.LoadMax - DownholePoints.LoadMin + LoadOffset; } }

        public bool HasDownhole { get { return (Flags & DynoFlags.DownholeData) != 0; } }

        public void AddPoint(DynoCardType type, DataPoint point)
        {
            if (type > DynoCardType.Downhole)
                throw new ArgumentException(String.Format("Invalid type: {0}", type), "type");

            m_Points[(int)type].Add(point);
        }

        public bool Full(DynoCardType type)
        {
            if (type > DynoCardType.Downhole)
                throw new ArgumentException(String.Format("Invalid type: {0}", type), "type");

            // A card without the DownholeData flag reports its downhole series full at once, which
            // is how DownloadCards skips it in the downhole pass.
            return m_Points[(int)type].Count >= m_count
                || type == DynoCardType.Downhole && (m_Flags & DynoFlags.DownholeData) == 0;
        }

        public bool Full() { return Full(DynoCardType.Surface) && Full(DynoCardType.Downhole); }

        // Get a point for the chart.
        public bool GetPointD(DynoCardType type, int index, out System.Windows.Point point)
        {
            if (type > DynoCardType.Downhole)
                throw new ArgumentException(String.Format("Invalid type: {0}", type), "type");

            return m_Points[(int)type].GetPointD(index, out point);
        }

        public DynoFlags ParseFlags(string flagname)
        {
            // Names are split on spaces and parsed case-sensitively, and names that fail to parse
            // are ignored; results are ORed into the existing Flags, so "HiLoad ViolationStop"
            // adds 0x44.
            foreach (string name in flagname.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries))
            {
                try
                {
                    Flags |= (DynoFlags)Enum.Parse(typeof(DynoFlags), name);
                }
                catch
                {
                }
            }

            return Flags;
        }

        public static DynoCard ParseDyno(string data)
        {
            // Header layout: 2 hex digits of point count (so at most 255), 3 of original count, 1
            // of skip factor, 4 of load offset, 3 of pump fillage in tenths, 4 of flags; shorter
            // input gives null.
            if (data.Length >= 17)
            {
                ushort pointCount;
                ushort originalPointCount;
                ushort skipFactor;
                ushort loadOffset;
                ushort pumpFillage;
                ushort flags;

                Hex16.TryParse(data.Substring(0, 2), out pointCount);
                Hex16.TryParse(data.Substring(2, 3), out originalPointCount);
                Hex16.TryParse(data.Substring(5, 1), out skipFactor);
                Hex16.TryParse(data.Substring(6, 4), out loadOffset);
                Hex16.TryParse(data.Substring(10, 3), out pumpFillage);
                Hex16.TryParse(data.Substring(13, 4), out flags);

                // Version is not set, so parsed cards keep Version 0 and IsCurrentVersion is
                // false; a fillage of 0x320 (800) becomes 80.0.
                return new DynoCard(pointCount, originalPointCount, skipFactor)
                {
                    LoadOffset = loadOffset,
                    PumpFillage = pumpFillage * 0.1f,
                    Flags = (DynoFlags)flags
                };
            }
        
            return null;
        }
   }
}
