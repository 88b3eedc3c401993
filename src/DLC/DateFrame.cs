using System;
using System.Globalization;
using SimpleJSON;

namespace DLC
{
    /// <summary>
    /// Date window of a pack or picture ("date_from" inclusive, "date_to" exclusive, local time).
    /// A missing date makes the window never active.
    /// </summary>
    public class DateFrame
    {
        public DateTime From = DateTime.MinValue;
        public DateTime To = DateTime.MinValue;

        public DateFrame()
        {
        }

        public DateFrame(JSONNode node)
        {
            From = Parse(node["date_from"]);
            To = Parse(node["date_to"]);
        }

        public bool IsActive
        {
            get
            {
                DateTime now = DateTime.Now;
                return From <= now && now < To;
            }
        }

        private static DateTime Parse(string date)
        {
            return string.IsNullOrEmpty(date) ? DateTime.MinValue : DateTime.Parse(date, CultureInfo.InvariantCulture);
        }
    }
}
