/*
 * Pairs a count with a type number, both set by the constructor.
 */
using UnityEngine;

public class CreepPackage{
	public int count;
	public int type;
	public CreepPackage(int _count,int _type){
		count = _count;
		type = _type;
	}
}
