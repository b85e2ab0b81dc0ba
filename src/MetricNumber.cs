/*
 * Pairs an integer Number with a string Metric2, beside a shared static table of letter suffixes
 * starting at K.
 */
using UnityEngine;

public class MetricNumber
{
	public static string[] Metric = new string[]{ "K", "M", "G", "T", "P", "E", "Z", "Y", "X", "V"};

	public int Number { get; private set; }
	public string Metric2 { get; private set; }

	public static MetricNumber operator +(MetricNumber a, MetricNumber b)
	{
		return a;
	}
}
