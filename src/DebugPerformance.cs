/*
 * Each call advances a counter whose bits choose which objects are active; with three objects,
 * mode 5 enables indices 0 and 2, and mode wraps to 0 at 8.
 */
using UnityEngine;

public class DebugPerformance : MonoBehaviour {
	public GameObject[] objects;
    
    private int mode = 0;
    
    public void SwitchLights() {
        mode++;
        if (mode >= Mathf.Pow(2, objects.Length)) {
            mode = 0;
        }
        for (int i = 0; i < objects.Length; i++) {
            if ((mode & Mathf.RoundToInt(Mathf.Pow(2, i))) > 0) {
                if (objects[i] != null) {
					objects[i].active = true;
				}
            } else {
                if (objects[i] != null) {
					objects[i].active = false;
				}
            }
        }
    }
}
