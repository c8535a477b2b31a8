/*
 * Tags a window with a WindowTag; Close destroys the whole GameObject.
 */
using UnityEngine;

public class MyWindow : MonoBehaviour
{

    public WindowTag WindowTag;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void Close()
    {
        GameObject.Destroy(gameObject);
    }
}
