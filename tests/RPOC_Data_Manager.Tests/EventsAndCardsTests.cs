/*
 * Round-trips dyno cards and events through the file formats that DataCollection reads, and parses
 * event and card headers from a download reply. xUnit builds a new instance for each test, so each
 * test gets its own random temp folder, created in the constructor and deleted with its contents
 * in Dispose. The DataCollection readers return null on success and the exception on failure, and
 * leave what they read in CapturedEvent or PocEventsDataSet.
 */
using System;
using System.IO;
using RPOC_Data_Manager.Utilities;
using Xunit;

namespace RPOC_Data_Manager.Tests
{
    public class EventsAndCardsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public EventsAndCardsTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        // An event of two cards with a few points each, surface and downhole on the first card.
        private static DynographEvent CardEvent()
        {
            DynographEvent evt = new DynographEvent(7, PocEvent.EventType.Live, 0x12, 2) { Timestamp = new DateTime(2026, 3, 4, 5, 6, 7) };
            for (int c = 0; c < 2; c++)
            {
                // Only the first card is flagged DownholeData and given downhole points; the
                // second keeps an empty downhole list, which the round-trip tests compare as well.
                DynoCard card = new DynoCard(3, 400, 1) { Flags = c == 0 ? DynoCard.DynoFlags.DownholeData : DynoCard.DynoFlags.None };
                for (int p = 0; p < 3; p++)
                {
                    // Surface positions run 0, 10.5 and 21, and loads are 1000·(c+1)+p, so card
                    // 1's loads of 2000, 2001 and 2002 differ from card 0's.
                    card.AddPoint(DynoCard.DynoCardType.Surface, new DataPoint(10.5f * p, 1000 * (c + 1) + p));
                    if (c == 0)
                        card.AddPoint(DynoCard.DynoCardType.Downhole, new DataPoint(9.5f * p, 500 + p));
                }
                evt.Add(card);
            }
            return evt;
        }

        [Fact]
        public void EventAndCardHeadersParseFromADownloadReplyAndShortOnesDoNot()
        {
            string reply = "00510120000A8C021|64190100103E80200|64190100002EE0000";
            int pipe = reply.IndexOf('|');

            DynographEvent evt = DynographEvent.ParseEvent(reply.Substring(0, pipe));
            Assert.Equal(5, evt.Id);
            // The reason field reads 1012 but parses as 0x012, so the top hex digit is not kept in
            // Reason.
            Assert.Equal(0x012, evt.Reason);
            Assert.Equal(new DateTime(2000, 1, 1).AddSeconds(0xA8C0), evt.Timestamp);
            Assert.Equal(2, evt.CardCount);
            Assert.Equal(1, evt.LoadScale);

            string[] cards = reply.Substring(pipe + 1).Split('|');
            DynoCard first = DynoCard.ParseDyno(cards[0]);
            Assert.Equal(100, first.PointCount);
            Assert.Equal(400, first.OriginalPointCount);
            Assert.Equal(16, first.LoadOffset);
            Assert.Equal(100.0f, first.PumpFillage, 3);
            Assert.True(first.HasDownhole);
            Assert.False(DynoCard.ParseDyno(cards[1]).HasDownhole);

            // Each header here is cut to 16 characters instead of 17, and parsing then returns
            // null.
            Assert.Null(DynographEvent.ParseEvent("00510120000A8C02"));
            Assert.Null(DynoCard.ParseDyno("64190100103E8020"));
        }

