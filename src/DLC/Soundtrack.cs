/*
 * Describes one soundtrack file read from a JSON node, with its name, download location and
 * length.
 */
using SimpleJSON;

namespace DLC
{
    public class Soundtrack
    {
        public string FileName;
        public string TrackUrl;
        public long TrackLength;

        public Soundtrack()
        {
        }

        public Soundtrack(JSONNode node)
        {
            FileName = node["filename"];
            TrackUrl = node["url_location"];
            // AsInt reads the length as an int, so it is widened into the long field.
            TrackLength = node["length"].AsInt;
        }
    }
}
