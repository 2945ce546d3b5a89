/*
 * Forwards a click to EventReceiver as the message FunctionName, without requiring a receiver.
 */
using UnityEngine;

public class DemoButtonHandler : MonoBehaviour {

    public GameObject EventReceiver;
    public string FunctionName;

	void OnClick () {
       EventReceiver.SendMessage(FunctionName, SendMessageOptions.DontRequireReceiver); 
	}
}