        [Fact]
        public void SavedCardEventReadsBackWithTheSameCardsAndPoints()
        {
            DynographEvent saved = CardEvent();
            string file = Path.Combine(folder, "cards" + Globals.DotDynoFileExt);
            saved.SaveToXML(file);
            DataCollection data = new DataCollection();

            Assert.True(data.IsDynoFile(file));
            // A null result means success, so an exception from the read would show up as the
            // failing value here.
            Assert.Null(data.GetDynoFromXML(file));

            DynographEvent read = data.CapturedEvent;
            Assert.Equal(saved.Timestamp, read.Timestamp);
            Assert.Equal(2, read.Cards.Count);
            for (int c = 0; c < 2; c++)
            {
                Assert.Equal(saved.Cards[c].Flags, read.Cards[c].Flags);
                // Points are compared as whole arrays for both lists, including card 1's empty
                // downhole list.
                Assert.Equal(saved.Cards[c].SurfacePoints.GetPointD_Aray(), read.Cards[c].SurfacePoints.GetPointD_Aray());
                Assert.Equal(saved.Cards[c].DownholePoints.GetPointD_Aray(), read.Cards[c].DownholePoints.GetPointD_Aray());
            }
        }

        [Fact]
        public void OneCardWrittenAsDynReadsBackAndABadDateLineIsReported()
        {
            DynographEvent saved = CardEvent();
            string file = Path.Combine(folder, "card" + Globals.DotDynFileExt);
            // SaveToDyn writes one card; the argument 2 selects the second card, Cards[1], which
            // reads back as the file's only card.
            saved.SaveToDyn(2, file);
            DataCollection data = new DataCollection();

            Assert.True(data.IsDynFile(file));
            Assert.Null(data.GetDynFromXML(file));
            Assert.Equal(saved.Timestamp, data.CapturedEvent.Timestamp);
            Assert.Equal(saved.Cards[1].SurfacePoints.GetPointD_Aray(), data.CapturedEvent.Cards[0].SurfacePoints.GetPointD_Aray());
            // The original point count of 400, set in the DynoCard constructor, survives the .dyn
            // format.
            Assert.Equal(400, data.CapturedEvent.Cards[0].OriginalPointCount);

            string[] lines = File.ReadAllLines(file);
            // Replacing the second-to-last line, the date line, with a date in another format
            // makes the reader fail.
            lines[lines.Length - 2] = "2026-03-04 05:06:07";
            File.WriteAllLines(file, lines);
            Assert.IsType<FormatException>(data.GetDynFromXML(file));
            // After a failed read, CapturedEvent is null and no longer holds the event read
            // before.
            Assert.Null(data.CapturedEvent);
            // Opening with FileShare.None throws if the failed read left the file open, so this
            // checks that the reader released it.
            File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }

        [Fact]
        public void ExportedEventsReadBackAndClearEmptiesThem()
        {
            EventsDataSet events = EventsDataSet.Create();
            // The two rows differ in number, text, time, card count, flag and reason, so a swapped
            // or altered row fails the ItemArray comparison.
            events.POC_Events.Rows.Add(null, (ushort)1, "Low load", new DateTime(2026, 1, 2, 3, 4, 5), (ushort)2, "Y", (ushort)0x1012);
            events.POC_Events.Rows.Add(null, (ushort)2, "Power up", new DateTime(2026, 1, 3, 3, 4, 5), (ushort)0, "N", (ushort)0x2001);
            string file = Path.Combine(folder, "events" + Globals.DotEventFileExt);
            // WriteSchema stores the table schema with the data, so the columns read back with
            // their types and the ItemArrays can compare equal.
            events.WriteXml(file, System.Data.XmlWriteMode.WriteSchema);
            DataCollection data = new DataCollection();

            Assert.True(data.IsEventFile(file));
            Assert.Null(data.GetEventsFromXML(file));

            Assert.Equal(2, data.PocEventsDataSet.POC_Events.Rows.Count);
            for (int r = 0; r < 2; r++)
                Assert.Equal(events.POC_Events.Rows[r].ItemArray, data.PocEventsDataSet.POC_Events.Rows[r].ItemArray);

            data.ClearEventData();
            // After ClearEventData, PocEventsDataSet holds no event rows.
            Assert.Empty(data.PocEventsDataSet.POC_Events.Rows);
        }
    }
}
