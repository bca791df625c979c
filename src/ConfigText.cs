/*
 * Loads key/value text from the popup_text resource into a dictionary the first time GetInstance
 * is called, then serves lookups by key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConfigText
{
    private static ConfigText uniqueInstance;

    private List<List<string>> m_catalogue;

    private Dictionary<string, string> m_dictionary;

    private ConfigText()
    {
        m_catalogue = new List<List<string>>();
        m_dictionary = new Dictionary<string, string>();

        TextAsset textAsset = (TextAsset)Resources.Load("StoryContentScripts/popup_text", typeof(TextAsset));
        var lines = textAsset.text.Split("\n"[0]);
        for (int i=0; i<lines.Length; i++)
        {   
            List<string> record = CSV.Decode( lines[i] )[0];
            // Each line's second CSV field is the key and its third is the value. Dictionary.Add
            // throws on a repeated key, so keys must be unique.
            m_dictionary.Add(record[1], record[2]);
        }
    }

    public static ConfigText GetInstance()
    {
        if (uniqueInstance == null)
        {
            uniqueInstance = new ConfigText();
        }
        return uniqueInstance;
    }

    public string getValue(string key)
    {
        // The indexer throws KeyNotFoundException for an unknown key.
        return m_dictionary[key];
    }
}
