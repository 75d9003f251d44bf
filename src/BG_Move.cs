/*
 * Scrolls the object along its x axis each frame and snaps it back to (_newlocal_x, _newlocal_y)
 * once its local x drops below _endlocal.
 */
using UnityEngine;

public class BG_Move : MonoBehaviour
{
    public float _newlocal_x;
    public float _newlocal_y;    
    public float _speed = 5;
    public float _endlocal = -2560;
    
    void Start () 
    {        
    }
	
	void Update ()
    {
        transform.Translate(_speed * Time.deltaTime,0, 0);
        if(transform.localPosition.x < _endlocal)
        {
            transform.localPosition = new Vector3(_newlocal_x, _newlocal_y, 0);
        }        	
	}
}
