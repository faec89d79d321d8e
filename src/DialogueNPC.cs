/*
 * Starts its assigned conversation through the ConversationManager singleton as soon as the scene
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DialogueEditor;
using UnityEngine.SceneManagement;

public class DialogueNPC : MonoBehaviour
{

    public NPCConversation firstConversation;
    public bool inRangeOfNPC;

    void Start()
    {
        ConversationManager.Instance.StartConversation(firstConversation);
    }

}
