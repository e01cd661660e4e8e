/*
 * Estimates a model's size as the volume of one axis-aligned world box around its active skinned
 * meshes: GetNewMonsterVolume filters the objects UsefulFunctions returns for this object, unions
 * their renderer bounds, stores the product of the sides in volume and returns it, while
 * GetCurrentMonsterVolume returns the stored value without recomputing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterVolume : MonoBehaviour {
	
	
	[SerializeField] private float volume;

	
	public float GetCurrentMonsterVolume() {
		return volume;
	}

	public float GetNewMonsterVolume() {
		volume = BoundsOfMonster(FindAllActivePiecesWithMeshes());
		Debug.Log("The volume of the monster is " + volume + " cubic units.");
		return volume;
	}

	
	List<GameObject> FindAllActivePiecesWithMeshes() {
		
		List<GameObject> ListOfPieces = UsefulFunctions.GetAllGameObjectsInFamilyTree(gameObject, false);
		 
		
		// i advances only when nothing is removed, because RemoveAt shifts the next element into
		// slot i.
		for (int i=0; i < ListOfPieces.Count; ) {
			//check if a skinned mesh
			if ((ListOfPieces[i].activeInHierarchy == false) || (ListOfPieces[i].GetComponent<SkinnedMeshRenderer>() == null)) {
				ListOfPieces.RemoveAt(i);
			}
			else i++;
		}

		
		return ListOfPieces;
	}
	
	
	
	/// <summary>
	/// Needs at least one piece, since the first piece's bounds seed the union.
	/// </summary>
	float BoundsOfMonster(List<GameObject> thisMonster) {
		//bounds of whole monster (encapsulates total bounds stuff)
		Bounds Wholebounds = thisMonster[0].GetComponent<SkinnedMeshRenderer>().bounds;
		//go through given pieces
		for (int i = 0; i < thisMonster.Count; i++) {
			//get skinnedmesh renderer
			SkinnedMeshRenderer MeshRenderer = thisMonster[i].GetComponent<SkinnedMeshRenderer>();
			Wholebounds.Encapsulate(MeshRenderer.bounds);
			Debug.Log(thisMonster[i].name + " added. New bounds: x " + Wholebounds.size.x + " y " + Wholebounds.size.y + " z " + Wholebounds.size.z);
		}
		
		
		Debug.Log("X-bounds: " + Wholebounds.size.x);
		Debug.Log("Y-bounds: " + Wholebounds.size.y);
		Debug.Log("Z-bounds: " + Wholebounds.size.z);
		// Example: a 2 by 3 by 0.5 box gives 3; empty space inside the box counts too.
		return Wholebounds.size.x * Wholebounds.size.y * Wholebounds.size.z;
	}

}
