/*
 * Serializable data holder with four integer fields and no behaviour.
 */
using System;

[Serializable]
public class Player
{
	public int Para;

	public int Yakit;

	public int Exp;

	public int MevcutYolcu;
}
