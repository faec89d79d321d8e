/*
 * When an object tagged Player enters this trigger, sets the conversation's Step parameter to 1 on
 * the assigned ConversationManager.
 */
using UnityEngine;
using DialogueEditor;

public class TutorialController : MonoBehaviour
{
    public ConversationManager convoManager;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            WASDCheck();

        }
    }

    public void WASDCheck()

    {
        convoManager.SetInt("Step", 1);
    }


}
