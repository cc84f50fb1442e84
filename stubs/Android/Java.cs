// Stand-in for the Java types the Android head calls (Java.Lang, Java.IO, Java.Util).
using System.Globalization;

namespace Java.Lang
{
    public class Object { }

    public class IllegalStateException : System.Exception { }
}

namespace Java.IO
{
    public class File(string path)
    {
        public string AbsolutePath { get; } = System.IO.Path.GetFullPath(path);
    }
}

namespace Java.Util
{
    public class Locale(CultureInfo culture) : Java.Lang.Object
    {
        public static Locale Default => new(CultureInfo.CurrentCulture);

        public string ToLanguageTag() => culture.Name;
    }
}
