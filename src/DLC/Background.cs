/*
 * Describes one downloadable background whose fields come from a JSON node or from XML
 * deserialization. Update merges a newer copy by version. The path properties derive server and
 * local file locations from the same FileName, and the availability checks look at the local
 * filesystem on every read.
 */
using System;
using System.Xml.Serialization;
using SimpleJSON;
using System.IO;

namespace DLC{
	
	
	public class Background
	{
		private bool _UpdateCover;
		
		public string Name;
		public string FileName;
		public string Url;
		public string CoverUrl;

		public int Version;
		
		public bool IsActive;

		/// <summary>
		/// A parameterless constructor lets XmlSerializer create instances.
		/// </summary>
		public Background()
		{
		}
		
		public Background(JSONNode node)
		{
			this.Name = node["name"];
			this.FileName = node["filename"];
			this.Url = node["url_location"];
			this.CoverUrl = node["cover_url_location"];
			this.Version = node["version"].AsInt;
		}
		public bool UpdateCover{
			get{
				return _UpdateCover;
			}
			set{
				_UpdateCover = value;
			}
		}
		
		/// <summary>
		/// Copies only when the incoming Version is strictly higher. For example, local 2 and
		/// incoming 3 copies the fields and flags the cover, while 3 and 3 changes nothing.
		/// IsActive is never touched.
		/// </summary>
		public void Update(Background background)
		{
			if(this.Version < background.Version)
			{
				_UpdateCover = true;
				this.FileName = background.FileName;
				this.Name = background.Name;
				this.Url = background.Url;
				this.CoverUrl = background.CoverUrl;
				this.Version = background.Version;			
			}
		}
		
		/// <summary>
		/// XmlIgnore keeps these derived paths out of saved XML, since they are rebuilt from
		/// FileName on each read.
		/// </summary>
		[XmlIgnore]
		public string ExternalCoverPath{
			get{
				return FileUtils.CombinePath(Location.Server, CoverUrl, FileName);
			}
		}
		
		[XmlIgnore]
		public string ExternalBackgroundPath{
			get{
				return FileUtils.CombinePath(Location.Server, Url, FileName);
			}
		}
		
		[XmlIgnore]
		public string LocalCoverPath{
			get{
				return FileUtils.CombinePath(URLManager.BackgroundsRoot, "Covers", FileName);
			}
		}
		
		[XmlIgnore]
		public string LocalBackgroundPath{
			get{
				return FileUtils.CombinePath(URLManager.BackgroundsRoot, FileName);
			}
		}
		
		public bool isBackgroundAvailable{
			get{
				return File.Exists( LocalBackgroundPath );
			}
		}
		
		public bool isCoverAvailable{
			get{
				return File.Exists( LocalCoverPath );
			}
		}
		
		public override string ToString()
		{
			return Name;
		}
		
	}
}
