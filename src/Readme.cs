/*
 * An asset holding an icon, a title, and headed text sections with link text and url, plus a
 * loadedLayout flag.
 */
using System;
using UnityEngine;

// Simple scriptable object to keep data and settings within a package.
public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
