/*
 * Plain property bag for one event directory row: number, reason, timestamp text, card count and
 * downhole flag.
 */
namespace RPOC_Data_Manager
{
    public class EventRecords
    {
        public int id { get; set; }
        public int eventNum { get; set; }
        public string reason { get; set; }
        public string timestamp { get; set; }
        public int cards { get; set; }
        public bool dh { get; set; }
    }
}
