/*
 * Lays out the point transforms under _path using the number in their names: each point goes onto
 * a vertical ladder, and some numbers also get a fixed x.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathEdit : MonoBehaviour {
	public Transform _path;
	public List<Transform> _pointList = new List<Transform>();

	public PathEdit()
		:base()
	{

	}

	private void GetPointInParent()
	{
		// The search includes _path itself and every descendant; any name containing "point" is
		// kept, except "path0-point0".
		Transform[] _t = _path.GetComponentsInChildren<Transform>();

		foreach(Transform t in _t)
		{
			if(t.name.Contains("point"))
			{
				if(t.name != "path0-point0")
				{
					_pointList.Add(t);
				}
			}
		}

		for(int j = 0;j < _pointList.Count;j++)
		{
			foreach(Transform _point in _pointList)
			{
				string[] _name = _point.name.Split('-');

				// A name such as "path3-point1" splits on '-' to "path3", and dropping its first
				// four characters leaves "3"; int.Parse below needs this to be numeric.
				string _num = _name[0].Substring(4);

				if(j.ToString() == _num)
				{
					// y rises 300 per number: path number 3 lands at -265 + 300 * 4 = 935. A point
					// whose number is at or above the list count is never matched by j and keeps
					// its y.
					_point.localPosition = new Vector3(_point.localPosition.x , -265 + 300 * (j + 1) , _point.localPosition.z);
				}

				// The tests run in order, so 12 takes -50 (divisible by 3) rather than 45, and 0
				// also takes -50.
				if(int.Parse(_num)%3 == 0)
				{
					_point.localPosition = new Vector3(-50 , _point.localPosition.y , _point.localPosition.z);
				}
				else if(int.Parse(_num)%4 == 0)
				{
					_point.localPosition = new Vector3(45, _point.localPosition.y , _point.localPosition.z);
				}
				else if(int.Parse(_num)%5 == 0)
				{
					_point.localPosition = new Vector3(-20, _point.localPosition.y, _point.localPosition.z);
				}
			}
		}
	}
}
