/*
 * Loads localized strings and objects from the assembly's resource tables through one shared
 * loader created on first use. String lookups try a resource customizer first, unless an
 * uncustomized variant is called, and then each resource table in order. Any arguments are
 * formatted into the string found.
 */
using System;
using System.Text;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Globalization;
using System.Reflection;

internal sealed class SR {

    private static SR loader;
    private ResourceManager[] resources;

    /// <summary>
    /// Splits the base names on ';' and counts the non-empty ones to size the array, then creates
    /// one ResourceManager per name over this assembly, in the listed order.
    /// </summary>
    private SR() {
        string strs = "Infragistics.Documents.Excel.strings;Infragistics.Documents.Excel.strings.CalcEngine";
        string[] strArray = strs.Split(new Char[] { ';' });
        int c = 0;
        foreach (string s in strArray) {
            if (s != null && s.Length > 0)
                c++;
        }

        this.resources = new ResourceManager[c];

        Assembly a = this.GetType().Assembly;
        int i = 0;
        foreach (string s in strArray) {
            if (s != null && s.Length > 0)
                this.resources[i++] = new ResourceManager(s, a);
        }
    }

    /// <summary>
    /// The lock is taken only while no loader exists, and the second check inside it stops two
    /// threads from both creating one.
    /// </summary>
    private static SR GetLoader() {
        if (loader == null) {
            lock (typeof(SR)) {
                if (loader == null)
                    loader = new SR();
            }
        }

        return loader;
    }

    public static string GetString(string name) {
        return SR.GetString(null, name);
    }

    public static string GetString(string name, params object[] args) {
        return SR.GetString(null, name, args);
    }

    public static string GetString(CultureInfo culture, string name) {
        return SR.GetString(culture, name, (object[])null);
    }

    public static string GetString(CultureInfo culture, string name, params object[] args) {
        return GetStringHelper(true, culture, name, args);
    }

    /// <summary>
    /// A customized string, when allowed and found, replaces the resource lookup. A string found
    /// nowhere becomes empty rather than null.
    /// </summary>
    private static string GetStringHelper(bool allowCustomizedStrings, CultureInfo culture, string name, params object[] args) {
        string format = null;
        if (allowCustomizedStrings)
            format = ResourceCustomizerLocator.Customizer.GetCustomizedString(name);

        if (format == null) {
            SR sR = GetLoader();
            if (sR == null) return string.Empty;
            format = sR.GetString(name, culture);

            if (format == null)
                format = string.Empty;
        }


        // Formats only when there are arguments and the text is longer than two characters; if
        // formatting fails, the unformatted text is returned.
        if (args != null && args.Length > 0 && format.Length > 2) {
            try {
                format = string.Format(null, format, args);
            } catch {
            }
        }
        return format;
    }

    /// <summary>
    /// Returns the first non-null match across the tables, so an earlier table wins for a name
    /// found in several. Returns null when no table has the name.
    /// </summary>
    private string GetString(string name, CultureInfo culture) {
        for (int i = 0; i < this.resources.Length; i++) {
            string s = resources[i].GetString(name, culture);
            if (s != null) return s;
        }
        return null;
    }

    /// <summary>
    /// Returns the unformatted uncustomized string.
    /// </summary>
    public static string GetUncustomizedString(string name) {
        return SR.GetUncustomizedString(null, name);
    }

    /// <summary>
    /// Returns the uncustomized formatted string.
    /// </summary>
    public static string GetUncustomizedString(string name, params object[] args) {
        return SR.GetUncustomizedString(null, name, args);
    }

    /// <summary>
    /// Returns the uncustomized unformatted string.
    /// </summary>
    public static string GetUncustomizedString(CultureInfo culture, string name) {
        return SR.GetUncustomizedString(culture, name, (object[])null);
    }

    /// <summary>
    /// Returns the uncustomized formatted string.
    /// </summary>
    public static string GetUncustomizedString(CultureInfo culture, string name, params object[] args) {
        return SR.GetStringHelper(false, culture, name, args);
    }

    public static object GetObject(string name) {
        return SR.GetObject(null, name);
    }

    public static object GetObject(CultureInfo culture, string name) {
        SR sR = GetLoader();
        return sR == null ? null : sR.GetObject(name, culture);
    }

    /// <summary>
    /// Uses the same first-match search as GetString, for non-string resources.
    /// </summary>
    private object GetObject(string name, CultureInfo culture) {
        for (int i = 0; i < this.resources.Length; i++) {
            object o = resources[i].GetObject(name, culture);
            if (o != null) return o;
        }
        return null;
    }
}
