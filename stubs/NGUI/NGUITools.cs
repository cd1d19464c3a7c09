// Stand-in for the UI kit (NGUI): helper calls (NGUITools) and the localization table (Localization).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of the prefab as the parent's last child, at its origin, unrotated, unscaled, on its layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, parent == null ? null : parent.transform);
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        if (parent != null) go.layer = parent.layer;
        return go;
    }
    public static GameObject AddChild(GameObject parent, GameObject prefab, bool undo) { return AddChild(parent, prefab); }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }
}

/// <summary>
/// Texts by key and language, from a CSV table: the first line is KEY,&lt;language1&gt;,&lt;language2&gt;…,
/// each further line a key and its texts (quoted cells may hold commas, quotes doubled and line breaks).
/// </summary>
public static class Localization
{
    const string LanguageKey = "Language";
    static Dictionary<string, string[]> table;
    static string[] languages = new string[0];
    static string current;
    static bool triedDefault;

    /// <summary>
    /// The language of the texts (saved in the preferences). Setting another one sends OnLocalize to
    /// every active object.
    /// </summary>
    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(current))
            {
                current = PlayerPrefs.GetString(LanguageKey, "");
                if (current == "") { EnsureLoaded(); current = languages.Length > 0 ? languages[0] : "English"; }
            }
            return current;
        }
        set
        {
            if (string.IsNullOrEmpty(value) || value == language) return;
            current = value;
            PlayerPrefs.SetString(LanguageKey, value);
            Broadcast();
        }
    }

    /// <summary>Replaces the table with the CSV text of the asset; true if it held a header.</summary>
    public static bool LoadDictionary(TextAsset asset)
    {
        if (asset == null) return false;
        return LoadCSV(asset.text);
    }

    static bool LoadCSV(string csv)
    {
        List<List<string>> rows = ParseCsv(csv ?? "");
        if (rows.Count == 0 || rows[0].Count < 2) return false;
        languages = rows[0].Skip(1).Select(l => l.Trim()).ToArray();
        table = new Dictionary<string, string[]>();
        foreach (List<string> row in rows.Skip(1))
        {
            if (row.Count == 0 || string.IsNullOrEmpty(row[0].Trim())) continue;
            var texts = new string[languages.Length];
            for (int i = 0; i < texts.Length; i++) texts[i] = i + 1 < row.Count ? row[i + 1] : "";
            table[row[0].Trim()] = texts;
        }
        triedDefault = true;
        return true;
    }

    /// <summary>The current language's text for the key, or the key itself where there is none.</summary>
    public static string Get(string key)
    {
        if (key == null) return null;
        EnsureLoaded();
        string[] texts;
        int index = LanguageIndex();
        if (table != null && index >= 0 && table.TryGetValue(key, out texts) && !string.IsNullOrEmpty(texts[index])) return texts[index];
        return key;
    }

    public static bool Exists(string key)
    {
        EnsureLoaded();
        return key != null && table != null && table.ContainsKey(key);
    }

    static int LanguageIndex()
    {
        string l = language;
        return Array.FindIndex(languages, x => string.Equals(x, l, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>With nothing loaded, the table is looked for once as the text asset "Localization".</summary>
    static void EnsureLoaded()
    {
        if (table != null || triedDefault) return;
        triedDefault = true;
        try
        {
            TextAsset asset = Resources.Load<TextAsset>("Localization");
            if (asset != null) LoadCSV(asset.text);
        }
        catch (Exception e) { Debug.LogWarning("Localization: " + e.Message); }
    }

    static void Broadcast()
    {
        foreach (GameObject go in FrameLoop.AllObjects().ToArray())
            if (go.transform.parent == null && go.activeSelf && go)
                go.BroadcastMessage("OnLocalize", null, SendMessageOptions.DontRequireReceiver);
    }

    static List<List<string>> ParseCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var cell = new StringBuilder();
        bool quoted = false, any = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = false;
                else cell.Append(c);
                continue;
            }
            if (c == '"' && cell.Length == 0) { quoted = true; any = true; }
            else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); any = true; }
            else if (c == '\r' || c == '\n')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                if (any || cell.Length > 0) { row.Add(cell.ToString()); rows.Add(row); }
                row = new List<string>();
                cell.Clear();
                any = false;
            }
            else { cell.Append(c); any = true; }
        }
        if (any || cell.Length > 0) { row.Add(cell.ToString()); rows.Add(row); }
        return rows;
    }
}
