using System;

namespace GalvoNex.DotNetExtensions
{
    public static class Objects
    {
        public static string ToNonNullString(this object obj) => System.Convert.ToString(obj) ?? "";
    }
}
