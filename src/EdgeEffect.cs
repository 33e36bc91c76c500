/*
 * Builds a quad strip along a polyline. Each added point also stores a copy 0.5 lower, inserted at
 * the front, and getEffect(pos) returns the four corners of segment pos.
 */
using UnityEngine;
using System.Collections.Generic;

public class EdgeEffect{
	private List<Vector2> currentvertices = new List<Vector2>();
	private List<Vector2> currentverticesBelow = new List<Vector2>();
	private string lastname = "0";
	
	public EdgeEffect(){
		
	}
	
	public void addVertice(Vector2 pos, string name){
		currentvertices.Add(pos);
		pos.y = pos.y-0.5f;
		currentverticesBelow.Insert(0, pos);
		lastname = name;
		
	}
	
	public string getName(){
		return lastname;
	}
	
	public int getSize(){
		return currentvertices.Count+currentverticesBelow.Count;
	}
	
	public Vector2[] getEffect(int pos){
		
		// Valid pos runs from 0 to getEffectSize()-1. For 3 points and pos 0, the reversed below
		// list gives below[1], the lowered p1, and below[2], the lowered p0.
		if(currentvertices.Count<=1)return null;
		
		Vector2[] result = new Vector2[4];
		result[0] = currentvertices[pos];
		result[1] = currentvertices[pos+1];
		result[2] = currentverticesBelow[currentverticesBelow.Count -1 - pos -1];
		result[3] = currentverticesBelow[currentverticesBelow.Count -1 -pos];
		
		return result;
		
	}
	
	public int getEffectSize(){
		return currentvertices.Count - 1;
	}
}
