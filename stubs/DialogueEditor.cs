// Small working replacement for the dialogue package (namespace DialogueEditor): a conversation keeps
// its int parameters; the manager runs one conversation at a time and logs what it does.
using System.Collections.Generic;
using UnityEngine;

namespace DialogueEditor
{
    public class NPCConversation : MonoBehaviour
    {
        public readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
    }

    public class ConversationManager : MonoBehaviour
    {
        public static ConversationManager Instance;
        NPCConversation running;

        void Awake()
        {
            Instance = this;
        }

        public void StartConversation(NPCConversation conversation)
        {
            running = conversation;
            Debug.Log("Conversation started: " + conversation.gameObject.name);
        }

        public void SetInt(string paramName, int value)
        {
            running.parameters[paramName] = value;
            Debug.Log("Conversation " + running.gameObject.name + ": " + paramName + " = " + value);
        }
    }
}
