// Small working replacement of the Arabic text library the scripts call: ArabicFixerTool.FixLine
// joins Arabic letters into their connected (presentation) forms and orders the line for
// left-to-right display; ArabicText is the component beside a Text whose Text property writes the
// shaped string into that Text.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class ArabicFixerTool
{
    // Forms in Unicode's presentation block, in letter order: isolated, final[, initial, medial].
    static readonly Dictionary<char, int> first = new Dictionary<char, int>();
    static readonly Dictionary<char, int> count = new Dictionary<char, int>();

    static ArabicFixerTool()
    {
        const string letters = "ءآأؤإئابةتثجحخدذرزسشصضطظعغفقكلمنهوىي";
        const string twoForms = "آأؤإاةدذرزوى";
        int code = 0xFE80;
        foreach (char c in letters)
        {
            int n = c == 'ء' ? 1 : twoForms.IndexOf(c) >= 0 ? 2 : 4;
            first[c] = code;
            count[c] = n;
            code += n;
        }
    }

    static bool JoinsNext(char c) { return count.TryGetValue(c, out int n) && n == 4; }
    static bool IsLetter(char c) { return count.ContainsKey(c); }
    static bool IsLtr(char c) { return c < 128 && char.IsLetterOrDigit(c); }

    public static string FixLine(string str)
    {
        var shaped = new StringBuilder();
        for (int i = 0; i < str.Length; i++)
        {
            char c = str[i];
            if (!IsLetter(c)) { shaped.Append(c); continue; }
            bool joinsPrev = i > 0 && JoinsNext(str[i - 1]);
            char next = i + 1 < str.Length ? str[i + 1] : '\0';
            int lamAlef = c == 'ل' ? "آأإا".IndexOf(next) : -1;
            if (lamAlef >= 0)
            {
                shaped.Append((char)(0xFEF5 + lamAlef * 2 + (joinsPrev ? 1 : 0)));
                i++;
                continue;
            }
            bool joinsNext = JoinsNext(c) && IsLetter(next);
            int form = joinsPrev && count[c] > 1 ? (joinsNext ? 3 : 1) : (joinsNext ? 2 : 0);
            shaped.Append((char)(first[c] + form));
        }
        // Right-to-left: the line is reversed, each run of Latin letters and digits kept in its order.
        char[] chars = shaped.ToString().ToCharArray();
        System.Array.Reverse(chars);
        for (int i = 0; i < chars.Length;)
        {
            if (!IsLtr(chars[i])) { i++; continue; }
            int j = i;
            while (j < chars.Length && (IsLtr(chars[j]) || (".:%".IndexOf(chars[j]) >= 0 && j + 1 < chars.Length && IsLtr(chars[j + 1])))) j++;
            System.Array.Reverse(chars, i, j - i);
            i = j;
        }
        return new string(chars);
    }
}

public class ArabicText : MonoBehaviour
{
    string raw = string.Empty;

    public string Text
    {
        get { return raw; }
        set
        {
            raw = value;
            GetComponent<UnityEngine.UI.Text>().text = ArabicFixerTool.FixLine(value);
        }
    }
}
