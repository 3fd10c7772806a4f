using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CharMove : MonoBehaviour
{

    Rigidbody RB;
    Animator Anim;

    [HideInInspector]
    public bool lookAtDir;

    bool isPlayer;
    [HideInInspector]
    public Vector3 movement;
    [HideInInspector]
    public float angle;

    // Use this for initialization
    void Start()
    {
        RB = GetComponent<Rigidbody>();
        Anim = GetComponent<Animator>();
        
        isPlayer = tag == "Player";
    }

    void FixedUpdate()
    {

        RB.velocity = movement;
        // Pins characters to the y = 0 plane every physics step.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        
        float moveSpeed = movement.magnitude;
        // Player input speed is divided by 4 for the animator, to map its speed onto the same
        // blend range.
        if(isPlayer)
        {
            moveSpeed = moveSpeed / 4;
        }
        Anim.SetFloat("MoveSpeed", moveSpeed);

        
        if(isPlayer)
            RB.rotation = Quaternion.Euler(0, angle, 0);
        else
            RB.rotation = Quaternion.Euler(0, angle - 90, 0);
    }
}
