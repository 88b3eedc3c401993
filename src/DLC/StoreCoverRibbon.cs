/*
 * Describes the ribbon drawn over a pack cover and turns its stored JSON fields into a Unity
 * position and colour on each read.
 */
using System;
using System.Xml.Serialization;
using SimpleJSON;
using UnityEngine;

namespace DLC
{
    /// <summary>
    /// Ribbon over a pack cover: image, anchor offset and tint ("color" as hex RRGGBB or RRGGBBAA).
    /// </summary>
    public class StoreCoverRibbon
    {
        public string ImageURL;
        public float X;
        public float Y;
        public string ColorHex;

        public StoreCoverRibbon()
        {
        }

        public StoreCoverRibbon(JSONNode node)
        {
            ImageURL = node["image_url"];
            X = node["x"].AsFloat;
            Y = node["y"].AsFloat;
            ColorHex = node["color"];
        }

        [XmlIgnore]
        public Vector2 Position
        {
            get { return new Vector2(X, Y); }
        }

        [XmlIgnore]
        public Color32 RibbonColor
        {
            get
            {
                // A missing colour falls back to white, and a leading '#' is dropped before
                // parsing.
                string hex = string.IsNullOrEmpty(ColorHex) ? "FFFFFF" : ColorHex.TrimStart('#');
                // Hex shorter than eight digits gets "FF" appended as opaque alpha: "FF0000"
                // becomes 0xFF0000FF, opaque red.
                uint color = Convert.ToUInt32(hex.Length < 8 ? hex + "FF" : hex, 16);
                // Bytes are taken from high to low as R, G, B, A; "FF000080" gives red at alpha
                // 0x80.
                return new Color32((byte)(color >> 24), (byte)(color >> 16), (byte)(color >> 8), (byte)color);
            }
        }
    }
}
