/*
 * Lazily creates one shared object that only carries a Level number any caller may read or set.
 */
using UnityEngine;

public class GolobaRuntime{

	private static GolobaRuntime _instance;

	public int Level{set;get;}

	private GolobaRuntime(){
	}

	public static GolobaRuntime GetInstance(){
		if (_instance == null) {
			_instance = new GolobaRuntime();		
		}
		return _instance;
	}


}
