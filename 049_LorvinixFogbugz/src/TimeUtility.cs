using System;
using System.Linq;
using System.Text;

namespace Lorvinix.Fogbugz
{
	public static class TimeUtility
	{
		/// <summary>
		/// Returns the friendly name for a total in hours, counting 8 hours as a day. e.g. 0 = 0h; &lt;1h = 10m; &lt;1d = 3h 30m; 1d+ = 2d 20m
		/// </summary>
		public static string HoursToFriendlyTime(double totalHours)
		{
			if (totalHours == 0)
				return "0h";
			
			StringBuilder sb = new StringBuilder();
			if (totalHours < 0)
			{
				sb.Append("-");
				totalHours = Math.Abs(totalHours);
			}
			TimeSpan t = TimeSpan.FromHours(totalHours);
			// Adding 30 seconds makes the truncating Minutes and Hours round to the nearest
			// minute, e.g. 0.9995h (59.97m) becomes 1h.
			t = t.Add(TimeSpan.FromSeconds(30));
			if (t.TotalHours >= 8)
			{
				// Days use TotalHours because Hours wraps at 24, and the remainder stays under 8
				// hours.
				int days = (int)(t.TotalHours / 8);
				sb.AppendFormat("{0}d", days);
				t = t - TimeSpan.FromHours(days * 8);
			}
			if (t.Hours > 0)
			{
				// A length of 1 can only be the minus sign, which takes no space after it.
				if (sb.Length > 1)
					sb.Append(' ');
				sb.AppendFormat("{0}h", t.Hours);
			}
			if (t.Minutes > 0)
			{
				if (sb.Length > 1)
					sb.Append(' ');
				sb.AppendFormat("{0}m", t.Minutes);
			}
			else if (sb.Length == 0 || (sb.Length == 1 && sb[0] == '-'))
				sb.Append("0m");
			return sb.ToString();
		}
	}
}
