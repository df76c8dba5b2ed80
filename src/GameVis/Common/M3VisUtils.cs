/*
 * Formats a seconds count for the turn timer as its largest nonzero unit followed by the next
 * smaller one.
 */
using System;
using UnityEngine;
using Color = UnityEngine.Color;

namespace GameVis.Common
{
    public class M3VisUtils
    {
	    public static string FormatTime(int totalSeconds)
	    {
		    var ts = TimeSpan.FromSeconds(totalSeconds);
		    int days = (int) Math.Floor(ts.TotalDays);
		    int hours = (int) Math.Floor((double) ts.Hours);
		    int minutes = (int) Math.Floor((double) ts.Minutes);
		    int seconds = (int) Math.Floor((double) ts.Seconds);

		    string output = string.Empty;
		    if (totalSeconds == 0)
		    {
			    return "00s";
		    }

		    // Examples: 3725 gives "01h 02m", 90061 gives "1d 01h" with the days unpadded, and 45
		    // gives "45s".
		    if (days > 0)
		    {
			    output = $"{days}d {hours.ToString("00")}h";
		    }
		    else if (hours > 0)
		    {
			    output = $"{hours.ToString("00")}h {minutes.ToString("00")}m";
		    }
		    else if (minutes > 0)
		    {
			    output = $"{minutes.ToString("00")}m {seconds.ToString("00")}s";
		    }
		    else
		    {
			    output = $"{seconds.ToString("00")}s";
		    }

		    return output;
	    }
    }
}
