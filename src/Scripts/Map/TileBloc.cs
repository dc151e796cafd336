/*
 * Comparers that order points, and gaps by their start, by distance from the origin, nearest
 * first: (3, 0, 4) at distance 5 comes before (0, 0, 6) at distance 6.
 */
using UnityEngine;
using System.Collections.Generic;


public class sortMapBloc:IComparer<Vector3> {

	public int Compare(Vector3 x, Vector3 y)
	{
		if(Vector3.Distance(Vector3.zero,x) < Vector3.Distance(Vector3.zero,y)    )
			return -1;
		if(Vector3.Distance(Vector3.zero,x) > Vector3.Distance(Vector3.zero,y)    )
			return 1;
		
		return 0;
	}

}

public class sortAbyss:IComparer<Abyss> {

	public int Compare(Abyss x, Abyss y)
	{
		if(Vector3.Distance(Vector3.zero,x.startPos) < Vector3.Distance(Vector3.zero,y.startPos)    )
			return -1;
		if(Vector3.Distance(Vector3.zero,x.startPos) > Vector3.Distance(Vector3.zero,y.startPos)    )
			return 1;
		
		return 0;
	}

}
