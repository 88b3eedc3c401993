// A small content-server folder made in code: content.json, pack archives, covers, a banner image and a track.
using System;
using System.IO;
using System.Text;
using Ionic.Zip;

namespace Host
{
    public static class SampleContent
    {
        /// <summary>
        /// Each row is alias, display name, paid flag as JSON literal text, store item id (empty
        /// for free packs) and picture count. Write parses the count with int.Parse, so it must be
        /// a plain integer. For example, Castles is paid under "puzzles.pack.castles" with three
        /// pictures, and that id also appears in the trading_items, offers and bundles that Write
        /// puts into content.json.
        /// </summary>
        static readonly string[][] Packs =
        {
            new[] { "JuicyFruits", "Juicy Fruits", "false", "", "3" },
            new[] { "Flashes", "Flashes", "false", "", "2" },
            new[] { "Castles", "Castles", "true", "puzzles.pack.castles", "3" },
            new[] { "Gardens", "Gardens", "true", "puzzles.pack.gardens", "2" },
        };

        // Writes the sample server into folder and returns folder.
        public static string Write(string folder)
        {
            // CreateDirectory does nothing when a folder already exists and WriteAllBytes replaces
            // existing files, so writing into an old sample folder refreshes it in place.
            Directory.CreateDirectory(folder);
            var packs = new StringBuilder();
            foreach (string[] p in Packs)
            {
                // Each pack lives in packs/<alias>, the same path its JSON entry gives as
                // url_location. The covers subfolder is made first because WriteAllBytes creates
                // no folders.
                string dir = Path.Combine(folder, "packs", p[0]);
                Directory.CreateDirectory(Path.Combine(dir, "covers"));
                File.WriteAllBytes(Path.Combine(dir, "cover.png"), Png(256, 256));
                var pictures = new StringBuilder();
                // Every picture is written twice: loose in the pack folder, and inside pack.zip
                // with its cover under a "covers/" entry prefix that mirrors the folder layout.
                // The zip entries get their own freshly built byte arrays.
                using (var zip = new ZipFile())
                {
                    for (int i = 0; i < int.Parse(p[4]); i++)
                    {
                        string file = i + ".png";
                        File.WriteAllBytes(Path.Combine(dir, file), Png(1024, 768));
                        File.WriteAllBytes(Path.Combine(dir, "covers", file), Png(256, 192));
                        zip.AddEntry(file, Png(1024, 768));
                        zip.AddEntry("covers/" + file, Png(256, 192));
                        // File names count from 0 but descriptions from 1, so Castles' second
                        // picture is 1.png described as "Castles 2". Only Castles' first picture
                        // is free. Names go in unescaped, so a quote or backslash in a pack row
                        // would break the JSON.
                        pictures.Append((i > 0 ? "," : "") + "{\"filename\":\"" + file + "\",\"description\":\"" + p[1] + " " + (i + 1) + "\",\"free\":" + (p[0] == "Castles" && i == 0 ? "true" : "false") + "}");
                    }
                    zip.Save(Path.Combine(dir, "pack.zip"));
                }
                // Every entry after the first starts with a comma and an indent. The cost text
                // matches the trading_items prices: "$0.99" for Castles, "500 coins" for Gardens,
                // and empty for the two free packs.
                packs.Append((packs.Length > 0 ? ",\n    " : "") + "{\"alias\":\"" + p[0] + "\",\"name\":\"" + p[1] + "\",\"description\":\"Sample pack " + p[1] +
                    "\",\"type\":\"regular\",\"version\":1,\"url_location\":\"packs/" + p[0] + "\",\"archive\":\"pack.zip\",\"cover\":\"cover.png\",\"paid\":" + p[2] +
                    ",\"item_id\":\"" + p[3] + "\",\"cost\":\"" + (p[0] == "Castles" ? "$0.99" : p[0] == "Gardens" ? "500 coins" : "") + "\",\"pictures\":[" + pictures + "]}");
            }
            // This path matches the fullscreen_image of the banner in the offers section below.
            string banner = Path.Combine(folder, "banners", "all_packs.png");
            Directory.CreateDirectory(Path.GetDirectoryName(banner));
            File.WriteAllBytes(banner, Png(512, 256));
            Directory.CreateDirectory(Path.Combine(folder, "music"));
            File.WriteAllBytes(Path.Combine(folder, "music", "track1.wav"), Wav(20));
            byte[] track2 = Wav(10);
            File.WriteAllBytes(Path.Combine(folder, "music", "track2.wav"), track2);
            // The main section lists the four aliases of Packs in their order. Bundles, offers and
            // the banner name only item ids that trading_items declares, and the track file names
            // match the files just written to music.
            string json = "{ \"version\": 1, \"obsolete_versions\": [],\n  \"packs\": [\n    " + packs + "],\n" +
                "  \"sections\": [\n    {\"name\":\"main\",\"ui_name\":\"Main\",\"order\":1,\"type\":\"picture_set\",\"always_show\":true,\"packs\":[\"JuicyFruits\",\"Flashes\",\"Castles\",\"Gardens\"]},\n" +
                "    {\"name\":\"offers\",\"ui_name\":\"Offers\",\"order\":0,\"type\":\"banners_set\",\"banners\":[{\"item_id\":\"puzzles.bundle.all\",\"text\":\"All packs\",\"fullscreen_image\":\"banners/all_packs.png\",\"intercepts\":[\"puzzles.pack.castles\"]}]}],\n" +
                "  \"trading_items\": [\n    {\"item_id\":\"puzzles.pack.castles\",\"product_id\":\"puzzles.pack.castles\",\"name\":\"Castles\",\"market\":true,\"price\":0.99},\n" +
                "    {\"item_id\":\"puzzles.pack.gardens\",\"product_id\":\"puzzles.pack.gardens\",\"name\":\"Gardens\",\"market\":false,\"price\":500},\n" +
                "    {\"item_id\":\"puzzles.bundle.all\",\"product_id\":\"puzzles.bundle.all\",\"name\":\"All packs\",\"market\":true,\"price\":1.99},\n" +
                "    {\"item_id\":\"puzzles.feature.myimages\",\"product_id\":\"puzzles.feature.myimages\",\"name\":\"My Images\",\"market\":true,\"price\":1.99}],\n" +
                "  \"offers\": [\n    {\"for_item\":\"puzzles.pack.castles\",\"text\":\"Buy Castles\",\"button\":\"BUY\",\"type\":\"purchase\",\"item_id\":\"puzzles.pack.castles\",\"pack\":\"Castles\"},\n" +
                "    {\"for_item\":\"puzzles.pack.castles\",\"text\":\"Watch a video to unlock this picture\",\"button\":\"UNLOCK\",\"type\":\"unlock_active_picture_vungle\",\"item_id\":\"puzzles.pack.castles\",\"pack\":\"Castles\"}],\n" +
                "  \"bundles\": [ {\"item_id\":\"puzzles.bundle.all\",\"items\":[\"puzzles.pack.castles\",\"puzzles.pack.gardens\"]} ],\n" +
                "  \"tracks\": [ {\"id\":1,\"filename\":\"track1.wav\",\"url_location\":\"music\",\"length\":20},\n" +
                "    {\"id\":2,\"filename\":\"track2.wav\",\"url_location\":\"music\",\"length\":" + track2.Length + "} ] }\n";
            File.WriteAllText(Path.Combine(folder, "content.json"), json);
            return folder;
        }

        // A PNG signature and IHDR chunk: enough for a size; the picture itself is blank.
        public static byte[] Png(int w, int h)
        {
            // Width and height are written big-endian, most significant byte first: w = 1024 gives
            // 0, 0, 4, 0. The array is 33 bytes whatever the size, with no image data after the
            // header.
            var b = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52,
                (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 2, 0, 0, 0, 0, 0, 0, 0 };
            return b;
        }

        // Silent 8-bit mono WAV of the given seconds at 4000 Hz.
        public static byte[] Wav(int seconds)
        {
            // Each sample is one byte, so Wav(10) gives 40000 data bytes, a RIFF size field of
            // 40036 and a 40044-byte array including the 44-byte header.
            int rate = 4000, size = rate * seconds;
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            // BinaryWriter writes ints and shorts little-endian, which is the order RIFF uses. The
            // RIFF size counts everything after that field: 36 header bytes plus the data.
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + size); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            // The two rate fields are the sample rate and the byte rate. They are equal here
            // because one channel of 8-bit samples takes one byte per sample.
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate); w.Write((short)1); w.Write((short)8);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(size); w.Write(new byte[size]);
            return m.ToArray();
        }
    }
}
