/*
 * Models a dynograph event: a PocEvent header plus a list of dyno cards and running minimum and
 * maximum load and position bounds. Events are created three ways. ParseEvent decodes a
 * fixed-width header string, CreateFromXML deserializes a saved event, and CreateFromDYN reads one
 * surface card from line-oriented DYN text, updating the bounds point by point. SaveToXML and
 * SaveToDyn write those two formats back, and SaveToDyn emits its trailer lines in the order, and
 * with the fixed values, that CreateFromDYN checks. Add keeps CardCount at least as large as the
 * number of cards held.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace RPOC_Data_Manager
{
    public class DynographEvent : PocEvent
    {
        /// <summary>
        /// Shadows the base class constant of the same name; both are 1, so IsCurrentVersion here
        /// compares against 1.
        /// </summary>
        private const int m_CurrentVersion = 1;

        /// <summary>
        /// Declared card total from the header or a constructor; Add raises it when more cards
        /// arrive, and nothing here lowers it.
        /// </summary>
        private UInt16 m_CardCount;
        private Collection<DynoCard> m_Cards;
        private UInt16 m_LoadScale;

        /// <summary>
        /// The minimum starts at 50000 rather than at the first point, so CreateFromDYN only lowers
        /// it for loads below 50000; a card whose loads all exceed 50000 leaves it at 50000.
        /// </summary>
        private double m_CardsMinLoad = 50000.0;

        public double CardsMinLoad
        {
            get { return m_CardsMinLoad; }
            set { m_CardsMinLoad = value; }
        }
        /// <summary>
        /// The maximum starts at 0 and only rises for positive loads; these bound properties have
        /// no XmlIgnore, so XmlSerializer writes and reads them as elements.
        /// </summary>
        private double m_CardsMaxLoad;

        public double CardsMaxLoad
        {
            get { return m_CardsMaxLoad; }
            set { m_CardsMaxLoad = value; }
        }
        private double m_CardsMinPosn = 5000.0;

        public double CardsMinPosn
        {
            get { return m_CardsMinPosn; }
            set { m_CardsMinPosn = value; }
        }
        private double m_CardsMaxPosn;

        public double CardsMaxPosn
        {
            get { return m_CardsMaxPosn; }
            set { m_CardsMaxPosn = value; }
        }

        public DynographEvent(UInt16 id, EventType type, UInt16 reason, UInt16 count)
            : base(id, type, reason)
        {
            m_Version	= m_CurrentVersion;
            m_Cards		= new Collection<DynoCard>();
            m_CardCount	= count;
        }

        public DynographEvent(PocEvent base_event, UInt16 count)
            : base(base_event)
        {
            m_Version	= m_CurrentVersion;
            m_Cards		= new Collection<DynoCard>();
            m_CardCount	= count;
        }

        /// <summary>
        /// Parameterless constructor for XmlSerializer and CreateFromDYN; CardCount starts at 0.
        /// </summary>
        public DynographEvent()
        {
            m_Version	= m_CurrentVersion;
            m_Cards		= new Collection<DynoCard>();
        }

        [XmlAttribute]
        public UInt16 CardCount
        {
            get { return m_CardCount; }
            set { m_CardCount = value; }
        }

        [XmlAttribute]
        public UInt16 LoadScale
        {
            get { return m_LoadScale; }
            set { m_LoadScale = value; }
        }

        /// <summary>
        /// Getter-only collection: XmlSerializer adds loaded cards to this existing list directly,
        /// bypassing Add, so after loading CardCount is whatever the XML attribute held.
        /// </summary>
        [XmlArray]
        public Collection<DynoCard> Cards
        {
            get { return m_Cards; }
        }

        [XmlIgnore]
        public int CollectedSurfaceCards
        {
            get
            {
                int count = 0;

                foreach (DynoCard dyno_card in Cards)
                {
                    if (dyno_card.SurfacePoints.Count > 0)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        [XmlIgnore]
        public int CollectedDownholeCards
        {
            get
            {
                int count = 0;

                foreach (DynoCard dyno_card in Cards)
                {
                    if (dyno_card.DownholePoints.Count > 0)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// A card with both surface and downhole points counts twice: two such cards plus one
        /// surface-only card give 3 + 2 = 5.
        /// </summary>
        [XmlIgnore]
        public int TotalCollectedCards
        {
            get
            {
                return CollectedSurfaceCards + CollectedDownholeCards;
            }
        }

        [XmlIgnore]
        public int CurrentVersion
        {
            get
            {
                return m_CurrentVersion;
            }
        }

        [XmlIgnore]
        public bool IsCurrentVersion
        {
            get
            {
                return Version == CurrentVersion;
            }
        }

        public void Add(DynoCard card)
        {
            if(card == null)
            {
                throw new System.ArgumentException("must not be null", "card");
            }

            m_Cards.Add(card);

            // With CardCount 2 and a third card added, it becomes 3; with CardCount 4 and one card
            // held, it stays 4.
            if(m_Cards.Count > m_CardCount)
            {
                m_CardCount = (UInt16)m_Cards.Count;
            }
        }

        public void SaveToXML(string filename)
        {
            // Create an instance of the XmlSerializer.
            XmlSerializer s = new XmlSerializer(GetType());

            // Create a FileStream for writing the file with FileMode.Create.
            FileStream fs = new FileStream(filename, FileMode.Create);

            // Call the Serialize method to serialize the object and write it to the stream.
            s.Serialize(fs, this);

            // Close the FileStream.
            fs.Close();
        }

        // dyn file specification
        public void SaveToDyn(int cardNum, string filename)
        {
            // cardNum is 1-based; 0, negatives or values above Cards.Count return without creating
            // the file, and cardNum 1 writes Cards[0].
            if (cardNum > Cards.Count || cardNum <= 0)
            {
                return;
            }

            cardNum = cardNum - 1;

            StreamWriter fs = new StreamWriter(filename);

            fs.WriteLine(Cards[cardNum].PointCount.ToString());

            foreach (DataPoint point in Cards[cardNum].SurfacePoints)
            {
                // Position and load get three decimals, each right-aligned to 11 characters:
                // position 12.5 and load 8000 give "     12.500 ,    8000.000", which
                // CreateFromDYN splits at the comma.
                fs.WriteLine(point.Position.ToString("F3").PadLeft(11) + " , " + point.Load.ToString("F3").PadLeft(11));
            }

            // From here on the lines follow the sequence CreateFromDYN validates: zero, strokes
            // per minute, stroke length, zero, zero, 1, date, and a final value.
            fs.WriteLine(" 0");
            if (Cards[cardNum].OriginalPointCount > 0)
            {
                // Inverts the reader's OriginalPointCount = 1200 / spm: 150 points gives 1200 /
                // 150 = 8.00; with no original count, 0 is written, and the reader then falls back
                // to PointCount.
                fs.WriteLine((1200.0F / Cards[cardNum].OriginalPointCount).ToString("F2"));
            }
            else
            {
                fs.WriteLine(" 0");
            }
            fs.WriteLine(Cards[cardNum].SurfPosSpan.ToString("F2").PadLeft(2));
            fs.WriteLine(" 0");
            fs.WriteLine(" 0");
            fs.WriteLine("1");
                fs.WriteLine(Timestamp.ToString("MM-dd-yyyy,  HH:mm:ss"));
            fs.WriteLine(" 0");

            fs.Close();
        }

        /// <summary>
        /// Any file or XML error throws, and the stream is closed either way.
        /// </summary>
        public static DynographEvent CreateFromXML(string filename)
        {
            // Create an instance of the XmlSerializer.
            XmlSerializer s = new XmlSerializer(typeof(DynographEvent));

            // Create a FileStream for reading the file with FileMode.Open.
            using FileStream fs = new FileStream(filename, FileMode.Open);

            // Call the Deserialize method to deserialize the object.
            DynographEvent evt = (DynographEvent) s.Deserialize(fs);
            
            // Close the FileStream.
            fs.Close();

            return evt;
        }

        /// <summary>
        /// Reads a single surface card from DYN text. Any missing or malformed line throws, and the
        /// reader is closed either way. Parsing uses the current culture, apart from the date.
        /// </summary>
        public static DynographEvent CreateFromDYN(string filename)
        {
            DynographEvent evt = new DynographEvent();
            DynoCard card = new DynoCard();

            DynoCard.DynoCardType card_type = DynoCard.DynoCardType.Surface;

            using StreamReader fs = new StreamReader(filename);

            string Line;
            if((Line = fs.ReadLine()) == null)
            {
                throw new Exception("Missing # of POS & Load points.");
            }

            // UInt16.Parse accepts only 0 to 65535, so negative or non-numeric text throws, and
            // the check below can only catch exactly 0.
            card.PointCount = UInt16.Parse(Line);
            if (card.PointCount <= 0)
            {
                throw new Exception("# of POS & Load points is zero.");
            }

            string[] pointLine;
            DataPoint surf_point;
            for (int point = 0; point < card.PointCount; point++)
            {
                if ((Line = fs.ReadLine()) == null)
                {
                    throw new Exception("Missing POS & Load points.");
                }

                // Checked before each add, so when card.Full reports the surface list full,
                // parsing throws instead of adding past it.
                if(card.Full(card_type))
                {
                    throw new Exception("POS & Load buffer overflow.");
                }

                pointLine = Line.Split(',');

                // A line without a comma throws at pointLine[1]; the load is cast to int,
                // truncating toward zero, so "8000.9" becomes 8000.
                surf_point = new DataPoint(float.Parse(pointLine[0]), (int)float.Parse(pointLine[1]));

                card.AddPoint(card_type, surf_point);

                if(surf_point.Load < evt.CardsMinLoad)
                {
                    evt.CardsMinLoad = surf_point.Load;
                }
                if (surf_point.Load > evt.CardsMaxLoad)
                {
                    evt.CardsMaxLoad = surf_point.Load;
                }
                if (surf_point.Position < evt.CardsMinPosn)
                {
                    evt.CardsMinPosn = surf_point.Position;
                }
                if (surf_point.Position > evt.CardsMaxPosn)
                {
                    evt.CardsMaxPosn = surf_point.Position;
                }
            }

            // 90% sure not used
            if ((Line = fs.ReadLine()) == null || int.Parse(Line) != 0)
            {
                // int.Parse tolerates the leading space in the " 0" that SaveToDyn writes.
                throw new Exception("CPE error.");
            }

            // spm (strokes per minute). convert it to pt/stroke
            if ((Line = fs.ReadLine()) == null)
            {
                throw new Exception("SPM error.");
            }
            else
            {
                float spm = float.Parse(Line);
                if(spm > 0)
                {
                    // Convert.ToUInt16 rounds to nearest: spm 8 gives 150 and spm 7 gives 171.43,
                    // so 171; an spm below about 0.0183 pushes the quotient past 65535 and throws
                    // OverflowException.
                    card.OriginalPointCount = System.Convert.ToUInt16(1200.0F / spm);
                }
                else
                {
                    card.OriginalPointCount = card.PointCount;
                }
            }

            if ((Line = fs.ReadLine()) == null)
            {
                throw new Exception("Stroke length error.");
            }

            // 90% sure not used
            if ((Line = fs.ReadLine()) == null || int.Parse(Line) != 0)
            {
                throw new Exception("Traveling valve load error.");
            }

            // 90% sure not used
            if ((Line = fs.ReadLine()) == null || int.Parse(Line) != 0)
            {
                throw new Exception("Standing valve load error.");
            }

            // 90% sure not used
            if ((Line = fs.ReadLine()) == null || int.Parse(Line) != 1)
            {
                throw new Exception("Date not set.");
            }

            if ((Line = fs.ReadLine()) == null)
            {
                throw new Exception("Date missing.");
            }

            // A layout mismatch, including the two spaces after the comma, throws FormatException.
            evt.Timestamp = DateTime.ParseExact(Line, "MM-dd-yyyy,  HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

            // 90% sure not used
            if ((Line = fs.ReadLine()) == null)
            {
                throw new Exception("Percent run time missing.");
            }
            fs.Close();

            evt.Add(card);

            return evt;
        }

        /// <summary>
        /// Fixed-width layout: characters 0-2 id, 3-6 reason, 7-14 seconds, 15 card count, 16 load
        /// scale; anything past 17 characters is ignored, shorter input returns null, and a null
        /// string throws at data.Length.
        /// </summary>
        public static DynographEvent ParseEvent(string data)
        {
            if (data.Length >= 17)
            {
                UInt16 EventId;
                Utilities.Hex16.TryParse(data.Substring(0, 3), out EventId);

                UInt16 Reason;
                Utilities.Hex16.TryParse(data.Substring(3, 4), out Reason);

                Utilities.Hex32 secs;
                Utilities.Hex32.TryParse(data.Substring(7, 8), out secs);
                DateTime timestamp = secs.DateTime;

                UInt16 CardCount;
                Utilities.Hex16.TryParse(data.Substring(15, 1), out CardCount);

                UInt16 LoadScale;
                Utilities.Hex16.TryParse(data.Substring(16, 1), out LoadScale);

                // Bits 12-15 of the reason select the type and only the low 12 bits are stored as
                // Reason: 0x1005 gives type 1 (Fault) and reason 0x005.
                PocEvent.EventType type = (PocEvent.EventType)(Reason >> 12);

                return new DynographEvent(EventId, type, (UInt16)(Reason & 0xFFF), CardCount)
                {
                    Timestamp = timestamp,
                    LoadScale = LoadScale
                };
            }

            return null;
        }

        public override string ToString()
        {
            if (m_Type == EventType.Live)
            {
                // "Surface Cards" shows the declared CardCount, while the downhole figure is
                // counted from held cards through HasDownhole.
                return string.Format(
                    "Type = {0}\n" +
                    "Timestamp = {1}\n" +
                    "Surface Cards = {2}\n" +
                    "Downhole Cards = {3}",
                    m_Type,
                    Timestamp,
                    CardCount,
                    DH_Count());
            }
            else
            {                   
                return string.Format(
                    "Type = {0}\n" +
                    "Event Id = {1}\n" +
                    "Timestamp = {2}\n" +
                    "Reason={3} ({4})\n" +
                    "Surface Cards={5}\n" +
		            "Downhole Cards = {6}",
                    m_Type,
                    Id,
                    Timestamp,
                    Reason,
                    ReasonName(Reason),
                    CardCount,
                    DH_Count());
            }
        }

        public int DH_Count()
        {
            int count = 0;

            foreach (DynoCard card in Cards)
            {
                if (card.HasDownhole)
                {
                    count++;
                }
            }

            return count;
        }
    }
}
