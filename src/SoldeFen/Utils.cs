using System;
using System.Globalization;

namespace SoldeFen
{
	public static class Utils
	{
		/// <summary>
		/// Below 1000 the whole number; else three significant digits with the metric prefix, e.g.
		/// 2850 gives "2.85K"; past the last prefix (V = 10^30) the exponent is written out, e.g.
		/// "21.4e+33".
		/// </summary>
		public static string ToMetricPrefixString(this double value)
		{
			if (!(value >= 1000))
				return Math.Floor(value * (1 + 1e-6)).ToString("0", CultureInfo.InvariantCulture);

			int group = (int)Math.Floor(Math.Log10(value) / 3);
			double mantissa = value / Math.Pow(10, group * 3);
			if (mantissa >= 1000) { mantissa /= 1000; group++; }
			if (mantissa < 1) { mantissa *= 1000; group--; }

			// Truncated to three significant digits, so 999.9K stays "999K" instead of rounding to
			// "1000K".
			int decimals = mantissa >= 100 ? 0 : mantissa >= 10 ? 1 : 2;
			double scale = Math.Pow(10, decimals);
			string text = (Math.Floor(mantissa * scale * (1 + 1e-6)) / scale).ToString(decimals == 0 ? "0" : decimals == 1 ? "0.0" : "0.00", CultureInfo.InvariantCulture);

			if (group <= MetricNumber.Metric.Length)
				return text + MetricNumber.Metric[group - 1];
			return string.Format("{0}e+{1:00}", text, group * 3);
		}

		public static string ToMetricPrefixString(this float value)
		{
			return ((double)value).ToMetricPrefixString();
		}

		/// <summary>
		/// Reads "50", "2.85k", "143M", "2.46E" or "19.5e+27".
		/// </summary>
		public static double ToMetricPrefixNumber(string value)
		{
			value = value.Trim();
			int index = Array.IndexOf(MetricNumber.Metric, value.Substring(value.Length - 1).ToUpperInvariant());
			if (index >= 0)
				return double.Parse(string.Format("{0}e{1}", value.Substring(0, value.Length - 1), (index + 1) * 3), NumberStyles.Float, CultureInfo.InvariantCulture);
			return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static T GetRandom<T>(T[] array)
		{
			return array[UnityEngine.Random.Range(0, array.Length)];
		}
	}
}
