/*
 * Spins this object every frame while the Empty transform is set and sits at a world x above zero.
 */
using UnityEngine;

public class SelfRotate : MonoBehaviour
{
    public Transform Empty;//范围体
    public Vector3 Chou = new Vector3(1f, 0f, 0f);
    public float Sudu = 180f;
    public Space CanKao = Space.Self;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Empty != null)
        {
            if (Empty.position.x > 0)
            {
                // Scaling by Time.deltaTime makes Sudu degrees per second, so (1,0,0) at 180 turns
                // half a revolution each second.
                transform.Rotate(Chou * Sudu * Time.deltaTime, CanKao);
            }
            else
            {
            }
        }
    }
}
