/*
 * Holds one texture load that can serve several UITextures and several requesters at once; Merge
 * adds more of both to the same request. PrefixedPath chooses the source: a URL as given, a file
 * URL for a local path or a file found on disk, or otherwise a prefixed remote URL, which also
 * marks the download for caching on disk. OnCompleted takes the finished WWW, optionally writes
 * its bytes locally, applies the texture and color to every non-null target, notifies each live
 * requester and drops null requesters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DLC;
using UnityEngine;

public class LocalTextureRequest
{

    public LocalTextureRequest(IHaveTexture author, string path,UITexture victim)
    {
        _authors = new List<IHaveTexture> {author};
        _victims = new List<UITexture> { victim };
        _path = path;
       }


    /// <summary>
    /// Hidden targets turn transparent until OnCompleted applies the stored color; any exception
    /// from setting the color is ignored.
    /// </summary>
    public LocalTextureRequest(IHaveTexture author, string path, UITexture victim, bool hidden, Color32 color):this(author,path,victim)
    {
        _color = color;
        if (hidden)
        {
            foreach (var texture in _victims)
            {
                try
                {
                    texture.color = Color.clear;
                }
                catch
                {
                    
                }
            }
        }
    }

    /// <summary>
    /// Set only while FinalPath is evaluated, so PrefixedPath must be read before OnCompleted for
    /// the download to be saved.
    /// </summary>
    private bool needSaveTexture = false;
    private List<UITexture> _victims;
    private List<IHaveTexture> _authors;
    private string _path = string.Empty;
    private Color32 _color = Color.white;
    public int Retries = 0;

    public string Path
    {
        get { return _path; }
    }

    private string _prefixedPath = string.Empty;
    public string PrefixedPath
    {
        get
        {
            // The path is resolved once and cached, so the disk check in FinalPath runs only on
            // the first read.
            if (string.IsNullOrEmpty(_prefixedPath))
            {
                _prefixedPath = FinalPath;
            }
            return _prefixedPath;
        }
    }

    private string UrlPath
    {
        get { return URLManager.AddPrefix(_path); }
    }

    private string LocalPath
    {
        get
        {
            return FileUtils.CombinePath(Location.Local, _path);
        }
    }

    private void saveImageToLocal(byte[] bytes)
    {
        bool isURL = FileUtils.IsURL(PrefixedPath);
        // Bytes are written only for a URL source whose local copy was missing when the path was
        // resolved.
        if (isURL && needSaveTexture)
        {
            // Creates every folder of the path.
            string directoryPath = System.IO.Path.GetDirectoryName(LocalPath);
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            File.WriteAllBytes(LocalPath, bytes);
        }
    }

    private string FinalPath
    {
        get
        {
            if (FileUtils.IsURL(_path))
                return _path;

            // A path that already contains the local location is treated as a full local path.
            if (_path.Contains(Location.Local))
                return "file:///" + _path;

            var path = FileUtils.CombinePath(Location.Local, _path);
            if (File.Exists(path))
            {
                return  "file:///" + path;
            }
            else
            {
                needSaveTexture = true;
                // Example: "textures/a.png" with no file under the local location becomes
                // URLManager.AddPrefix("textures/a.png") and is marked for saving.
                return URLManager.AddPrefix(_path);
            }

        }
    }

    public void Merge(IHaveTexture author, UITexture victim)
    {
        // Duplicate targets and requesters are ignored.
        if (!_victims.Contains(victim))
        {
            _victims.Add(victim);
        }
        if (!_authors.Contains(author))
        {
            _authors.Add(author);
        }
    }

    public void Merge(IHaveTexture author, UITexture victim, bool hidden)
    {
        Merge(author, victim);
        // Only the newly merged target is hidden.
        if (hidden)
            victim.color = Color.clear;
    }

    public void OnCompleted(WWW www)
    {
        
        var removeAuthors = new List<IHaveTexture>(); 
        if (needSaveTexture)
        {
            saveImageToLocal(www.bytes);
        }
        foreach (var victim in _victims)
        {
            if (victim != null)
            {
                victim.mainTexture = www.textureNonReadable;
                victim.color = _color;
            }
        }
        foreach (var author in _authors)
        {
            // Null requesters are collected and removed afterwards, because removing from _authors
            // during the foreach would throw InvalidOperationException.
            if (author != null && _victims!=null)
                author.LocalTextureLoaded(_victims);
            else
                removeAuthors.Add(author);
        }
        while (removeAuthors.Count>0)
        {
            _authors.Remove(removeAuthors[0]);
            removeAuthors.Remove(removeAuthors[0]);
        }
    }
  
    /// <summary>
    /// After this, a later OnCompleted has no targets or requesters to update.
    /// </summary>
    public void Dispose()
    {
        _authors.Clear();
        _victims.Clear();
    }

    public override string ToString()
    {
        return "LocalTextureRequest " + _path;
    }
}
