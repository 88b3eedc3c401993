/*
 * Keeps one object alive across scenes that splits a text asset into tip keys on Awake and returns
 * a random one translated through LanguageManager. GetRandomTip reads sharedInstance, so it needs
 * an Awake to have run first.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using SmartLocalization;
using UnityEngine;
using Random = UnityEngine.Random;

public class LoadingTipsManager : MonoBehaviour
{
    LanguageManager lan;

    public static LoadingTipsManager sharedInstance;

    public TextAsset tipsFile;
	private List<string> tipsList;
    // Use this for initialization
    void Awake()
    {
		DontDestroyOnLoad (gameObject);
        sharedInstance = this;
        tipsList = new List<string>();
        lan = LanguageManager.Instance;
        parseTips();
    }

    private void parseTips()
    {
        try
        {
            // Splits the text on periods. In each non-blank piece, everything before the first
            // space is removed; for example, "\n1 tipKey" becomes " tipKey". Blank pieces are
            // dropped, and i is stepped back so the next element is not skipped.
            tipsList = tipsFile.ToString().Split('.').ToList();
            for (int i = 0; i < tipsList.Count; i++)
            {
                if (tipsList[i].Trim() != string.Empty)
                {
                    tipsList[i] = tipsList[i].Remove(0, Math.Max(tipsList[i].IndexOf(" "), 0));
                }
                else
                {
                    tipsList.RemoveAt(i);
                    i--;
                }
            }
        }
        catch (Exception)
        {
            Debug.Log("Error parsing tips file");
        }
    }

    public static string GetRandomTip()
    {
        if (sharedInstance.tipsList.Count == 0)
        {
            Debug.LogError("Tips list empty, returning \"\"");
            return string.Empty;
        }
        int index = Random.Range(0, sharedInstance.tipsList.Count);
        string value = sharedInstance.tipsList[index].Trim();
        // The trimmed tip text is used as a localization key, not shown directly.
        return LanguageManager.Instance.GetTextValue(value);
    }
}
