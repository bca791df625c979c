/*
 * Holds fixed palettes of Unity colors and hands them out by index through a lazily created single
 * instance. The private constructor builds each palette once. The hair colors come from 0–255
 * channel values divided by 255, and the cloth colors come partly from hex strings through
 * HexToColor. The shoe palette is the same array object as the cloth palette, and GetPenColor also
 * reads the cloth palette, so three getters index one list. Lookups never throw on a bad index:
 * they fall back to white for hair and black for the others.
 */
using UnityEngine;

public class ConfigGameColor
{
	private static ConfigGameColor uniqueInstance;
    
    private Color[] m_hairColors;
    private Color[] m_nailColors;
    private Color[] m_clothColors;
    private Color[] m_shoesColors;
    private Color[] m_penColors;

    private ConfigGameColor()
    {
        // Each channel is written as a 0–255 value over 255, which puts it in Unity's 0–1 range,
        // and every alpha is 1. The list holds 35 colors, which GetHairColor addresses as 1 to 35.
        m_hairColors = new Color[] 
        {   
            new Color(255f/255f, 195f/255f, 56f/255f , 1), 
            new Color(255f/255f, 173f/255f, 100f/255f , 1), 
            new Color(93f/255f, 93f/255f, 134f/255f , 1), 
            new Color(100f/255f, 115f/255f, 255f/255f , 1), 
            new Color(0f/255f, 195f/255f, 56f/255f , 1), 
            new Color(0f/255f, 246f/255f, 222f/255f , 1), 
            new Color(246f/255f, 0f/255f, 155f/255f , 1), 
            new Color(246f/255f, 21f/255f, 0f/255f , 1), 
            new Color(211f/255f, 246f/255f, 0f/255f , 1), 
            new Color(0f/255f, 246f/255f, 161f/255f , 1), 
            new Color(0f/255f, 211f/255f, 246f/255f , 1), 
            new Color(0f/255f, 165f/255f, 246f/255f , 1), 
            new Color(0f/255f, 132f/255f, 246f/255f , 1), 
            new Color(0f/255f, 86f/255f, 246f/255f , 1), 
            new Color(0f/255f, 24f/255f, 246f/255f , 1), 
            new Color(132f/255f, 0f/255f, 246f/255f , 1), 
            new Color(189f/255f, 0f/255f, 246f/255f , 1), 
            new Color(246f/255f, 0f/255f, 216f/255f , 1), 
            new Color(246f/255f, 63f/255f, 0f/255f , 1), 
            new Color(246f/255f, 234f/255f, 0f/255f , 1), 
            new Color(255f/255f, 124f/255f, 45f/255f , 1), 
            new Color(182f/255f, 255f/255f, 119f/255f , 1), 
            new Color(46f/255f, 255f/255f, 106f/255f , 1), 
            new Color(255f/255f, 88f/255f, 193f/255f , 1), 
            new Color(255f/255f, 122f/255f, 109f/255f , 1), 
            new Color(169f/255f, 178f/255f, 255f/255f , 1), 
            new Color(119f/255f, 192f/255f, 255f/255f , 1), 
            new Color(200f/255f, 119f/255f, 255f/255f , 1), 
            new Color(255f/255f, 186f/255f, 119f/255f , 1), 
            new Color(237f/255f, 255f/255f, 119f/255f , 1), 
            new Color(119f/255f, 255f/255f, 234f/255f , 1), 
            new Color(42f/255f, 39f/255f, 88f/255f , 1), 
            new Color(88f/255f, 39f/255f, 68f/255f , 1), 
            new Color(107f/255f, 66f/255f, 20f/255f , 1), 
            new Color(30f/255f, 61f/255f, 97f/255f , 1),
        };
    
        // HexToColor reads only the first six hex digits, so the last two digits of each string
        // have no effect and every entry comes out opaque. The list holds 15 entries, indexed 0 to
        // 14.
        m_clothColors = new Color[]
        { 
            HexToColor("EE1F7AFF"),
            HexToColor("FFBB36FF"),
            HexToColor("FF623DFF"),
            HexToColor("BC50C0FF"),
            HexToColor("3C7AE7FF"),
            HexToColor("08BE8DFF"),
            HexToColor("BE032EFF"),
            HexToColor("33066BFF"),
            new Color(46f/255, 38f/255, 176f/255, 1.0f),                        
            new Color(171.0f/255.0f, 5f/255, 90f/255, 1.0f), 
            new Color(0f, 0f, 0f, 1.0f),                          
            new Color(229f/255, 130f/255, 248f/255, 1.0f),                      
            new Color(174f/255, 1f, 89f/255, 1.0f),                             
            new Color(98f/255, 215f/255, 225f/255, 1.0f), 
            HexToColor("61b409ff")                                   
        };
        // This assigns the same array reference, not a copy, so a change to an element of one
        // palette shows in the other.
        m_shoesColors = m_clothColors;
    }

    /// <summary>
    /// Each of red, green and blue is formatted as two uppercase hex digits, and alpha is dropped.
    /// For example, (255, 0, 16) becomes "FF0010".
    /// </summary>
    string ColorToHex(Color32 color)
    {
        var hex = color.r.ToString ("X2") + color.g.ToString ("X2") + color.b.ToString ("X2");
        return hex;
    }

    Color HexToColor(string hex)
    {
        // Each pair of characters is parsed as one byte, so the string needs at least six hex
        // digits or Substring or byte.Parse throws. For example, "FF0010" gives r=255, g=0 and
        // b=16.
        byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
        // Color32 converts implicitly to Color, dividing each channel by 255. Alpha is fixed at
        // 255 whatever the string holds.
        return new Color32(r,g,b, 255);
    }

	/// <summary>
	/// The instance is created on first access and reused after that.
	/// </summary>
	public static ConfigGameColor Instance {
        get {
            if (uniqueInstance == null)
            {
                uniqueInstance = new ConfigGameColor();
            }
            return uniqueInstance;
        }
    }
   
    public Color GetHairColor(int index)
    {
        // Hair indices are 1-based: index 1 returns the first entry and index 35 the last. Zero,
        // negative values and anything above the length return white.
        if(index < 1 || index > m_hairColors.Length)
        {
           return Color.white;        
        }

        return m_hairColors[index-1];
    }

    public Color GetShoesColor(int index)
    {
        // Unlike GetHairColor, this is zero-based: index 0 is the first cloth entry, and anything
        // outside 0 to length−1 returns black.
        if(index < 0 || index >= m_shoesColors.Length)
        {
           return Color.black;        
        }

        return m_shoesColors[index];
    }

    public Color GetPenColor(int index)
    {
        // This uses the cloth palette with the same zero-based rule and black fallback as
        // GetShoesColor.
        if(index < 0 || index >= m_clothColors.Length)
        {
           return Color.black;        
        }

        return m_clothColors[index];
    }
}
