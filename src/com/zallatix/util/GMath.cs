/*
 * Static helpers over System.Math that round results to integers.
 */
using System;

namespace com.zallatix.util
{
public class GMath
{
	public static int min(int a, int b)
	{
		return Math.Min(a, b);
	}

	public static int max(int a, int b)
	{
		return Math.Max(a, b);
	}

	public static int abs(int a)
	{
		return Math.Abs(a);
	}

	public static int round(float x)
	{
		// Math.Round rounds halves to even, so round(2.5f) gives 2 and round(3.5f) gives 4.
		return (int) Math.Round(x);
	}

	public static long round(double x)
	{
		return (long) Math.Round(x);
	}

	public static double ceil(double a)
	{
		return Math.Ceiling(a);
	}

	public static float diag(float x, float y)
	{
		return (float) Math.Sqrt(x*x + y*y);
	}

	/// <summary>
	/// The first argument goes in as Atan2's y, so atan2(1, 0) gives 90 degrees.
	/// </summary>
	public static int atan2(double x, double y)
	{
		return round((float)(Math.Atan2(x, y)*180/Math.PI));
	}
}
}
