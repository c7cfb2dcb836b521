/*
 * Holds an inspector-editable list of serializable records; Remove relies on List.RemoveAt, which
 * throws on an out-of-range index.
 */
using UnityEngine;

using System.Collections.Generic;

public class CustomList : MonoBehaviour {

	public List <MyClass> MyList = new List <MyClass>(1);

	void AddNew() {
		MyList.Add(new MyClass());
	}
	
	void Remove(int index) {
		MyList.RemoveAt(index);
	}

	[System.Serializable]
	public class MyClass {
		public GameObject AnGO;
		public int AnInt;
		public float AnFloat;
		public Vector3 AnVector3;
		public int[] AnIntArray = new int[0];
	}
}
