// Stands in for the Persian text plug-in (Fa.faConvert): joins Persian/Arabic letters into their
// presentation forms and lays each line out right to left for Unity's left-to-right Text.
using System.Collections.Generic;
using System.Text;

public static class Fa
{
    // Each letter's isolated form; its final form follows, then, for letters joining on both sides, initial and medial.
    static readonly Dictionary<char, int> isolated = new Dictionary<char, int>();
    // Letters that join only to the letter before them.
    const string RightOnly = "آأؤإاةدذرزژوى";
    // Alefs that make a ligature after lam (Forms-B U+FEF5 on, two forms each).
    const string LamAlefs = "آأإا";

    static Fa()
    {
        int code = 0xFE81; // Arabic Presentation Forms-B, in the order of the base letters
        foreach (char c in "آأؤإئابةتثجحخدذرزسشصضطظعغفقكلمنهوىي")
        {
            isolated[c] = code;
            code += RightOnly.IndexOf(c) >= 0 ? 2 : 4;
        }
        // The Persian letters, from Arabic Presentation Forms-A
        isolated['پ'] = 0xFB56; isolated['چ'] = 0xFB7A; isolated['ژ'] = 0xFB8A;
        isolated['ک'] = 0xFB8E; isolated['گ'] = 0xFB92; isolated['ی'] = 0xFBFC;
    }

    public static string faConvert(this string text)
    {
        string shaped = Shape(text);
        var sb = new StringBuilder();
        int start = 0;
        for (int i = 0; i <= shaped.Length; i++)
        {
            if (i < shaped.Length && shaped[i] != '\n' && shaped[i] != '\r') continue;
            Reverse(shaped, start, i, sb);
            if (i < shaped.Length) sb.Append(shaped[i]);
            start = i + 1;
        }
        return sb.ToString();
    }

    static bool JoinsNext(char c) => isolated.ContainsKey(c) && RightOnly.IndexOf(c) < 0;

    static bool Ltr(char c) => c < 128 && char.IsLetterOrDigit(c) || c >= '۰' && c <= '۹';

    /// <summary>Letters take their joined forms, lam-alef its ligature, digits become Persian digits.</summary>
    static string Shape(string s)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            bool prev = i > 0 && JoinsNext(s[i - 1]);
            if (c >= '0' && c <= '9') sb.Append((char)('۰' + c - '0'));
            else if (c == 'ل' && i + 1 < s.Length && LamAlefs.IndexOf(s[i + 1]) >= 0)
                sb.Append((char)(0xFEF5 + 2 * LamAlefs.IndexOf(s[++i]) + (prev ? 1 : 0)));
            else if (!isolated.TryGetValue(c, out int iso)) sb.Append(c);
            else
            {
                bool next = JoinsNext(c) && i + 1 < s.Length && isolated.ContainsKey(s[i + 1]);
                sb.Append((char)(iso + (prev && next ? 3 : next ? 2 : prev ? 1 : 0)));
            }
        }
        return sb.ToString();
    }

    /// <summary>Appends s[start, end) reversed, keeping runs of Latin letters and digits in their order.</summary>
    static void Reverse(string s, int start, int end, StringBuilder sb)
    {
        for (int i = end - 1; i >= start;)
        {
            int j = i;
            if (Ltr(s[i])) while (j > start && Ltr(s[j - 1])) j--;
            sb.Append(s, j, i - j + 1);
            i = j - 1;
        }
    }
}
