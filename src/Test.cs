using System;
using UnityEngine;

[Serializable]

public class Test : MonoBehaviour {
 public GameObject prefab;
 public int j=1;
 public int jj=0;
	public void Update () {
	} //END FUNCTION Update

	public void Main() {
	    for(var i=0; i<10; i++) {
    	  if(i%10!=0) {
    	  	j+=1;
    	  	jj=0;
    	  }
    		jj+=1;
    		
		}
	} //END FUNCTION Main

} //END CLASS Test
