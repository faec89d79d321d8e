/*
 * Samples Unity's legacy Input axes and buttons once per frame into public fields, which
 * PlayerMovement reads through the static instance.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    //------------------------//
    //---- Input Values ----//

    // Singleton
    public static InputManager instance;


    [Header("Input Values")]
    public float InpX;
    public float InpY;
    public float MouseX;
    public float MouseY;
    public bool Jump;
    public bool Fire1;
    public bool Fire2;
    public bool Melee;
    public bool Interact;
    public bool Ability;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        InpX = Input.GetAxis("Horizontal");
        InpY = Input.GetAxis("Vertical");

        MouseX = Input.GetAxis("Mouse X");
        MouseY = Input.GetAxis("Mouse Y");

        // GetButtonDown is true only on the frame the button goes down, so each of these flags
        // fires once per press.
        Jump = Input.GetButtonDown("Jump");
        Fire1 = Input.GetButtonDown("Fire1");
        // Fire2 uses GetButton, so it stays true while held, and PlayerMovement keeps burrowing
        // for as long as it is down.
        Fire2 = Input.GetButton("Fire2");

        Melee = Input.GetButtonDown("Melee");
        Interact = Input.GetButtonDown("Interact");
        Ability = Input.GetButtonDown("Ability1");
    }
}
