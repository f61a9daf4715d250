/*
 * Serializable data holder for a Sprite, two strings and a flag.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerTrafic
{
	public Sprite Resim;

	public string Baslik;

	public string Aciklama;

	public bool Tr;
}
