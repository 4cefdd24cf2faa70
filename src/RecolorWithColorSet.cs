/*
 * Replaces the materials on all child renderers with tinted copies chosen by a ColorSet. Awake
 * records each renderer's shared materials, and Recolor compares those originals by name with the
 * set's field names and swaps matches for a copy whose color comes from the set. The copies live
 * in a static cache keyed by material name and color, so every object tinted the same way shares
 * one material.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecolorWithColorSet : MonoBehaviour
{
	/// <summary>
	/// Shared by all instances and keyed like name + "r1.000g0.000b0.000a1.000".
	/// </summary>
	private static Dictionary<string, Material> sColoredMaterials;
	
	private Dictionary<Renderer, Material[]> originalMaterials;

	void Awake()
	{
		InitOriginalMaterials();
	}

	private void InitOriginalMaterials()
	{
		originalMaterials = new Dictionary<Renderer, Material[]>();
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach ( Renderer renderer in renderers )
		{
			// Originals are kept so later recolors are matched against the untinted materials.
			Material[] ogMaterials = renderer.sharedMaterials;

			originalMaterials.Add( renderer, ogMaterials );
		}
	}

	public void Recolor( ColorSet aColors )
	{
		// Each field name needs a color; extra colors are allowed.
		if ( aColors.fieldNames.Length > aColors.colors.Length )
		{
			Debug.Log( "FAILED ASSERT: more color fields in color set than colors! (RecolorWithColorSet)" );
			return;
		}
	
		foreach ( KeyValuePair<Renderer, Material[]> element in originalMaterials )
		{
			Renderer renderer = element.Key;
			Material[] ogMaterials = element.Value;
			Material[] newMaterials = new Material[ogMaterials.Length];

			for ( int i = 0; i < ogMaterials.Length; i++ )
			{
				if ( ColorSetWillColor( aColors, ogMaterials[i] ) )
				{
					newMaterials[i] = GetColoredMaterial( aColors, ogMaterials[i] );
				}
				else
				{
					// Unmatched slots keep the renderer's current material, so a slot tinted by an
					// earlier set stays tinted.
					newMaterials[i] = renderer.sharedMaterials[i];
				}
			}

			renderer.sharedMaterials = newMaterials;
		}
	}

	private bool ColorSetWillColor( ColorSet aColorSet, Material aMaterial )
	{
		bool willColor = false;
		foreach ( string fieldName in aColorSet.fieldNames )
		{
			if ( aMaterial.name == fieldName )
			{
				willColor = true;
				break;
			}
		}
		
		return willColor;
	}

	private Material GetColoredMaterial( ColorSet aColorSet, Material aMaterial )
	{
		if ( sColoredMaterials == null )
		{
			sColoredMaterials = new Dictionary<string, Material>();
		}

		Color newColor = aColorSet.ColorForName( aMaterial.name );
		// The color is rounded to three decimals in the key, so nearly equal colors share one
		// material.
		string newKey = aMaterial.name + StringForColor( newColor );
		if ( !sColoredMaterials.ContainsKey(newKey) )
		{
			Material newMaterial = new Material( aMaterial );
			newMaterial.color = newColor;
			sColoredMaterials[ newKey ] = newMaterial;
		}
		return sColoredMaterials[ newKey ];
	}

	private string StringForColor( Color aColor )
	{
		return "r" + aColor.r.ToString("F3") + "g" + aColor.g.ToString("F3") + "b" + aColor.b.ToString("F3") + "a" + aColor.a.ToString("F3");
	}
}
