/*
 * One shared System.Random, seeded from the current millisecond; the upper bound of NextInt is
 * exclusive.
 */
using UnityEngine;
using System;

public class TCRandom
{
	static System.Random rng = new System.Random(System.DateTime.Now.Millisecond);

	public TCRandom ()
	{

	}

	public static int NextInt (int max)
	{
		return rng.Next (max);
	}

	public static int NextInt (int min, int max)
	{
		return rng.Next (min, max);
	}
}
