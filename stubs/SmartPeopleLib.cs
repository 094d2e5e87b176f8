// Stand-in for the Smart.People.Lib utility library (Smart.People.Lib): colour to "RRGGBB" text.
using UnityEngine;

namespace Smart.People.Lib
{
    public static class ColorExtensions
    {
        public static string ToHexStringRGB(this Color color)
        {
            return color.ToHexStringRGB();
        }
    }
}
